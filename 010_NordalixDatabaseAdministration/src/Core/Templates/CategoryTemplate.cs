/*
 * Reads a category template from XML: the base reads the name, attributes, properties and
 * conditions, then the string children become string templates.
 */
namespace Nordalix.Database.Administration.Core.Templates
{
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A category (option list) with its strings.
    /// </summary>
    [DataContract(IsReference = true)]
    public class CategoryTemplate : Template
    {
        internal CategoryTemplate(XElement element)
            : base(element)
        {
            // Only direct string children count; none gives an empty array, not null.
            this.StringTemplates = element.Elements("string").Select(s => new StringTemplate(s)).ToArray();
        }

        [DataMember]
        public StringTemplate[] StringTemplates { get; internal set; }
    }
}
