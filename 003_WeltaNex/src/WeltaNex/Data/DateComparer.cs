/*
 * Orders DateTime values in a grid by only the date parts that the field's display format shows.
 * Assigning Field checks the data type, scans ValueFormat for recognized tokens and stores them as
 * flags. When weekdays are flagged, it also builds a weekday table from the current culture.
 * Compare reads both rows' raw values from the DataTable and compares part by part from year down
 * to weekday, stopping at the first difference. When no flag remains or a value is not a DateTime,
 * Handled stays false and the grid's own comparison applies. Field must be set before Compare is
 * called.
 */
#region Using directives

using WeltaNex.Reports;
using WeltaNex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;

#endregion

namespace WeltaNex.Data
{
    /// <summary>
    /// DataTable comparer for dates.
    /// </summary>
    internal class DateComparer : ICustomComparer
    {
        #region Enums

        /// <summary>
        /// The different formats recognized by Date Comparer.
        /// </summary>
        private enum DateFormatEnum
        {
            /// <summary>
            /// Bit flags OR-ed together in m_nFormat; each marks one date part that Compare takes
            /// into account.
            /// </summary>
            None = 0x00,
            Weekday = 0x01,		// 0-6, 0=MSFT
            Day = 0x02,			// 1-31
            Week = 0x04,		// 1-53
            Month = 0x08,		// 1-12
            Quarter = 0x10,
            Year = 0x20,
        }

        #endregion

        #region Members

        /// <summary>
        /// Field whose format drives the flags and whose raw value column Compare reads; it is set
        /// only through the Field property.
        /// </summary>
        private ReportField m_pField;
        /// <summary>
        /// Recognized date parts, OR-ed together; while it is None, Compare leaves every pair
        /// unhandled.
        /// </summary>
        private DateFormatEnum m_nFormat;
        /// <summary>
        /// Maps each weekday to its position within the culture's week, with 0 for the first day;
        /// built only when the Weekday flag is set, and read only by CompareWeekday.
        /// </summary>
        private Dictionary<DayOfWeek, int> m_pWeekdayAsInt;

        #endregion

        #region Properties

        /// <summary>
        /// Sets field.
        /// </summary>
	    public ReportField Field { set
	        {
                // The data type name is compared case-insensitively; on a mismatch the exception
                // is thrown before m_pField or the flags change.
                if (0 != string.Compare(value.DataType, "System.DateTime", true))
                {
                    throw new AddinException("Invalid data type. Must be System.DateTime.");
                }

                m_pField = value;

                string sFormat = m_pField.ValueFormat;
                StringCollection pStrings = new StringCollection();
                string sSubString = "";
                string sFormatString = "";

                // Splits the format into tokens at escape sequences: a backslash and the character
                // after it are dropped and end the current token. For example "yyyy\-MM" gives the
                // tokens "yyyy" and "MM". Text with no backslash stays one token, so "dd MM"
                // matches no case below.
                int i = 0;
                while (i < sFormat.Length)
                {
                    if (sFormat.Substring(i, 1) == "\\")
                    {
                        if (sFormatString.Length > 0)
                        {
                            pStrings.Add(sFormatString);
                            sFormatString = "";
                        }
                        // Skips the backslash and the escaped character; a trailing backslash
                        // pushes i past the end and ends the loop.
                        i += 2;
                    }
                    else
                    {
                        sFormatString += sFormat.Substring(i++, 1);
                    }
                }
                // Flushes the last token, which has no backslash after it.
                if (sFormatString.Length > 0)
                {
                    pStrings.Add(sFormatString);
                }

                if (pStrings.Count > 0)
                {
                    foreach (string s in pStrings)
                    {
                        // A token must match a case exactly, and an unknown token adds no flag.
                        // Several tokens can set the same flag, and it simply stays set.
                        switch (s)
                        {
                            case "dd":
                                // IE dd should be same as MSFT 1-31
                                if ((m_nFormat & DateFormatEnum.Day) != DateFormatEnum.Day)
                                {
                                    m_nFormat |= DateFormatEnum.Day;
                                }
                                break;

                            case "ddd":
                            case "dddd":
                            case "D":
                                // IE ddd, dddd and D should be same as MSFT 0-6
                                if ((m_nFormat & DateFormatEnum.Weekday) != DateFormatEnum.Weekday)
                                {
                                    m_nFormat |= DateFormatEnum.Weekday;
                                }
                                break;

                            case "ww":
                            case "w":
                                if ((m_nFormat & DateFormatEnum.Week) != DateFormatEnum.Week)
                                {
                                    m_nFormat |= DateFormatEnum.Week;
                                }
                                break;

                            case "MM":
                            case "MMM":
                            case "MMMM":
                                if ((m_nFormat & DateFormatEnum.Month) != DateFormatEnum.Month)
                                {
                                    m_nFormat |= DateFormatEnum.Month;
                                }
                                break;

                            case "q":
                                if ((m_nFormat & DateFormatEnum.Quarter) != DateFormatEnum.Quarter)
                                {
                                    m_nFormat |= DateFormatEnum.Quarter;
                                }
                                break;

                            case "yyyy":
                                if ((m_nFormat & DateFormatEnum.Year) != DateFormatEnum.Year)
                                {
                                    m_nFormat |= DateFormatEnum.Year;
                                }
                                break;
                        }
                    }
                }

                // A special case is year, because qq=yyyyqq.
                // So if this format is year or quarter --> remove it from Date Comparer!
                // The grid component will handle it naturally with success.
                if ((DateFormatEnum.Year == m_nFormat)
                    || (DateFormatEnum.Quarter == m_nFormat))
                {
                    // Only a lone year flag or a lone quarter flag is dropped; combinations such
                    // as year plus month keep all their flags. Format "yyyy" alone leaves None, so
                    // Compare never handles the pair.
                    m_nFormat = DateFormatEnum.None;
                }

                // Handle Weekday.
                // We want it to be "first day of week-neutral", i.e. we want the weekday to
                // be represented with 0=Monday instead of 0=Sunday (MSFT). This resolves confusion
                // and allows custom date formats such as "\WW ww".
                // This is achieved by translating the DayOfWeek enum according to culture settings.
                if ((DateFormatEnum.Weekday == (m_nFormat & DateFormatEnum.Weekday)))
                {
                    // Each day's value is its distance forward from the culture's first day of
                    // week, which equals ((int)day - (int)first + 7) % 7. With Sunday first,
                    // Monday maps to 1 and Sunday to 0; with Monday first, Sunday maps to 6. The
                    // table reflects CultureInfo.CurrentCulture at the moment Field is set.
                    m_pWeekdayAsInt = new Dictionary<DayOfWeek, int>();

                    switch (CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 6);
                            break;

                        case DayOfWeek.Tuesday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 5);
                            break;

                        case DayOfWeek.Wednesday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 4);
                            break;

                        case DayOfWeek.Thursday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 3);
                            break;

