namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a value of the
    /// specified username has no value (empty string).
    /// </summary>
    public class UsernameIsNullException : SecurityException
    {
        /// <summary>
        /// The message says "empty", so this covers empty as well as null usernames.
        /// </summary>
        public UsernameIsNullException()
            : base("The username cannot be empty.")
        {
        }
    }
}
