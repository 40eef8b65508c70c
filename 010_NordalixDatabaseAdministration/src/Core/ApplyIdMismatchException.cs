/*
 * Reports that a new id could not be applied, putting the current, old and new ids into one
 * message.
 */
namespace Nordalix.Database.Administration.Core
{
    public class ApplyIdMismatchException : ItemException
    {
        public ApplyIdMismatchException(int currentId, int oldId, int newId)
            : base(string.Format("Failed to apply the new id '{2}' because the old id '{1}' does match the current id '{0}'.", currentId, oldId, newId))
        {
        }
    }
}
