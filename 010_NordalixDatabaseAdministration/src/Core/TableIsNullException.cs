namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when the value of a
    /// table object is null.
    /// </summary>
    public class TableIsNullException : Exception
    {
        /// <summary>
        /// Raised when a table reference is null.
        /// </summary>
        public TableIsNullException()
            : base("The table object is null.")
        {
        }
    }
}