                        case DayOfWeek.Friday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 2);
                            break;

                        case DayOfWeek.Saturday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 0);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 1);
                            break;

                        case DayOfWeek.Sunday:
                            m_pWeekdayAsInt.Add(DayOfWeek.Monday, 1);
                            m_pWeekdayAsInt.Add(DayOfWeek.Tuesday, 2);
                            m_pWeekdayAsInt.Add(DayOfWeek.Wednesday, 3);
                            m_pWeekdayAsInt.Add(DayOfWeek.Thursday, 4);
                            m_pWeekdayAsInt.Add(DayOfWeek.Friday, 5);
                            m_pWeekdayAsInt.Add(DayOfWeek.Saturday, 6);
                            m_pWeekdayAsInt.Add(DayOfWeek.Sunday, 0);
                            break;
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method for handling CustomCompare event.
        /// </summary>
        /// <param name="e">Event data.</param>
        /// <param name="pData">Underlying data.</param>
        public void Compare(CustomCompareArgs e, DataTable pData)
        {
            object o1 = null;
            object o2 = null;

            // Starts unhandled so that any pair skipped below keeps the grid's default comparison.
            e.Handled = false;

            // Rows are looked up by list source index in the raw value column named by the field,
            // not in the displayed column.
            o1 = pData.Rows[e.ListSourceRowIndex1][m_pField.RawValueFieldName];
            o2 = pData.Rows[e.ListSourceRowIndex2][m_pField.RawValueFieldName];

            // Both values must be boxed DateTime values; DBNull, null or any other type skips the
            // custom ordering.
            if ((DateFormatEnum.None != m_nFormat)
                && (o1 != null)
                && (o2 != null)
                && (typeof(DateTime) == o1.GetType())
                && (typeof(DateTime) == o2.GetType()))
            {
                DateTime? dt1 = Convert.ToDateTime(o1, CultureInfo.InvariantCulture);
                DateTime? dt2 = Convert.ToDateTime(o2, CultureInfo.InvariantCulture);
                
                // Result starts at 0 so that each later step runs only while all earlier parts are
                // equal.
                e.Result = 0;

                // Parts are compared from largest to smallest, each only if its flag is set and
                // all earlier parts tied. With Year and Month flagged, 2020-03 against 2019-11
                // gives 1 from the year; with Month alone the same pair gives -1 because 3 < 11.
                if ((DateFormatEnum.Year == (m_nFormat & DateFormatEnum.Year)))
                {
                    CompareYear(e, (DateTime)dt1, (DateTime)dt2);
                }

                if ((0 == e.Result)
                    && (DateFormatEnum.Quarter == (m_nFormat & DateFormatEnum.Quarter)))
                {
                    CompareQuarter(e, (DateTime)dt1, (DateTime)dt2);
                }

                if ((0 == e.Result)
                    && (DateFormatEnum.Month == (m_nFormat & DateFormatEnum.Month)))
                {
                    CompareMonth(e, (DateTime)dt1, (DateTime)dt2);
                }

                if ((0 == e.Result)
                    && (DateFormatEnum.Week == (m_nFormat & DateFormatEnum.Week)))
                {
                    CompareWeek(e, (DateTime)dt1, (DateTime)dt2);
                }

                if ((0 == e.Result)
                    && (DateFormatEnum.Day == (m_nFormat & DateFormatEnum.Day)))
                {
                    CompareDay(e, (DateTime)dt1, (DateTime)dt2);
                }

                // Any step that runs sets Handled, so a pair equal in every flagged part is
                // reported as handled with Result 0.
                if ((0 == e.Result)
                    && (DateFormatEnum.Weekday == (m_nFormat & DateFormatEnum.Weekday)))
                {
                    CompareWeekday(e, (DateTime)dt1, (DateTime)dt2);
                }
            }
        }

        /// <summary>
        /// Compare day.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareDay(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Compares the day of month only, 1 to 31, ignoring month and year.
            if (dt1.Day < dt2.Day)
            {
                e.Result = -1;
            }
            else if (dt1.Day > dt2.Day)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Compare month.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareMonth(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Compares the month number only, so January of any year sorts before February of any
            // year unless Year is also flagged.
            if (dt1.Month < dt2.Month)
            {
                e.Result = -1;
            }
            else if (dt1.Month > dt2.Month)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Compare quarter.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareQuarter(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Quarters are compared within a year only; months 2 and 11 give quarters 1 and 4 and
            // a result of -1.
            int nQ1 = QuarterAsInt(dt1.Month);
            int nQ2 = QuarterAsInt(dt2.Month);

            if (nQ1 < nQ2)
            {
                e.Result = -1;
            }
            else if (nQ1 > nQ2)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Compare week.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareWeek(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Week numbers use the current culture's calendar, week rule and first day of week, so
            // the order can change with culture. Numbering restarts each year, so week 5 of 2019
            // sorts after week 3 of 2020 unless Year is also flagged.
            CultureInfo ci = CultureInfo.CurrentCulture;
            Calendar cal = CultureInfo.CurrentCulture.Calendar;
            int nW1 = cal.GetWeekOfYear(dt1, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek);
            int nW2 = cal.GetWeekOfYear(dt2, ci.DateTimeFormat.CalendarWeekRule, ci.DateTimeFormat.FirstDayOfWeek);

            if (nW1 < nW2)
            {
                e.Result = -1;
            }
            else if (nW1 > nW2)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Compare weekday.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareWeekday(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Positions come from the table built in the Field setter; with Monday first, a Sunday
            // (6) sorts after a Monday (0).
            int nW1 = m_pWeekdayAsInt[dt1.DayOfWeek];
            int nW2 = m_pWeekdayAsInt[dt2.DayOfWeek];

            if (nW1 < nW2)
            {
                e.Result = -1;
            }
            else if (nW1 > nW2)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Compare year.
        /// </summary>
        /// <param name="e">CustomCompareArgs.</param>
        /// <param name="dt1">First date.</param>
        /// <param name="dt2">Second date.</param>
        protected void CompareYear(CustomCompareArgs e, DateTime dt1, DateTime dt2)
        {
            // Year is the first part compared in Compare, so a difference here decides the pair
            // and skips every smaller part.
            if (dt1.Year < dt2.Year)
            {
                e.Result = -1;
            }
            else if (dt1.Year > dt2.Year)
            {
                e.Result = 1;
            }
            else
            {
                e.Result = 0;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Return quarter from month.
        /// </summary>
        /// <param name="nMonth">The month as int.</param>
        /// <returns>Quarter as int.</returns>
        protected int QuarterAsInt(int nMonth)
        {
            // Maps months 1-3 to 1, 4-6 to 2, 7-9 to 3 and 10-12 to 4; month 9 fails the first
            // test and returns 3.
            if (nMonth > 9)
            {
                return 4;
            }

            if (nMonth > 6)
            {
                return 3;
            }

            if (nMonth > 3)
            {
                return 2;
            }

            return 1;
        }

        #endregion
    }
}
