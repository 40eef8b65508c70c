namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a requested language is
    /// not supported by the database.
    /// </summary>
    public class LanguageException : Exception
    {
        /// <summary>
        /// Base for language errors. Its message-plus-inner form joins the two texts with a
        /// newline.
        /// </summary>
        public LanguageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws a NullReferenceException if innerException is null.
        /// </summary>
        public LanguageException(Exception innerException)
            : base(
                innerException.Message,
                innerException
            )
        {
        }

        /// <summary>
        /// The message is the caller's text, a newline, then the inner message.
        /// </summary>
        public LanguageException(string message, Exception innerException) 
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
