/*
 * Wraps one XML element that describes an attribute and exposes its settings as properties that
 * read the element's XML attributes on every access, so nothing is cached and the element remains
 * the single source of the values. The constructor takes the element, a localized display name and
 * the option collection. DefaultValue consults that collection to turn a numeric default into the
 * matching option. The Is... flags combine the source and type settings to classify the attribute.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Nordalix.Database.Administration.Core.Utils;

    /// <summary>
    /// Only DisplayName, MetaElement and Options are data members, so the computed properties are
    /// rebuilt from the serialized element after a round trip, while AttributeCategory, which is
    /// not a member, is not carried. IsReference keeps shared instances as one object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class AttributeMetadata
    {
        #region Constructors

        internal AttributeMetadata(XElement element, SystemLocaleString localeString, AttributeMetadataOptionCollection options)
        {
            // Element and options are both required and are rejected with
            // System.ArgumentException; the locale string is stored without a check.
            if (element == null)
                throw new ArgumentException("element must be specified.");

            if (options == null)
                throw new ArgumentException("options must be specified.");

            this.MetaElement = element;

            this.Options = options;
            this.DisplayName = localeString;
        }

        #endregion Constructors

        #region Properties

        public string AttributeCategory { get; internal set; }

        public int AttributeOrder
        {
            get { return this.MetaElement.GetAttributeValueInt("attributeorder"); }
        }

        public bool Constant
        {
            get { return this.MetaElement.GetAttributeValueBool("constant"); }
        }

        [DataMember]
        public SystemLocaleString DisplayName { get; internal set; }

        public int DataType
        {
            get { return this.MetaElement.GetAttributeValueInt("datatype"); }
        }

        public string DefaultDisplayName
        {
            // Always reads the en_us entry of DisplayName, whatever the current culture.
            get { return this.DisplayName.GetString("en_us"); }
        }

        public object DefaultValue
        {
            get
            {
                var value = this.MetaElement.GetAttributeValue("defaultvalue");

                int optionValue;

                // A numeric default is swapped for the option whose Value matches when options
                // exist. A defaultvalue of '3' yields the option with Value 3, or null if no
                // option has that value. A non-numeric default, or any default when there are no
                // options, is returned as read.
                if (this.HasOptions && int.TryParse((string) value, out optionValue) == true)
                    value = this.Options.Lookup(optionValue);

                return value;
            }
        }

        public bool Encrypted
        {
            get { return this.MetaElement.GetAttributeValueBool("encrypted"); }
        }

        public bool HasOptions
        {
            get { return this.Options != null && this.Options.Count > 0; }
        }

        public bool InCreation
        {
            get { return this.MetaElement.GetAttributeValueBool("increation"); }
        }

        public bool Invisible
        {
            get { return this.MetaElement.GetAttributeValueBool("invisible"); }
        }

        public bool IsAccessQuery
        {
            // Requires IsFile, meaning Source file and Type 1 or 2, plus SourcePrm 22.
            // IsOptionQuery differs only in needing SourcePrm 2, so the two are never both true.
            get { return this.IsFile == true && this.SourcePrm == 22; }
        }

        public bool IsCategory
        {
            // IsCategory, IsFile, IsLocaleString, IsPolicy and IsUser each compare Source,
            // ignoring case under the current culture, with a different word and accept Type 1 or
            // 2. At most one of them can be true, and a null or empty Source makes all of them
            // false.
            get { return ((string.Compare(this.Source, "category", StringComparison.CurrentCultureIgnoreCase) == 0) && (this.Type == 1 || this.Type == 2)); }
        }

        public bool IsDatabaseTemplate
        {
            get { return string.Compare(this.Name, "databasetemplate", StringComparison.CurrentCultureIgnoreCase) == 0; }
        }

        public bool IsFile
        {
            get { return string.Compare(this.Source, "file", StringComparison.CurrentCultureIgnoreCase) == 0 && (this.Type == 1 || this.Type == 2); }
        }

        public bool IsLocaleString
        {
            get { return string.Compare(this.Source, "string", StringComparison.CurrentCultureIgnoreCase) == 0 && (this.Type == 1 || this.Type == 2); }
        }

        public bool IsLocaleStringArray
        {
            // Matches the same string source as IsLocaleString but needs Type 6 instead, so the
            // two flags exclude each other.
            get { return (string.Compare(this.Source, "string", StringComparison.CurrentCultureIgnoreCase) == 0 && this.Type == 6) ? true : false; }
        }

        public bool IsNullable
        {
            get { return this.MetaElement.GetAttributeValueBool("isnullable"); }
        }

        public bool IsOptionQuery
        {
            get { return this.IsFile == true && this.SourcePrm == 2; }
        }

        public bool IsPolicy
        {
            get { return string.Compare(this.Source, "policy", StringComparison.CurrentCultureIgnoreCase) == 0 && (this.Type == 1 || this.Type == 2); }
        }

        public bool IsUser
        {
            get { return string.Compare(this.Source, "user", StringComparison.CurrentCultureIgnoreCase) == 0 && (this.Type == 1 || this.Type == 2); }
        }

        public int LimeAccess
        {
            get { return this.MetaElement.GetAttributeValueInt("limeaccess"); }
        }

        public int Location
        {
            get { return this.MetaElement.GetAttributeValueInt("location"); }
        }

        /// <summary>
        /// Although internal, this is a data member, so the element travels with the serialized
        /// object; the serializer writes non-public members that carry DataMember.
        /// </summary>
        [DataMember]
        internal XElement MetaElement { get; set; }

        public int Max
        {
            get { return this.MetaElement.GetAttributeValueInt("max"); }
        }

        public int MaxLength
        {
            get { return this.MetaElement.GetAttributeValueInt("maxlength"); }
        }

        public int Min
        {
            get { return this.MetaElement.GetAttributeValueInt("min"); }
        }

        public int MinLength
        {
            get { return this.MetaElement.GetAttributeValueInt("minlength"); }
        }

        public string Name
        {
            get { return this.MetaElement.GetAttributeValueString("name"); }
        }

        [DataMember]
        public AttributeMetadataOptionCollection Options { get; internal set; }

        public int ReplicationAccess
        {
            get { return this.MetaElement.GetAttributeValueInt("replicationaccess"); }
        }

        public string Source
        {
            get { return this.MetaElement.GetAttributeValueString("source"); }
        }

        public int SourcePrm
        {
            get { return this.MetaElement.GetAttributeValueInt("sourceprm"); }
        }

        public string SourceXPath
        {
            get { return this.MetaElement.GetAttributeValueString("sourcexpath"); }
        }

        public int SubscriberAccess
        {
            get { return this.MetaElement.GetAttributeValueInt("subscriberaccess"); }
        }

        public int Type
        {
            get { return this.MetaElement.GetAttributeValueInt("type"); }
        }

        public bool Updateable
        {
            get { return this.MetaElement.GetAttributeValueBool("updateable"); }
        }

        public bool WsAccess
        {
            get { return this.MetaElement.GetAttributeValueBool("wsaccess"); }
        }

        public string XPath
        {
            get { return this.MetaElement.GetAttributeValueString("xpath"); }
        }

        #endregion Properties

        #region Methods

        public string DefaultValueToString()
        {
            // Evaluates DefaultValue, so null, including a numeric default with no matching
            // option, becomes an empty string. An option default is turned into text by the option
            // object's ToString, not by its Name.
            return DefaultValue == null ? string.Empty : DefaultValue.ToString();
        }

        #endregion Methods

    }
}
