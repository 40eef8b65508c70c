namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table already has
    /// a user field and another one is added to the table.
    /// </summary>
    public class TableAlreadyHasUserFieldException : FieldException
    {
        /// <summary>
        /// A table may hold at most one user field.
        /// </summary>
        public TableAlreadyHasUserFieldException()
            : base("The table already has a user field and only one user field i permitted on a table.")
        {
        }
        
        /// <summary>
        /// Names the table that already has a user field.
        /// </summary>
        public TableAlreadyHasUserFieldException(string tableName)
            : base(string.Format("The table '{0}' already has a user field and only one user field is permitted on a table.", tableName))
        {
        }
    }
}
