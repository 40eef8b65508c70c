namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when the value of the
    /// display name of a field does not comply to the rules of valid
    /// field name strings.
    /// </summary>
    public class InvalidFieldDisplayNameException : FieldDisplayNameException
    {
        /// <summary>
        /// invalidChars is appended after the sentence unchanged, so it may hold a full explanatory
        /// sentence.
        /// </summary>
        public InvalidFieldDisplayNameException(string name, string invalidChars)
            : base(string.Format("The field display name '{0}' contains invalid characters. {1}", name, invalidChars))
        {
        }
    }
}
