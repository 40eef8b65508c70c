namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table display name does not
    /// comply with the table display name rules' format requirements.
    /// </summary>
    public class InvalidTableDisplayNameException : TableDisplayNameException
    {
        /// <summary>
        /// invalidChars is appended after the sentence unchanged.
        /// </summary>
        public InvalidTableDisplayNameException(string name, string invalidChars)
            : base(string.Format("The display name '{0}' contains invalid characters. {1}", name, invalidChars))
        {
        }
    }
}
