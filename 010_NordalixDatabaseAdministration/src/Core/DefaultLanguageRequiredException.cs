namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a active or
    /// default language cannot be removed from the database because the
    /// database must have an active language.
    /// </summary>
    public class DefaultLanguageRequiredException : LanguageException
    {
        /// <summary>
        /// A database must always keep a default language.
        /// </summary>
        public DefaultLanguageRequiredException()
            : base("A database must have default language specified.")
        {
        }
    }
}
