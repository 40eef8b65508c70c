/*
 * Formats pivot values for one column type, acting as its own format provider so that formatting
 * calls route to Format. DateTime values go to a DateFormatter created on first use; other values
 * use a composite format string. Any exception is logged and the text built so far is returned, so
 * a null value yields an empty string.
 */
using System;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.Data
{
    class CustomFormatter : IFormatProvider, ICustomFormatter
    {
        private Type m_pType = null;
        private DateFormatter m_pDateFormatter = null;

        public CustomFormatter(Type pType)
        {
            m_pType = pType;
        }

        public string Format(string sFormatString, object pValue, IFormatProvider pProvider)
        {
            string result = "";

            try
            {
                result = pValue.ToString();

                // A DateTime column holding a non-DateTime value is shown as plain text.
                if (typeof(DateTime) == m_pType && pValue.GetType() != typeof(DateTime))
                {
                    return result;
                }

                if (typeof(DateTime) == pValue.GetType())
                {
                    if (m_pDateFormatter == null)
                    {
                        m_pDateFormatter = new DateFormatter();
                    }

                    return m_pDateFormatter.Format(sFormatString, pValue, pProvider);
                }

                // No provider is passed, so the current culture applies and this formatter is not
                // re-entered.
                result = String.Format("{0:" + sFormatString + "}", pValue);

                // A format with no placeholders echoes itself, e.g. int 5 with "abc" gives "abc",
                // so the plain value "5" is used instead.
                if (result == sFormatString)
                {
                    result = pValue.ToString();
                }
            }
            catch (Exception e)
            {
                Jalvedor.DebugPrint(e);
            }

            return result;
        }

        public object GetFormat(Type pType)
        {
            return this;
        }
    }
}
