/*
 * Base for field errors. The message is either given directly, copied from an inner exception, or
 * joined with the inner exception's text.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    public class FieldException : Exception
    {
        public FieldException(string message)
            : base(message)
        {
        }

        public FieldException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
        /// <summary>
        /// Joins both texts with a newline, so "Bad field" with inner "Timeout" gives "Bad
        /// field\nTimeout". A null innerException throws here, because its Message is read.
        /// </summary>
        public FieldException(string message, Exception innerException)
            : base(
                string.Format(
                    "{0}\n{1}",
                    message,
                    innerException.Message
                ),
                innerException
            )
        {
        }
    }
}
