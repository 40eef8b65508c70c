namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table display name conflicts
    /// with an existing name of another table (in any language).
    /// </summary>
    /// <remarks>Table names (and display names) are case-insensitive.</remarks>
    public class TableDisplayNameConflictsNameException : TableDisplayNameException
    {
        /// <summary>
        /// Raised when a display name equals another table's name.
        /// </summary>
        public TableDisplayNameConflictsNameException(string value)
            : base(string.Format("The table display name '{0}' is already used as name in another tables.", value))
        {
        }
    }
}
