/*
 * Base for template errors, built from a message, an inner exception, or both.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    public class TemplateException : Exception
    {
        public TemplateException(string message)
            : base(message)
        {
        }
        public TemplateException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
        /// <summary>
        /// Keeps the message as given; the inner exception's text is not appended, unlike the field
        /// and setting bases.
        /// </summary>
        public TemplateException(string message, Exception innerException)
            : base(
                message,
                innerException
            )
        {
        }
    }
}
