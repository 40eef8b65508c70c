using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Used to validate a group based on its restrictions.
    /// </summary>
    public class GroupValidation : GroupValidationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupValidation"/> class.
        /// </summary>
        /// <param name="group">The current group.</param>
        public GroupValidation(Group group)
        {
            if (group == null)
            {
                throw new ArgumentRequiredException("group");
            }

            this.Group = group;
            // Excludes the group itself from its siblings, so it is not compared with its own
            // name.
            IGroup[] groups = group.Groups.ToArray().Where(
                    g => g.Id != group.Id).ToArray();
            this.Groups = groups;
        }

        protected Group Group { get; set; }

        /// <summary>
        /// Validates the group.
        /// </summary>
        public void Validate()
        {
            // Checks the group against its siblings as they were when this instance was built.
            this.Validate(this.Group);
        }
    }
}
