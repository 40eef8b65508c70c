namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table name already
    /// exists in the database.
    /// </summary>
    /// <remarks>
    /// Table names are case-insensitive.
    /// </remarks>
    public class TableNameAlreadyExistsException : TableNameException
    {
        /// <summary>
        /// Compare names case-insensitively before raising this.
        /// </summary>
        public TableNameAlreadyExistsException(string value)
            : base(string.Format("A table named '{0}' already exists.", value))
        {
        }
    }
}
