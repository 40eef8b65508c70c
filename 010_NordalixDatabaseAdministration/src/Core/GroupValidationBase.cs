/*
 * Checks that a group name is not blank and that no other group in Groups has it, comparing with
 * ValidationRules.AreEqual and throwing on failure. Validate checks an existing group and skips
 * the entry with its own Id. ValidateName checks a name for a new group against every group.
 */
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

            this.ValidateName(group.Name, group.Id);
        }

        public void ValidateName(string name)
        {
            this.ValidateName(name, null);
        }

        private void ValidateName(string name, int? id)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new SecurityObjectNameIsNullException("group");
            }

            // When id is null, g.Id != id holds for every group, so none is skipped.
            if (this.Groups != null
                && this.Groups.Any(g => g != null && g.Id != id && ValidationRules.AreEqual(g.Name, name)))
            {
                throw new SecurityObjectNameAlreadyExistsException("group", name);
            }
        }
    }
}
