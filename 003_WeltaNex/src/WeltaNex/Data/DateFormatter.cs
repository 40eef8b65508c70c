#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using WeltaNex.Utils;

#endregion

namespace WeltaNex.Data
{
    /// <summary>
    /// Date formatter for pivot grid.
    /// </summary>
    internal class DateFormatter : IFormatProvider, ICustomFormatter
    {
        #region Members

        /// <summary>
        /// Parsed token lists are cached per format string and never removed, so the cache holds
        /// one entry for each distinct format seen.
        /// </summary>
        private Dictionary<string, List<FormatString>>	m_pFormatStrings = new Dictionary<string, List<FormatString>>();

        #endregion

        #region Methods

        /// <summary>
        /// First char to upper case.
        /// </summary>
        /// <param name="sText">Text</param>
        /// <returns>Formatted text.</returns>
        private string FirstCharToUpper(string sText)
        {
            if (0 == sText.Length)
            {
                return sText;
            }

            return string.Format("{0}{1}", sText.Substring(0, 1).ToUpper(), sText.Substring(1));
        }

        /// <summary>
        /// Format string.
        /// </summary>
        /// <param name="sFormatString">Format string object.</param>
        /// <param name="pValue">Value.</param>
        /// <param name="pProvider">Provider.</param>
        /// <returns>Formatted string.</returns>
        public string Format(string sFormatString, object pValue, IFormatProvider pProvider)
        {
            List<FormatString> pStrings = null;
            DateTime? dt = null;
            string sFormat = "";		// Format, e.g. dd
            string sString = "";		// String, e.g. "the month of "
            string sOut = "";			// Result.
            int i = 0;

            // Only DateTime values are accepted, and anything else throws AddinException.
            if (Type.GetTypeCode(pValue.GetType()) != TypeCode.DateTime)
            {
                throw new AddinException("Invalid data type. Must be a DateTime object.");
            }
            dt = Convert.ToDateTime(pValue, CultureInfo.InvariantCulture);

            // Instead of parsing the formatting string for each row, remember it.
            // Because we will get the same format over and over (only format once, fer cryin' out loud!).
			
            if (false == m_pFormatStrings.ContainsKey(sFormatString))
            {
                // Mini-lex that will parse format for the first time, and build a list with result.
                pStrings = new List<FormatString>();

                // Escaped characters are collected as literal text, and unescaped runs as date
                // patterns. Each switch flushes the other kind. For example, "yyyy\-MM" gives the
                // pattern "yyyy", the literal "-" and the pattern "MM".
                while (i < sFormatString.Length)
                {
                    if (sFormatString.Substring(i, 1) == "\\")
                    {
                        if (sFormat.Length > 0)
                        {
                            pStrings.Add(new FormatString(sFormat, true));
                            sFormat = "";
                        }
                        sString += sFormatString.Substring(i + 1, 1);
                        i += 2;
                    }
                    else
                    {
                        if (sString.Length > 0)
                        {
                            pStrings.Add(new FormatString(sString, false));
                            sString = "";
                        }
                        sFormat += sFormatString.Substring(i++, 1);
                    }
                }
                // Because each switch flushes the other kind, at most one of the two buffers is
                // non-empty here.
                if (sFormat.Length > 0)
                {
                    pStrings.Add(new FormatString(sFormat, true));
                }
                else if (sString.Length > 0)
                {
                    pStrings.Add(new FormatString(sString, false));
                }

                m_pFormatStrings.Add(sFormatString, pStrings);
            }
            else
            {				
                // Fetch parsed result from memory.
                pStrings = m_pFormatStrings[sFormatString];
            }

            // Format DateTime as formatted elements. Keep String as they are.
            for (i = 0; i < pStrings.Count; i++)
            {
                if (true == pStrings[i].IsFormat)
                {
                    // Only pattern tokens go through the date formatting, while literal tokens are
                    // appended unchanged.
                    sOut += Format(pStrings[i].String, (DateTime)dt);
                }
                else
                {
                    sOut += pStrings[i].String;
                }
            }

            return sOut;
        }

        /// <summary>
        /// Format string.
        /// </summary>
        /// <param name="sFormatString">Format string object.</param>
        /// <param name="dt">DateTime.</param>
        /// <returns>Formatted string.</returns>
        protected string Format(string sFormatString, DateTime dt)
        {
            // The tokens q, qq, w, ww and D are handled here because .NET date formatting has no
            // quarter, week or numeric weekday.
            switch (sFormatString)
            {
                case "q":
                    return GetQuarter(dt, false);

                case "qq":
                    return GetQuarter(dt, true);

                case "w":
                    return GetWeek(dt, false);

                case "ww":
                    return GetWeek(dt, true);

                // "D" is the raw DayOfWeek number with 0=Sunday, regardless of culture.
                case "D":
                    return Weekday(dt);

                case "ddd":
                    // Culture day and month names can be lowercase, so the first letter is
                    // capitalised.
                    return FirstCharToUpper(string.Format("{0:ddd}", dt));

                case "dddd":
                    return FirstCharToUpper(string.Format("{0:dddd}", dt));

                case "MMM":
                    return FirstCharToUpper(string.Format("{0:MMM}", dt));

                case "MMMM":
                    return FirstCharToUpper(string.Format("{0:MMMM}", dt));

                default:
                    // Other tokens go to .NET date formatting under the current culture.
                    return string.Format("{0:" + (1 == sFormatString.Length ? "%" : "") + sFormatString + "}", dt);
            }
        }

        #endregion
    
        #region IFormatProvider Members
	
        /// <summary>
        /// GetFormat.
        /// </summary>
        /// <param name="pType">Type.</param>
        /// <returns>GetFormatter object.</returns>
        public object GetFormat(Type pType)
        {
            // This returns itself for any requested type, so string formatting routes through this
            // ICustomFormatter.
            return this;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Return week as int.
        /// </summary>
        /// <param name="dt">DateTime object.</param>
        /// <param name="bLeadingZero">Returns week as leading zero if applicable.</param>
        /// <returns>Week.</returns>
        protected string GetWeek(DateTime dt, bool bLeadingZero)
        {
            CultureInfo ci = CultureInfo.CurrentCulture;
            Calendar cal = CultureInfo.CurrentCulture.Calendar;
            int nWeek = cal.GetWeekOfYear(dt, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek);

            if ((true == bLeadingZero)
                && (nWeek < 10))
            {
                return string.Format("0{0}", nWeek);
            }
            else
            {
                return nWeek.ToString();
            }
        }

        /// <summary>
        /// Return quarter as int.
        /// </summary>
        /// <param name="dt">DateTime object.</param>
        /// <param name="bLeadingZero">Returns quarter as leading zero if applicable.</param>
        /// <returns>Quarter.</returns>
        protected string GetQuarter(DateTime dt, bool bLeadingZero)
        {
            int nQuarter = 1;

            // Calculate quarter.
            if (dt.Month > 9)
            {
                nQuarter = 4;
            }
            else if (dt.Month > 6)
            {
                nQuarter = 3;
            }
            else if (dt.Month > 3)
            {
                nQuarter = 2;
            }

            if (true == bLeadingZero)
            {
                return string.Format("0{0}", nQuarter);
            }
            else
            {
                return nQuarter.ToString();
            }
        }

        protected string Weekday(DateTime dt)
        {
            return ((int)dt.DayOfWeek).ToString();
        }

        #endregion

    }
}
