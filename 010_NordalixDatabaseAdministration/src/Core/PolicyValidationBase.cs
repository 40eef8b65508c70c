/*
 * Checks that a policy name is not blank and that no other policy in Policies has it, comparing
 * with ValidationRules.AreEqual and throwing on failure. Validate checks an existing policy and
 * skips the entry with its own Id. ValidateName checks a name for a new policy against every
 * policy.
 */
namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// A policy needs a name that no other policy has (ignoring case).
    /// </summary>
    public abstract class PolicyValidationBase
    {
        /// <summary>
        /// The other policies.
        /// </summary>
        protected IPolicy[] Policies { get; set; }

        public void Validate(IPolicy policy)
        {
            if (policy == null)
            {
                throw new ArgumentRequiredException("policy");
            }

            this.ValidateName(policy.Name, policy.Id);
        }

        public void ValidateName(string name)
        {
            this.ValidateName(name, null);
        }

        private void ValidateName(string name, int? id)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new SecurityObjectNameIsNullException("policy");
            }

            // When id is null, p.Id != id holds for every policy, so none is skipped. Null entries
            // are ignored.
            if (this.Policies != null
                && this.Policies.Any(p => p != null && p.Id != id && ValidationRules.AreEqual(p.Name, name)))
            {
                throw new SecurityObjectNameAlreadyExistsException("policy", name);
            }
        }
    }
}
