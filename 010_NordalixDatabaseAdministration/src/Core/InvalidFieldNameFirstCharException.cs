/*
 * Reports a field name whose first character is not permitted, listing the allowed characters the
 * caller supplies.
 */
namespace Nordalix.Database.Administration.Core
{
    public class InvalidFieldNameFirstCharException : FieldNameException
    {
        public InvalidFieldNameFirstCharException(string value, string validChars)
            : base(string.Format("The field name '{0}' begins with an invalid character. Valid characters are: {1}", value, validChars))
        {
        }
    }
}
