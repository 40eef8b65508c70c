/*
 * Reads a table template: the base reads the name, attributes, properties and conditions, and each
 * direct field child becomes a FieldTemplate.
 */
namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A table with the fields it gets when created.
    /// </summary>
    [DataContract(IsReference = true)]
    public class TableTemplate : Template
    {
        internal TableTemplate(XElement element)
            : base(element)
        {
            // Unlike a package, a table may have no fields; the array is then empty.
            this.FieldTemplates = element.Elements("field").Select(f => new FieldTemplate(f)).ToArray();
        }

        [DataMember]
        public FieldTemplate[] FieldTemplates { get; internal set; }
    }
}
