namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table does not exist.
    /// </summary>
    /// <remarks>
    /// Table names are case-insensitive.
    /// </remarks>
    public class TableDoesNotExistException : ItemDoesNotExistException
    {
        /// <summary>
        /// Derives from ItemDoesNotExistException, so a catch for item errors also catches it.
        /// </summary>
        public TableDoesNotExistException()
            : base("table")
        {
        }

        /// <summary>
        /// The value is used as the item description.
        /// </summary>
        public TableDoesNotExistException(string value)
            : base("table", value)
        {
        }
    }
}
