/*
 * Reports a duplicate template name, quoting the name that was already taken.
 */
namespace Nordalix.Database.Administration.Core
{
    public class TemplateAlreadyExistsException : TemplateException
    {
        public TemplateAlreadyExistsException(string name)
            : base(string.Format("A template named '{0}' already exists.", name))
        {
        }
    }
}
