/*
 * Reports a template of the wrong type, built either from two Type values or from a template
 * instance and the expected Type.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using Templates;
    public class InvalidTemplateTypeException : TemplateException
    {
        public InvalidTemplateTypeException(Type type, Type expectedType)
            : base(string.Format("The template is of type '{0}' but a template of type '{1}' is required.", type.Name, expectedType.Name))
        {

        }
        /// <summary>
        /// Reads the instance's Name and its runtime class through GetType, so a subclass shows its
        /// own class name; the template must not be null.
        /// </summary>
        public InvalidTemplateTypeException(Template template, Type expectedType)
            : base(string.Format("The template '{0}' is of type '{1}' but a template of '{2}' is required.", template.Name, template.GetType().Name, expectedType.Name))
        {

        }
    }
}
