/*
 * Represents one selectable option of an attribute. It is backed by an XML element whose name and
 * value are read on each access, and it carries a localized display name. Equality and hashing
 * depend on Value, so options work as keys and can be matched against numbers or text.
 */
namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Nordalix.Database.Administration.Core.Utils;

    [DataContract(IsReference = true)]
    public class AttributeMetadataOption
    {
        #region Constructors

        internal AttributeMetadataOption(XElement element, SystemLocaleString localeString)
        {
            if (element == null)
                throw new ArgumentException("element must be specified.");

            this.OptionElement = element;
            this.DisplayName = localeString;
        }

        #endregion Constructors

        #region Properties

        public string DefaultDisplayName
        {
            get { return this.DisplayName.GetString("en_us"); }
        }

        [DataMember]
        public SystemLocaleString DisplayName { get; internal set; }

        public string Name
        {
            get { return this.OptionElement.GetAttributeValueString("name"); }
        }

        [DataMember]
        internal XElement OptionElement { get; set; }

        public int Value
        {
            get { return this.OptionElement.GetAttributeValueInt("value"); }
        }

        #endregion Properties

        #region Overriden Methods

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj is AttributeMetadataOption)
            {
                return this.Value == (obj as AttributeMetadataOption).Value;
            }
            else if (obj.GetType() == typeof(int))
            {
                return this.Value == (int) obj;
            }
            else
            {
                // Any other object is tried as a number through its text, so a long 3 or the
                // string '3' matches Value 3. Otherwise its text is matched to Name ignoring case,
                // so 'Open' matches an option named open.
                var input = 0;

                if (int.TryParse(obj.ToString(), out input) == true)
                    return this.Value == input;

                return string.Compare(this.Name, obj.ToString(), StringComparison.CurrentCultureIgnoreCase) == 0;
            }
        }

        public override int GetHashCode()
        {
            // Hashes on Value alone, matching the option-to-option branch of Equals, so equal
            // options fall in the same bucket.
            return this.Value.GetHashCode();
        }

        #endregion Overriden Methods

    }
}
