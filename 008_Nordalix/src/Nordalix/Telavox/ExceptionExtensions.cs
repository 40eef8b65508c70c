using System;
using System.Text;

namespace Nordalix.Telavox
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Concats all exception messages from the exception along with inner exceptions
        /// </summary>
        /// <param name="exception"></param>
        /// <returns></returns>
        public static string ConcatInnerExceptionMessages(this Exception exception)
        {
            // Walks the InnerException chain outermost first, one message per line, and a null
            // exception gives an empty string.
            var currentException = exception;
            var builder = new StringBuilder();
            while (currentException != null)
            {
                builder.AppendLine(currentException.Message);
                currentException = currentException.InnerException;
            }
            return builder.ToString();
        }
    }
}
