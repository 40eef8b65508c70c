namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the option key already
    /// exists for a field.
    /// </summary>
    public class FieldOptionKeyAlreadyExistsException : FieldException
    {
        /// <summary>
        /// Option keys must be unique within one field.
        /// </summary>
        public FieldOptionKeyAlreadyExistsException(string key)
            : base(string.Format("The option key '{0}' is already used by another option for the same field.", key))
        {
        }
    }
}
