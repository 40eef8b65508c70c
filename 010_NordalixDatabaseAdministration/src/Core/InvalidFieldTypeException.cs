namespace Nordalix.Database.Administration.Core
{
    using Meta;

    /// <summary>
    /// Represents the exception that is thrown when a field type
    /// is not supported.
    /// </summary>
    public class InvalidFieldTypeException : FieldException
    {
        /// <summary>
        /// Uses a fixed message when the type is not known.
        /// </summary>
        public InvalidFieldTypeException()
            : base("The specified field type is invalid.")
        {
        }
        
        /// <summary>
        /// Reads fieldType.Name, so a null fieldType throws a NullReferenceException here.
        /// </summary>
        public InvalidFieldTypeException(FieldType fieldType)
            : base(string.Format("The specified field type '{0}' is invalid.", fieldType.Name))
        {
        }
        
        /// <summary>
        /// Takes the type as raw text, e.g. text read from a file.
        /// </summary>
        public InvalidFieldTypeException(string value)
            : base(string.Format("The specified field type '{0}' is invalid.", value))
        {
        }
    }
}
