namespace Nordalix.Database.Administration.Full
{
    using System;

    /// <summary>
    /// The exception that is thrown when the user account sent to a
    /// <see cref="UsersService"/> or <see cref="Users"/> collection matches
    /// an existing username or login name.
    /// </summary>
    public class DuplicateUserException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DuplicateUserException"/> class.
        /// </summary>
        /// <param name="userName">
        /// The username that already exists.
        /// </param>
        public DuplicateUserException(string userName) : base(
            string.Format(
                "A user with the username '{0}' already exists.", userName))
        {
        }
    }
}
