namespace Nordalix.Database.Administration.Full
{
    using System.Linq;

    using Nordalix.Database.Administration.Core;

    /// <summary>
    /// Class Contains all validation rules for users.
    /// </summary>
    public class UserValidation : UserValidationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserValidation"/> class.
        /// </summary>
        /// <param name="user">The user that should be validated.</param>
        public UserValidation(User user)
        {
            if (user == null)
            {
                throw new ArgumentRequiredException("user");
            }

            this.User = user;
            // The user being checked is left out by Id, so its own username does not clash with
            // itself.
            this.Users = this.User.Users.ToArray()
                .Where(u => u.Id != user.Id).ToArray();
        }

        /// <summary>
        /// Gets or sets the user.
        /// </summary>
        protected User User { get; set; }

        /// <summary>
        /// Validates a user model.
        /// </summary>
        public void Validate()
        {
            // Checks the user given to the constructor against the other users held in Users.
            Validate(this.User);
        }
    }
}
