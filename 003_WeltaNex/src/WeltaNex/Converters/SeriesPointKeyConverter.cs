/*
 * Converts DevExpress SeriesPointKey values to and from strings given by AddinLocalizer.GetString
 * under the "SeriesPointKey" group. Only Argument and Value_1 are exposed, as a fixed two-entry
 * drop-down for a TypeConverter-driven editor.
 */
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class SeriesPointKeyConverter : StringConverter
    {
        /// <summary>
        /// Argument is the only value tested, so every other SeriesPointKey member is displayed
        /// with Value_1's text.
        /// </summary>
        public static string GetString(SeriesPointKey nValue)
        {
            if (nValue == SeriesPointKey.Argument)
            {
                return AddinLocalizer.GetString(SeriesPointKey.Argument.ToString(), "SeriesPointKey");
            }
            else
            {
                return AddinLocalizer.GetString(SeriesPointKey.Value_1.ToString(), "SeriesPointKey");
            }
        }
        /// <summary>
        /// Only Argument's text is matched. Any other string, including unrelated input, returns
        /// Value_1, so members other than Argument collapse to Value_1 on a round trip.
        /// </summary>
        public static SeriesPointKey GetValue(string sText)
        {
            if (AddinLocalizer.GetString(SeriesPointKey.Argument.ToString(), "SeriesPointKey") == sText)
            {
                return SeriesPointKey.Argument;
            }
            else
            {
                return SeriesPointKey.Value_1;
            }
        }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Lists Argument before Value_1 in this fixed order, without sorting, and looks both
        /// strings up again on each call.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(
                new System.Collections.Specialized.StringCollection
                    {
                        AddinLocalizer.GetString(SeriesPointKey.Argument.ToString(), "SeriesPointKey"),
                        AddinLocalizer.GetString(SeriesPointKey.Value_1.ToString(), "SeriesPointKey")
                    });
        }
    }
}
