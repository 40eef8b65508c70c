/*
 * Reports that the Administrators group's access under a named policy cannot be changed; the
 * message names the policy.
 */
namespace Nordalix.Database.Administration.Core
{
    public class ModifyAdministratorGroupAccessException : SecurityException
    {
        public ModifyAdministratorGroupAccessException(string policyName)
            : base(string.Format("Access for the Administrators group cannot be modified for policy '{0}'.", policyName))
        {
        }
    }
}
