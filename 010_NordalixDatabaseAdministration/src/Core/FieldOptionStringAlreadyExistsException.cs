namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the option string already
    /// exists for a field.
    /// </summary>
    public class FieldOptionStringAlreadyExistsException : FieldException
    {
        /// <summary>
        /// Option strings must be unique within one field, per language.
        /// </summary>
        public FieldOptionStringAlreadyExistsException(string optionString)
            : base(string.Format("The option '{0}' is already used by another option for the same field.", optionString))
        {
        }

        /// <summary>
        /// Names the language in which the duplicate option string occurs.
        /// </summary>
        public FieldOptionStringAlreadyExistsException(string optionString, string language)
            : base(string.Format("The option '{0}' in language '{1}' is already used by another option for the same field.", optionString, language))
        {
        }
    }
}
