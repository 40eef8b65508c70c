// Stand-in for the DevExpress.Utils types that 003 WeltaNex uses (own code, written from its callers).
using System;

namespace DevExpress.Utils
{
    /// <summary>A format string and provider that turn a value into display text.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";

        public IFormatProvider Format { get; set; }

        public FormatType FormatType { get; set; } = FormatType.None;

        /// <summary>Formats a value: through the provider and the format string where they are set.</summary>
        public string GetDisplayText(object pValue)
        {
            if (pValue == null || pValue is DBNull)
            {
                return "";
            }

            if (string.IsNullOrEmpty(FormatString))
            {
                return Convert.ToString(pValue);
            }

            string sFormat = FormatString.IndexOf("{0") >= 0 ? FormatString : "{0:" + FormatString + "}";
            try
            {
                return Format != null ? string.Format(Format, sFormat, pValue) : string.Format(sFormat, pValue);
            }
            catch (FormatException)
            {
                return Convert.ToString(pValue);
            }
        }
    }

    /// <summary>Three-state option: on, off, or the control's default.</summary>
    public enum DefaultBoolean
    {
        True = 0,
        False = 1,
        Default = 2
    }

    /// <summary>What kind of format a FormatInfo holds.</summary>
    public enum FormatType
    {
        None = 0,
        Numeric = 1,
        DateTime = 2,
        Custom = 3
    }
}
