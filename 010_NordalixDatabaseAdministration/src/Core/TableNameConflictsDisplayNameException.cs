namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a table name conflicts with
    /// an existing display name of another table (in any language).
    /// </summary>
    /// <remarks>Table names (and display names) are case-insensitive.</remarks>
    public class TableNameConflictsDisplayNameException : Exception
    {
        /// <summary>
        /// Derives from Exception, not TableNameException, so a catch of TableNameException does
        /// not catch it.
        /// </summary>
        public TableNameConflictsDisplayNameException(string value)
            : base(string.Format("The table name '{0}' is used as display name by another table.", value))
        {
        }
    }
}
