/*
 * Reports a duplicate username as a security error, quoting the username that was rejected.
 */
namespace Nordalix.Database.Administration.Core
{
    public class UsernameAlreadyExistsException : SecurityException
    {
        public UsernameAlreadyExistsException(string username)
            : base(string.Format("A user with the username '{0}' already exists.", username))
        {
        }
    }
}
