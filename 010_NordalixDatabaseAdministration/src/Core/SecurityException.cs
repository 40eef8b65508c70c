/*
 * Base for security errors. The message is either given directly, copied from an inner exception,
 * or paired with one.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown for invalid security operations.
    /// </summary>
    public class SecurityException : Exception
    {
        public SecurityException(string message)
            : base(message)
        {
        }

        public SecurityException(Exception innerException)
            : base(
                innerException.Message,
                innerException
            )
        {
        }

        /// <summary>
        /// Keeps the message as given and does not append the inner exception's text, unlike the
        /// field, relation and setting bases.
        /// </summary>
        public SecurityException(string message, Exception innerException)
            : base(
                message,
                innerException
            )
        {
        }
    }
}
