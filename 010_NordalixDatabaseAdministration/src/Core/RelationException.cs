/*
 * Base for relation errors. The message is either given directly, copied from an inner exception,
 * or joined with the inner exception's text.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when an operation on a 
    /// relation fails.
    /// </summary>
    public class RelationException : Exception
    {
        public RelationException(string message)
            : base(message)
        {
        }

        public RelationException(Exception innerException)
            : base(
                innerException.Message,
                innerException
            )
        {
        }

        /// <summary>
        /// Appends the inner text after a newline, so "Add failed" with inner "Locked" becomes "Add
        /// failed\nLocked". The innerException must not be null, since its Message is read.
        /// </summary>
        public RelationException(string message, Exception innerException) 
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
