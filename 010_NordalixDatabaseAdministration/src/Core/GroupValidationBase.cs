namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// A group needs a name that no other group has (ignoring case).
    /// </summary>
    public abstract class GroupValidationBase
    {
        /// <summary>
        /// The other groups.
        /// </summary>
        protected IGroup[] Groups { get; set; }

        public void Validate(IGroup group)
        {
            if (group == null)
            {
                throw new ArgumentRequiredException("group");
            }

            if (string.IsNullOrWhiteSpace(group.Name))
            {
                throw new SecurityObjectNameIsNullException("group");
            }

            if (this.Groups != null
                && this.Groups.Any(g => g != null && g.Id != group.Id && ValidationRules.AreEqual(g.Name, group.Name)))
            {
                throw new SecurityObjectNameAlreadyExistsException("group", group.Name);
            }
        }
    }
}
