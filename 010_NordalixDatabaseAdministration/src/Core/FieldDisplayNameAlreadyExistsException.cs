/*
 * Reports a duplicate field display name. The two-argument form names the language in which the
 * display name is already used as another field's name.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldDisplayNameAlreadyExistsException : FieldDisplayNameException
    {
        public FieldDisplayNameAlreadyExistsException(string name)
            : base(string.Format("A field with the display name '{0}' already exists.", name))
        {
        }

        public FieldDisplayNameAlreadyExistsException(string name, string language)
            : base(string.Format("The display name '{0}' in language '{1}' is used as name by another field.", name, language))
        {
        }
    }
}
