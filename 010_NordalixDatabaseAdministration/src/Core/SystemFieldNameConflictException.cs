namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a field name conflicts
    /// with the name of a system field.
    /// </summary>
    public class SystemFieldNameConflictException : FieldException
    {
        /// <summary>
        /// User field names must not match system field names.
        /// </summary>
        public SystemFieldNameConflictException(string value)
            : base(string.Format("The value '{0}' conflicts with a system field name.", value))
        {
        }
    }
}
