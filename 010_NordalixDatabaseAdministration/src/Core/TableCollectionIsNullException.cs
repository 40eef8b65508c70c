namespace Nordalix.Database.Administration.Core
{
    using System;

    /// <summary>
    /// Represents the exception that is thrown when the value of a
    /// TablesCollection object is null.
    /// </summary>
    public class TableCollectionIsNullException : Exception
    {
        /// <summary>
        /// The message covers both a null and an empty collection.
        /// </summary>
        public TableCollectionIsNullException()
            : base("The table collection is null or empty.")
        {
        }
    }
}
