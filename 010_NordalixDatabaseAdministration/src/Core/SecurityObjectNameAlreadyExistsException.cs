namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when an object with the
    /// specified security object name already exists.
    /// </summary>
    /// <remarks>
    /// Security object names are case-insensitive.
    /// </remarks>
    public class SecurityObjectNameAlreadyExistsException : SecurityException
    {
        /// <summary>
        /// objecttype is inserted as a noun, e.g. "user" or "group"; names are compared
        /// case-insensitively.
        /// </summary>
        public SecurityObjectNameAlreadyExistsException(string objecttype, string username)
            : base(string.Format("A {0} with the name '{1}' already exists.", objecttype, username))
        {
        }
    }
}
