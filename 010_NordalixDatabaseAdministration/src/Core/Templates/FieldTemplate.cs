namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A field; the "fieldtype" property (id or name) is required.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FieldTemplate : Template
    {
        internal FieldTemplate(XElement element)
            : base(element)
        {
            if (string.IsNullOrWhiteSpace(this.GetProperty("fieldtype", (string)null)))
            {
                throw new TemplatePropertyIsRequiredException(this, "fieldtype");
            }
        }

        /// <summary>
        /// The field type key, as FieldTypeCollection.Lookup takes it.
        /// </summary>
        public object FieldType
        {
            get { return this.GetProperty("fieldtype", (string)null); }
        }
    }
}
