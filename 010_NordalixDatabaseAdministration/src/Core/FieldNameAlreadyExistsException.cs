/*
 * Reports a field name that is already taken, quoting the rejected value in the message.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldNameAlreadyExistsException : FieldNameException
    {
        public FieldNameAlreadyExistsException(string value)
            : base(string.Format("A field named '{0}' already exists.", value))
        {
        }
    }
}
