namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a requested language is
    /// not supported by the database.
    /// </summary>
    public class LanguageNotSupportedException : LanguageException
    {
        /// <summary>
        /// The code is shown as passed in, before any case folding.
        /// </summary>
        public LanguageNotSupportedException(string language)
            : base(string.Format("The language code '{0}' is not supported.", language))
        {
        }
    }
}
