namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the value of a
    /// field collection object is null.
    /// </summary>
    public class FieldCollectionIsNullException : FieldException
    {
        /// <summary>
        /// The message covers both a null and an empty collection.
        /// </summary>
        public FieldCollectionIsNullException()
            : base("The field collection is null or empty.")
        {
        }
    }
}
