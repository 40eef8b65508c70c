namespace Nordalix.Database.Administration.Core
{
    using System.Linq;

    /// <summary>
    /// A user needs a username that no other user has (ignoring case).
    /// </summary>
    public abstract class UserValidationBase
    {
        /// <summary>
        /// The other users.
        /// </summary>
        protected IUser[] Users { get; set; }

        public void Validate(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentRequiredException("user");
            }

            if (string.IsNullOrWhiteSpace(user.Username))
            {
                throw new UsernameIsNullException();
            }

            if (this.Users != null
                && this.Users.Any(u => u != null && u.Id != user.Id && ValidationRules.AreEqual(u.Username, user.Username)))
            {
                throw new UsernameAlreadyExistsException(user.Username);
            }
        }
    }
}
