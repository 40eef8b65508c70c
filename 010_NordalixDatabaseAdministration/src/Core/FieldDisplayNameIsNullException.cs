namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a value of the
    /// specified field display name cannot be null.
    /// </summary>
    public class FieldDisplayNameIsNullException : FieldDisplayNameException
    {
        /// <summary>
        /// Refers to the locale string object being null, not to an empty text.
        /// </summary>
        public FieldDisplayNameIsNullException()
            : base("The locale string object for the field display name is null.")
        {
        }
    }
}
