/*
 * Reports a display name that clashes with the name of a field in the same table.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldDisplayNameConflictsNameException : FieldDisplayNameException
    {
        public FieldDisplayNameConflictsNameException(string value)
            : base(string.Format("The table contains a field using '{0}' as name.", value))
        {
        }
    }
}
