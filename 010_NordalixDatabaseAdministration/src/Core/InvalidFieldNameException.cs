/*
 * Reports a field name with disallowed characters, listing the allowed characters rather than the
 * offending ones.
 */
namespace Nordalix.Database.Administration.Core
{
    public class InvalidFieldNameException : FieldNameException
    {
        public InvalidFieldNameException(string value, string validChars)
            : base(string.Format("The field name '{0}' contains invalid characters. Valid characters are: {1}", value, validChars))
        {
        }
    }
}
