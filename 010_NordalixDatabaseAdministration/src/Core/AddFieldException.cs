namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a add operation
    /// of a field has failed.
    /// </summary>
    public class AddFieldException : FieldException
    {
        /// <summary>
        /// Uses a fixed message with no inner exception.
        /// </summary>
        public AddFieldException()
            : base("Add field failed.")
        {
        }

        /// <summary>
        /// Reuses the inner exception's message text as is.
        /// </summary>
        public AddFieldException(Exception innerException)
            : base(innerException)
        {
        }

        /// <summary>
        /// Through the base constructor, the inner message follows this text on a new line.
        /// </summary>
        public AddFieldException(string name, Exception innerException)
            : base(string.Format("Add field '{0}' failed.", name),
                innerException
            )
        {
        }
    }
}
