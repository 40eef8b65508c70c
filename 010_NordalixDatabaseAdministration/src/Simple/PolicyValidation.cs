/*
 * Hands the given policy array to the base policy validation class, with no null check.
 */
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class PolicyValidation : Core.PolicyValidationBase
    {
        public PolicyValidation( IPolicy[] policies )
        {
            this.Policies = policies;
        }
    }
}
