namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception thrown for field display name specific issues.
    /// </summary>
    public class FieldDisplayNameException : FieldException
    {
        /// <summary>
        /// Uses a fixed generic message for display name errors.
        /// </summary>
        public FieldDisplayNameException()
            : base("Field display name exception.")
        {
        }

        public FieldDisplayNameException(string message)
            : base(message)
        {
        }
    }
}
