namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when a related table does not
    /// exist in the database.
    /// </summary>
    public class RelatedTableDoesNotExistException : Exception
    {
        /// <summary>
        /// Uses a fixed message when the table name is not known.
        /// </summary>
        public RelatedTableDoesNotExistException()
            : base("The related table does not exist.")
        {
        }

        /// <summary>
        /// Names the related table that is missing.
        /// </summary>
        public RelatedTableDoesNotExistException(string value)
            : base(string.Format("The related table '{0}' does not exist.", value))
        {
        }
    }
}
