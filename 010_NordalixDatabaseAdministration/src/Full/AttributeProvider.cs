using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Meta;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Serves the attribute metadata of each owner ("table", "field", ...) and the options of an
    /// attribute, from the &lt;attributes&gt; element of the server's metadata.
    /// </summary>
    public class AttributeProvider
    {
        private readonly Dictionary<string, AttributeMetadataCollection> _collections = new Dictionary<string, AttributeMetadataCollection>();
        private readonly XElement _definitions;

        internal AttributeProvider(Database database, XElement definitions)
        {
            Database = database;
            _definitions = definitions ?? new XElement("attributes");
        }

        public Database Database { get; private set; }

        /// <summary>
        /// The metadata for the key's owner; a field's options are those of its field type.
        /// Null when the server describes no such owner.
        /// </summary>
        public AttributeMetadataCollection GetAttributeMetadataCollection(AttributeMetadataKey key)
        {
            AttributeMetadataCollection collection;
            if (!_collections.TryGetValue(key.Id.ToLowerInvariant(), out collection))
            {
                XElement element = _definitions.Element(key.Name);
                if (element == null)
                {
                    return null;
                }
                int fieldType;
                collection = int.TryParse(key.FieldType, out fieldType)
                    ? new AttributeMetadataCollection(element, Database, fieldType)
                    : new AttributeMetadataCollection(element, Database);
                _collections[key.Id.ToLowerInvariant()] = collection;
            }
            return collection;
        }

        public AttributeMetadataOptionCollection GetAttributeMetadataOptionsCollection(string owner, XElement attributeDefinition)
        {
            return GetAttributeMetadataOptionsCollection(owner, attributeDefinition, 0);
        }

        /// <summary>
        /// The &lt;option&gt; children of the attribute definition; with an extra key (a field
        /// type) only the options that name no field type or that one.
        /// </summary>
        public AttributeMetadataOptionCollection GetAttributeMetadataOptionsCollection(string owner, XElement attributeDefinition, int extraKey)
        {
            var options = new AttributeMetadataOptionCollection();
            foreach (XElement option in attributeDefinition.Elements("option"))
            {
                int fieldType = option.GetAttributeValueInt("fieldtype", 0);
                if (extraKey == 0 || fieldType == 0 || fieldType == extraKey)
                {
                    LocaleString localName = Database.Categories.LookupString(option.GetAttributeValueInt("localname"));
                    options.Insert(new AttributeMetadataOption(option, localName != null ? localName.ToSystem() : new SystemLocaleString(0, option)));
                }
            }
            return options;
        }
    }
}
