namespace Nordalix.Database.Administration.Full
{
    using System.Linq;

    using Nordalix.Database.Administration.Core;

    /// <summary>
    /// Contains validation rules for a policy.
    /// </summary>
    public class PolicyValidation : PolicyValidationBase
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PolicyValidation"/> class.
        /// </summary>
        /// <param name="policy">The policy to validate.</param>
        public PolicyValidation(Policy policy)
        {
            if (policy == null)
            {
                throw new ArgumentRequiredException("policy");
            }

            this.Policy = policy;
            // The policy being checked is left out by Id, so it is never reported as clashing with
            // itself.
            this.Policies = policy.Policies.ToArray()
                .Where(p => p.Id != policy.Id).ToArray();
        }

        /// <summary>
        /// Gets or sets the policy to validate.
        /// </summary>
        protected Policy Policy { get; set; }

        /// <summary>
        /// Validates a policy.
        /// </summary>
        public void Validate()
        {
            // Checks the policy given to the constructor against the other policies held in
            // Policies.
            Validate(this.Policy);
        }
    }
}
