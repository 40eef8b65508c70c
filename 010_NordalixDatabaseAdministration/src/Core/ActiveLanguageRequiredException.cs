namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a required language
    /// has not been specified.
    /// </summary>
    public class ActiveLanguageRequiredException : LanguageException
    {
        /// <summary>
        /// Raised when no active language has been given.
        /// </summary>
        public ActiveLanguageRequiredException()
            : base("An active language must be specified.")
        {
        }
    }
}
