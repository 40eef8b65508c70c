/*
 * Reports an option key that collides with another option of the same field. The two-argument
 * constructor adds the language in which the collision occurs.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldOptionKeyConflictsWithOptionStringException : FieldException
    {
        public FieldOptionKeyConflictsWithOptionStringException(string key)
            : base(string.Format("The option key '{0}' is already used by another option for the same field.", key))
        {
        }

        public FieldOptionKeyConflictsWithOptionStringException(string key, string language)
            : base(string.Format("The option key '{0}' is already used by another option in language '{1}' for the same field.", key, language))
        {
        }
    }
}
