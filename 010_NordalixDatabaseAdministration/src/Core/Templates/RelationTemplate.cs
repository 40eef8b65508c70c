/*
 * Reads a relation template: the base reads the relation's own name, attributes, properties and
 * conditions, and the field1 and field2 children each become a FieldTemplate, so each needs its
 * own name and fieldtype property.
 */
namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A relation: the two relation fields, each with the conditions that pick its table.
    /// </summary>
    [DataContract(IsReference = true)]
    public class RelationTemplate : Template
    {
        internal RelationTemplate(XElement element)
            : base(element)
        {
            var field1 = element.Element("field1");
            var field2 = element.Element("field2");

            // Element takes the first child of each name; a missing one stops the read before any
            // field template is built.
            if (field1 == null || field2 == null)
            {
                throw new InvalidTemplateXmlException(string.Format("The relation '{0}' needs a field1 and a field2 element.", this.Name));
            }

            this.Field1Template = new FieldTemplate(field1);
            this.Field2Template = new FieldTemplate(field2);
        }

        [DataMember]
        public FieldTemplate Field1Template { get; internal set; }

        [DataMember]
        public FieldTemplate Field2Template { get; internal set; }
    }
}
