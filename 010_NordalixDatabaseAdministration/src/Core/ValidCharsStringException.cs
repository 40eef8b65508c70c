/*
 * Generic error for a named string with disallowed characters, listing the allowed characters the
 * caller supplies.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;

    public class ValidCharsStringException : Exception
    {
        public ValidCharsStringException(string name, string value, string validChars)
            : base(string.Format("The {0} '{1}' contains invalid characters. Valid characters are: {2}", name, value, validChars))
        {
        }
    }
}
