namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a table name does not
    /// comply with the valid table name rules.
    /// </summary>
    public class InvalidTableNameException : TableNameException
    {
        /// <summary>
        /// validChars is shown to the user, so pass it in readable form.
        /// </summary>
        public InvalidTableNameException(string value, string validChars)
            : base(string.Format("The table name '{0}' contains invalid characters. Valid characters are: {1}", value, validChars))
        {
        }
    }
}
