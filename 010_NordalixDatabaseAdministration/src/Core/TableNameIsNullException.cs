namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table name is null.
    /// </summary>
    public class TableNameIsNullException : TableNameException
    {
        /// <summary>
        /// The message says "empty", so this covers empty as well as null names.
        /// </summary>
        public TableNameIsNullException()
            : base("The table name cannot be empty.")
        {
        }
    }
}
