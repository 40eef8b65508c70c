/*
 * Reports a separator display name already used in the same table, naming both the display name
 * and its language.
 */
namespace Nordalix.Database.Administration.Core
{
    public class SeparatorDisplayNameAlreadyExistsException : FieldDisplayNameException
    {
        public SeparatorDisplayNameAlreadyExistsException(string name, string language)
            : base(string.Format("The table already contains a separator with the display name '{0}' in language '{1}'.", name, language))
        {
        }
    }
}
