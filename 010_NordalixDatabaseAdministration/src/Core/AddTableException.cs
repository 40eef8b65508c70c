namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when an operation to create
    /// a new table has failed.
    /// </summary>
    public class AddTableException : Exception
    {
        /// <summary>
        /// Uses a fixed generic message.
        /// </summary>
        public AddTableException()
            : base("Add table failed.")
        {
        }

        /// <summary>
        /// Reuses the inner exception's message text and keeps the inner exception.
        /// </summary>
        public AddTableException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }

        /// <summary>
        /// Names the table that could not be added.
        /// </summary>
        public AddTableException(string name)
            : base(string.Format("Add table '{0}' failed.", name))
        {
        }

        /// <summary>
        /// A blank line separates the table message from the inner text.
        /// </summary>
        public AddTableException(string name, Exception innerException)
            : base(string.Format("Add table '{0}' failed.\n\n{1}", name, innerException.Message), innerException)
        {
        }
    }
}
