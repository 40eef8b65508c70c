namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a tentative to
    /// remove access for the Administrators group for a password policy have
    /// failed.
    /// </summary>
    public class RemoveAdministratorGroupAccessException : SecurityException
    {
        /// <summary>
        /// Access of the Administrators group cannot be removed from a policy.
        /// </summary>
        public RemoveAdministratorGroupAccessException(string policyName)
            : base(string.Format("Access for the Administrators group cannot be removed from policy '{0}'.", policyName))
        {
        }
    }
}
