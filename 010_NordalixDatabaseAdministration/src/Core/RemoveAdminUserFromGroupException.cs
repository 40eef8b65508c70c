namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// Represents the exception that is thrown when a tentative to
    /// remove the 'Administrator' user member from the 'Administrators'
    /// group has failed.
    /// </summary>
    public class RemoveAdminUserFromGroupException : SecurityException
    {
        /// <summary>
        /// The Administrator user must stay a member of the Administrators group.
        /// </summary>
        public RemoveAdminUserFromGroupException()
            : base("The 'Administrator' user member cannot be removed from the 'Administrators' group.")
        {
        }
    }
}
