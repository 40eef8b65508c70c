namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception thrown for field name specific issues.
    /// </summary>
    public class FieldNameException : FieldException
    {
        /// <summary>
        /// Uses a fixed generic message for field name errors.
        /// </summary>
        public FieldNameException()
            : base("Field name exception.")
        {
        }

        public FieldNameException(string message)
            : base(message)
        {
        }
    }
}
