namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a language collection is
    /// null.
    /// </summary>
    public class LanguageCollectionIsNullException : LanguageException
    {
        /// <summary>
        /// The message covers both a null and an empty collection.
        /// </summary>
        public LanguageCollectionIsNullException()
            : base("The language collections is null or empty.")
        {
        }
    }
}
