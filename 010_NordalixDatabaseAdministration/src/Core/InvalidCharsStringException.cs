/*
 * Generic error for any named string that contains forbidden characters; the caller supplies the
 * label, the value and the forbidden set.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    public class InvalidCharsStringException : Exception
    {
        public InvalidCharsStringException(string name, string value, string invalidChars)
            : base(string.Format("The {0} '{1}' contains any of the invalid characters: {2}", name, value, invalidChars))
        {
        }
    }
}
