/*
 * Reports a missing required property on a template. The template's Name is read, so the template
 * must not be null.
 */
namespace Nordalix.Database.Administration.Core
{
    using Templates;

    public class TemplatePropertyIsRequiredException : TemplateException
    {
        public TemplatePropertyIsRequiredException(Template template, string propertyName)
            : base(string.Format("The '{0}' property of the template named '{1}' is required.", propertyName, template.Name))
        {
        }
    }
}
