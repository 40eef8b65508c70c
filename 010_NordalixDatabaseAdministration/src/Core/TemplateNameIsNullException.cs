/*
 * Signals a template without a name, using a fixed message and no arguments.
 */
namespace Nordalix.Database.Administration.Core
{
    public class TemplateNameIsNullException : TemplateException
    {
        public TemplateNameIsNullException()
            : base("A template must have a name specified.")
        {
        }
    }
}
