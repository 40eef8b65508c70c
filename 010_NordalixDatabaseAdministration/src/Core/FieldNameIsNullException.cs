/*
 * Signals a missing field name with a fixed message and no arguments.
 */
namespace Nordalix.Database.Administration.Core
{
    public class FieldNameIsNullException : FieldNameException
    {
        public FieldNameIsNullException()
            : base("The field name cannot be empty.")
        {
        }
    }
}
