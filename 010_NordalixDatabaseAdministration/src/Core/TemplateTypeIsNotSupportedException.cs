/*
 * Reports unsupported templates in two forms: by template class, using the Type's Name, or by the
 * item type text for which templates are not supported.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    public class TemplateTypeIsNotSupportedException : TemplateException
    {
        public TemplateTypeIsNotSupportedException(Type type)
            : base(string.Format("Templates of type '{0}' is not supported.", type.Name))
        {
        }

        public TemplateTypeIsNotSupportedException(string itemType)
            : base(string.Format("Templates are not supported for items of type '{0}'.", itemType))
        {
        }
    }
}
