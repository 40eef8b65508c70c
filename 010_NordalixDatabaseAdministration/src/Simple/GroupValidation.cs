/*
 * Hands the given groups to the base group validation class without a null check.
 */
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class GroupValidation : Core.GroupValidationBase
    {
        public GroupValidation( IGroup[] groups )
        {
            this.Groups = groups;
        }
    }
}
