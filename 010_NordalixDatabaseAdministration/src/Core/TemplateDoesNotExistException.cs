/*
 * Reports a template lookup by key that found nothing, quoting the key.
 */
namespace Nordalix.Database.Administration.Core
{
    public class TemplateDoesNotExistException : TemplateException
    {
        public TemplateDoesNotExistException(string key)
            : base(string.Format("There is not template named '{0}'.", key))
        {
        }
    }
}
