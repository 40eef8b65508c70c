namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a attempt to operate on
    /// an item has failed.
    /// </summary>
    public class ItemException : Exception
    {
        /// <summary>
        /// Base for item errors. Unlike FieldException, the message is not combined with the inner
        /// exception's message.
        /// </summary>
        public ItemException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Throws a NullReferenceException if innerException is null.
        /// </summary>
        public ItemException(Exception innerException)
            : base(
                innerException.Message,
                innerException
            )
        {
        }

        /// <summary>
        /// Keeps the caller's message unchanged.
        /// </summary>
        public ItemException(string message, Exception innerException)
            : base(
                message,
                innerException
            )
        {
        }
    }
}
