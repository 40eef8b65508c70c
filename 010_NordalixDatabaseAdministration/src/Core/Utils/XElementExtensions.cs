namespace Nordalix.Database.Administration.Core.Utils
{
    using System.Globalization;
    using System.Xml.Linq;

    /// <summary>
    /// Typed reads of XML attributes; a missing attribute gives the default.
    /// </summary>
    public static class XElementExtensions
    {
        /// <summary>
        /// The attribute's text, or an empty string when the element or the attribute is missing.
        /// </summary>
        public static object GetAttributeValue(this XElement element, string name)
        {
            return element.GetAttributeValueString(name) ?? string.Empty;
        }

        /// <summary>
        /// "1" and "true" (any case) are true; anything else, or a missing attribute, is false.
        /// </summary>
        public static bool GetAttributeValueBool(this XElement element, string name)
        {
            var value = element.GetAttributeValueString(name);

            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }

            value = value.Trim();

            int number;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }

            return string.Compare(value, "true", System.StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static int GetAttributeValueInt(this XElement element, string name)
        {
            return element.GetAttributeValueInt(name, 0);
        }

        /// <summary>
        /// The attribute as a number, or defaultValue when it is missing, empty or not a number.
        /// </summary>
        public static int GetAttributeValueInt(this XElement element, string name, int defaultValue)
        {
            int value;

            if (int.TryParse(element.GetAttributeValueString(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }

            return defaultValue;
        }

        public static string GetAttributeValueString(this XElement element, string name)
        {
            if (element == null)
            {
                return null;
            }

            var attribute = element.Attribute(name);

            return attribute != null ? attribute.Value : null;
        }
    }
}
