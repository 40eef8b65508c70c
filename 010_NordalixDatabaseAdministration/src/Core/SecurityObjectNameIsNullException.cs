namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a value of the
    /// specified security object name has no value (empty string).
    /// </summary>
    public class SecurityObjectNameIsNullException : SecurityException
    {
        /// <summary>
        /// The message says "empty", so this covers empty as well as null names.
        /// </summary>
        public SecurityObjectNameIsNullException(string objecttype)
            : base(string.Format("The {0} name cannot be empty.", objecttype))
        {
        }
    }
}
