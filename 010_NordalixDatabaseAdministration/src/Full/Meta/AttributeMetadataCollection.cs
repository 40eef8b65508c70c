using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full.Meta
{
    /// <summary>
    /// Ger gränssnitt till metadata för attributen för en specifs tabell
    /// </summary>
    public class AttributeMetadataCollection
    {
        /// <summary>
        /// Keyed by each attribute's Name with the default ordinal comparer, so lookups through
        /// Item are case-sensitive.
        /// </summary>
        Dictionary<string, AttributeMetadata> _attributeMetadata = new Dictionary<string, AttributeMetadata>();

        /// <summary>
        /// Konstruerar ett nytt objekt utifrån den inskickade elementsamlingen och databasen
        /// </summary>
        /// <param name="collectionElement">Xml-kollektion med metadata för attribut</param>
        /// <param name="database">Databas för attributet</param>
        public AttributeMetadataCollection(XElement collectionElement, Database database)
        {
            // Both arguments are checked before any field is set, so a failed call leaves no
            // half-built collection behind.
            if (collectionElement == null)
            {
                throw new ArgumentException("collectionElement must be specified.");
            }
            if (database == null)
            {
                throw new ArgumentException("database must be specified.");
            }

            this.Database = database;
            // The element's own name becomes the collection name and is what the attribute
            // provider is asked about for every child.
            this.Name = collectionElement.Name.ToString();

            // Only direct children named "attribute" are read; an element with none yields an
            // empty collection with Count zero.
            foreach (XElement attributeDefinition in collectionElement.Elements("attribute"))
            {
                var options = this.Database.AttributeProvider.GetAttributeMetadataOptionsCollection(this.Name, attributeDefinition);
                var categoryId = attributeDefinition.GetAttributeValueInt("localname");
                // A category id with no string gives a null local name, which is passed on as null
                // rather than converted.
                var localName = this.Database.Categories.LookupString(categoryId);
                var attribute = new AttributeMetadata(
                    attributeDefinition,
                    localName != null ? localName.ToSystem() : null,
                    options);
                // Add throws if two attribute elements produce the same Name, so duplicate names
                // abort construction.
                this._attributeMetadata.Add(attribute.Name, attribute);
            }
        }
        /// <summary>
        /// Konstruerar ett nytt objekt utifrån den inskickade elementsamlingen, databasen samt en extra identifierare
        /// </summary>
        /// <param name="collectionElement">Xml-kollektion med metadata för attribut</param>
        /// <param name="database">Databas för attributet</param>
        /// <param name="extraKey">Unik identifierare för objektet</param>
        public AttributeMetadataCollection(XElement collectionElement, Database database, int extraKey)
        {
            if (collectionElement == null)
            {
                throw new ArgumentException("collectionElement must be specified.");
            }
            if (database == null)
            {
                throw new ArgumentException("database must be specified.");
            }

            this.Database = database;
            this.Name = collectionElement.Name.ToString();

            foreach (XElement attributeDefinition in collectionElement.Elements("attribute"))
            {
                // Same steps as the other constructor, except extraKey is handed to the provider
                // when options are built.
                var options = this.Database.AttributeProvider.GetAttributeMetadataOptionsCollection(this.Name, attributeDefinition, extraKey);
                var categoryId = attributeDefinition.GetAttributeValueInt("localname");
                var localName = this.Database.Categories.LookupString(categoryId);
                var attribute = new AttributeMetadata(
                    attributeDefinition,
                    localName != null ? localName.ToSystem() : null,
                    options);
                this._attributeMetadata.Add(attribute.Name, attribute);
            }
        }

        /// <summary>
        /// Returnerar en enumerator för den underliggande listan med egenskaper
        /// </summary>
        /// <returns>Ett attribut</returns>
        public Dictionary<string, AttributeMetadata>.ValueCollection.Enumerator GetEnumerator()
        {
            // Returning the struct enumerator lets foreach run over the collection without
            // allocating.
            return this._attributeMetadata.Values.GetEnumerator();
        }

        /// <summary>
        /// Returnerar attributet med givet namn
        /// </summary>
        /// <param name="name">Egenskapens namn</param>
        /// <returns>Egenskap med det efterfrågade namnet</returns>
        public AttributeMetadata Item(string name)
        {
            AttributeMetadata value = null;
            // The field is assigned at declaration, so this check only matters if it is later set
            // to null.
            if (this._attributeMetadata != null)
            {
                // A missing name leaves value null, so callers get null instead of an exception.
                this._attributeMetadata.TryGetValue(name, out value);
            }

            return value;
        }

        /// <summary>
        /// Hämta antalet egenskaper i objektet
        /// </summary>
        public int Count
        {
            get { return _attributeMetadata.Count; }
        }

        // <summary>
        // Hämta objektet som ökapsas
        // </summary>
        internal Database Database { get; private set; }

        /// <summary>
        /// Hämta attributets namn
        /// </summary>
        public string Name { get; private set; }
    }
}
