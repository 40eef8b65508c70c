namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a field does not exist.
    /// </summary>
    /// <remarks>
    /// Field names are case-insensitive.
    /// </remarks>
    public class FieldDoesNotExistException : FieldException
    {
        /// <summary>
        /// Callers should match field names case-insensitively before raising this.
        /// </summary>
        public FieldDoesNotExistException()
            : base("The specified field does not exist")
        {
        }

        /// <summary>
        /// The message quotes the name as passed in.
        /// </summary>
        public FieldDoesNotExistException(string name)
            : base(
                string.Format(
                        "The field '{0}' does not exist",
                        name
                    )
                )
        {
        }
    }
}
