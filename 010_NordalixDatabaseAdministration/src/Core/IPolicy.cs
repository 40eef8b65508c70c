namespace Nordalix.Database.Administration.Core
{
    /// <summary>
    /// An access policy, full or simple: the groups that are members and their access.
    /// </summary>
    public interface IPolicy
    {
        int Id { get; }

        string Name { get; }

        /// <summary>
        /// Ids of the member groups.
        /// </summary>
        int[] Members { get; }

        /// <summary>
        /// Ids of the groups removed since the policy was loaded.
        /// </summary>
        int[] DeletedMembers { get; }

        AccessType GetAccess(IGroup group);
    }
}
