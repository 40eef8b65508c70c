/*
 * Reports a template that carries a field template for an unsupported field type. The type arrives
 * as plain text, not as a FieldType.
 */
namespace Nordalix.Database.Administration.Core
{
    public class TemplateFieldTypeNotSupportedException : TemplateException
    {
        public TemplateFieldTypeNotSupportedException(string templateName, string fieldType)
            : base(string.Format("The '{0}' template specifies a field template for the unsupported field type '{1}'.", templateName, fieldType))
        {
        }
    }
}
