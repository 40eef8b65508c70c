namespace Nordalix.Database.Administration.Core
{
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// A read-only snapshot of a localized string, used for the display names of metadata. The
    /// element holds one attribute per language code.
    /// </summary>
    [DataContract(IsReference = true)]
    public class SystemLocaleString
    {
        #region Constructors

        internal SystemLocaleString(int id, XElement element)
        {
            this.Id = id;
            // A copy, so later changes to the source element do not show through.
            this.Element = element != null ? new XElement(element) : new XElement("string");
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        internal XElement Element { get; set; }

        [DataMember]
        public int Id { get; internal set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The text in the given language code, or an empty string when it has none.
        /// </summary>
        public string GetString(string language)
        {
            var attribute = this.Element.Attribute(language);

            return attribute != null ? attribute.Value : string.Empty;
        }

        public override string ToString()
        {
            return this.GetString("en_us");
        }

        #endregion Methods
    }
}
