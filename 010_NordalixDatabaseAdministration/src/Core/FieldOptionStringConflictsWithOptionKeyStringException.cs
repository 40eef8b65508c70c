/*
 * Reports option text that another option of the same field already uses as its key. The second
 * constructor also names the language of the option text.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldOptionStringConflictsWithOptionKeyStringException : FieldException
    {
        public FieldOptionStringConflictsWithOptionKeyStringException(string optionString)
            : base(string.Format("The option '{0}' is already used as key by another option for the same field.", optionString))
        {
        }

        public FieldOptionStringConflictsWithOptionKeyStringException(string optionString, string language)
            : base(string.Format("The option '{0}' in language '{1}' is already used as key by another option for the same field.", optionString, language))
        {
        }
    }
}
