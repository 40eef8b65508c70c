/*
 * Reports a template whose field type differs from the type of the field it is applied to. The
 * message reads Name from both FieldType values, so a null one throws NullReferenceException
 * during construction.
 */
namespace Nordalix.Database.Administration.Core
{
    using Meta;

    public class ApplyTemplateFieldTypeException : TemplateException
    {
        public ApplyTemplateFieldTypeException(string templateName, string fieldName, FieldType fieldType, FieldType expectedFieldType)
            : base(string.Format("Cannot apply the template '{0}' on the field '{1}' because field types does not match. Field type of the template is '{2}' but only '{3}' is supported.", templateName, fieldName, fieldType.Name, expectedFieldType.Name))
        {
        }
    }
}
