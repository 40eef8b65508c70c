namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the value of a
    /// field object is null.
    /// </summary>
    public class FieldIsNullException : FieldException
    {
        /// <summary>
        /// Raised when a field reference is null.
        /// </summary>
        public FieldIsNullException()
            : base("The field object is null.")
        {
        }
    }
}
