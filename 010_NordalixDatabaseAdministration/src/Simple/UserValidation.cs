/*
 * Hands the given users to the base user validation class without a null check.
 */
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class UserValidation : Core.UserValidationBase
    {
        public UserValidation( IUser[] users )
        {
            this.Users = users;
        }
    }
}
