/*
 * Reports a field name already used as another field's display name. The second constructor also
 * names the language of that display name.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldNameConflictsDisplayNameException : FieldNameException
    {
        public FieldNameConflictsDisplayNameException(string name)
            : base(string.Format("The field name '{0}' is used as display name by another field.", name))
        {
        }

        public FieldNameConflictsDisplayNameException(string name, string language)
            : base(string.Format("The field name '{0}' is used as display name in '{1}' by another field.", name, language))
        {
        }
    }
}
