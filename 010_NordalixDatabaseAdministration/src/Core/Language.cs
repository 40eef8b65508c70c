/*
 * Represents one database language. It is read from or written to a language element with code,
 * active and default attributes, or copied from another language. The code must not be blank.
 * Equality and hashing both ignore the case of the code, so sets and dictionaries find a language
 * by its code in any case.
 */
namespace Nordalix.Database.Administration.Core
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Nordalix.Database.Administration.Core.Utils;

    /// <summary>
    /// A language of the database, stored as &lt;language code="en_us" active="1" default="1"/&gt;.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Language
    {
        #region Constructors

        internal Language(string code, bool isActive, bool isDefault)
        {
            // Rejecting a blank or missing code means Code starts non-null, which GetHashCode
            // relies on.
            if (string.IsNullOrWhiteSpace(code))
            {
                throw new ArgumentRequiredException("code");
            }

            this.Code = code;
            this.IsActive = isActive;
            this.IsDefault = isDefault;
        }

        internal Language(XElement element)
            : this(element.GetAttributeValueString("code"),
                   element.GetAttributeValueBool("active"),
                   element.GetAttributeValueBool("default"))
        {
        }

        /// <summary>
        /// Copies code and flags.
        /// </summary>
        internal Language(Language language)
            : this(language.Code, language.IsActive, language.IsDefault)
        {
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public string Code { get; internal set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        public XElement Xml
        {
            get
            {
                // The flags are written as 1 or 0; for example, an active language that is not the
                // default gives active="1" default="0".
                return new XElement("language",
                    new XAttribute("code", this.Code),
                    new XAttribute("active", this.IsActive ? 1 : 0),
                    new XAttribute("default", this.IsDefault ? 1 : 0));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Languages are equal when their codes are, ignoring case.
        /// </summary>
        public override bool Equals(object obj)
        {
            var language = obj as Language;

            return language != null && string.Compare(this.Code, language.Code, System.StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public override int GetHashCode()
        {
            // The code is lowercased before hashing, so codes that Equals treats as equal, such as
            // "en_us" and "EN_US", get the same hash.
            return this.Code.ToLowerInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return this.Code;
        }

        #endregion Methods
    }
}
