namespace Nordalix.Database.Administration.Core.Templates
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Nordalix.Database.Administration.Core.Utils;

    /// <summary>
    /// A named set of attribute values (copied to the item it is applied to) and properties (that
    /// steer how it is applied), read from template XML:
    /// <code>
    /// &lt;templates&gt;
    ///   &lt;table name="company"&gt;
    ///     &lt;attribute name="name" value="company"/&gt;
    ///     &lt;field name="company.name"&gt;&lt;property name="fieldtype" value="1"/&gt;...&lt;/field&gt;
    ///   &lt;/table&gt;
    ///   &lt;field name=".."&gt;&lt;condition name="name" value="company"/&gt;...&lt;/field&gt;
    ///   &lt;package name=".."&gt;&lt;condition .../&gt;&lt;field .../&gt;...&lt;/package&gt;
    ///   &lt;relation name=".."&gt;&lt;field1 ...&gt;...&lt;/field1&gt;&lt;field2 ...&gt;...&lt;/field2&gt;&lt;/relation&gt;
    ///   &lt;category name=".."&gt;&lt;string name=".."&gt;&lt;attribute name="en_us" value=".."/&gt;&lt;/string&gt;&lt;/category&gt;
    /// &lt;/templates&gt;
    /// </code>
    /// A condition limits the tables a field template applies to.
    /// </summary>
    [DataContract(IsReference = true)]
    [KnownType(typeof(TableTemplate))]
    [KnownType(typeof(FieldTemplate))]
    [KnownType(typeof(FieldPackageTemplate))]
    [KnownType(typeof(RelationTemplate))]
    [KnownType(typeof(StringTemplate))]
    [KnownType(typeof(CategoryTemplate))]
    public abstract class Template
    {
        #region Fields

        [DataMember]
        internal Dictionary<string, string> _attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        [DataMember]
        internal Dictionary<string, string> _properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Reads the name, the attribute, property and condition children of the element.
        /// </summary>
        protected Template(XElement element)
        {
            this.Name = element.GetAttributeValueString("name");

            if (string.IsNullOrWhiteSpace(this.Name))
            {
                throw new TemplateNameIsNullException();
            }

            foreach (var attribute in element.Elements("attribute"))
            {
                var name = GetName(attribute);

                if (this._attributes.ContainsKey(name))
                {
                    throw new TemplateAttributeExistsException(this.Name, name);
                }

                this._attributes.Add(name, attribute.GetAttributeValueString("value") ?? string.Empty);
            }

            foreach (var property in element.Elements("property"))
            {
                this._properties[GetName(property)] = property.GetAttributeValueString("value") ?? string.Empty;
            }

            this.TableConditions = element.Elements("condition")
                .Select(c => new AttributeCondition(GetName(c), c.GetAttributeValueString("value")))
                .ToArray();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The names of the attributes the template sets.
        /// </summary>
        public string[] AttributeNames
        {
            get { return this._attributes.Keys.ToArray(); }
        }

        [DataMember]
        public string Name { get; internal set; }

        /// <summary>
        /// The conditions a table must match for the template to apply to it; none means every
        /// table.
        /// </summary>
        [DataMember]
        public AttributeCondition[] TableConditions { get; internal set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// True when the template has no table conditions or the table matches them.
        /// </summary>
        public bool AppliesToTable(Full.Table table)
        {
            return table != null && (this.TableConditions == null || this.TableConditions.Length == 0 || table.Matches(this.TableConditions));
        }

        public string GetAttribute(string name, string defaultValue)
        {
            string value;

            return this._attributes.TryGetValue(name, out value) ? value : defaultValue;
        }

        public int GetAttribute(string name, int defaultValue)
        {
            return ToInt(this.GetAttribute(name, (string)null), defaultValue);
        }

        public int GetProperty(string name, int defaultValue)
        {
            string value;

            return ToInt(this._properties.TryGetValue(name, out value) ? value : null, defaultValue);
        }

        public string GetProperty(string name, string defaultValue)
        {
            string value;

            return this._properties.TryGetValue(name, out value) ? value : defaultValue;
        }

        public override string ToString()
        {
            return this.Name;
        }

        private static string GetName(XElement element)
        {
            var name = element.GetAttributeValueString("name");

            if (string.IsNullOrWhiteSpace(name))
            {
                throw new InvalidTemplateXmlException(string.Format("A '{0}' element has no name.", element.Name.LocalName));
            }

            return name;
        }

        private static int ToInt(string value, int defaultValue)
        {
            int result;

            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        #endregion Methods
    }
}
