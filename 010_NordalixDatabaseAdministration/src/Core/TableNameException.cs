namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception thrown for table name specific issues.
    /// </summary>
    public class TableNameException : Exception
    {
        /// <summary>
        /// Uses a fixed generic message for table name errors.
        /// </summary>
        public TableNameException()
            : base("Table name exception.")
        {
        }

        /// <summary>
        /// Subclasses build their specific message and pass it in here.
        /// </summary>
        public TableNameException(string message)
            : base(message)
        {
        }
    }
}
