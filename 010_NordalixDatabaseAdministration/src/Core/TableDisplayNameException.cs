namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when an exception that is specific
    /// to a table display name occurs. The reason can be, for example, that the
    /// display name has an invalid format or is used by another table.
    /// </summary>
    public class TableDisplayNameException : Exception
    {
        /// <summary>
        /// Uses a fixed generic message for table display name errors.
        /// </summary>
        public TableDisplayNameException()
            : base("Table display name exception.")
        {
        }

        /// <summary>
        /// Subclasses pass their specific message in here.
        /// </summary>
        public TableDisplayNameException(string message)
            : base(message)
        {
        }
    }
}
