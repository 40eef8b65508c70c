/*
 * Reads a field package from XML: after the base reads the name, attributes, properties and
 * conditions, each direct field child becomes a FieldTemplate, and a package with no field is
 * refused.
 */
namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A set of fields applied together to one table.
    /// </summary>
    [DataContract(IsReference = true)]
    public class FieldPackageTemplate : Template
    {
        internal FieldPackageTemplate(XElement element)
            : base(element)
        {
            this.FieldTemplates = element.Elements("field").Select(f => new FieldTemplate(f)).ToArray();

            // Checked after the base constructor, so Name is set for the message; a field child
            // without fieldtype has already failed in FieldTemplate.
            if (this.FieldTemplates.Length == 0)
            {
                throw new PackageTemplateNotSupportedException(string.Format("The package '{0}' has no field.", this.Name));
            }
        }

        [DataMember]
        public FieldTemplate[] FieldTemplates { get; internal set; }
    }
}
