/*
 * Wraps a caller-supplied detail in a fixed prefix saying the template XML is invalid.
 */
namespace Nordalix.Database.Administration.Core
{
    public class InvalidTemplateXmlException : TemplateException
    {
        public InvalidTemplateXmlException(string message)
            : base(string.Format("The xml of the template is invalid. {0}", message))
        {
        }
    }
}
