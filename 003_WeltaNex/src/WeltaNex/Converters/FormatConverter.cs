/*
 * Keeps 22 format kinds, each with a stored value and a shown text read from the "Formats" section
 * through Utils.AddinLocalizer, and converts between these two spellings. GetOptions builds the
 * sorted shown texts for a field type, and GetStandardValues hands them to a property grid editing
 * an EditableField. GetValue and GetString translate a chosen text to its stored value and back,
 * and pass through unchanged any strings they don't know. IsValid classes a format with
 * GetFormatType and checks that class against a field type, with the pivot overload first treating
 * dates as int unless the summary is Min or Max.
 */
using System;
using System.Collections.Specialized;
using WeltaNex.EditableControls;
using System.Collections.Generic;

namespace WeltaNex.Converters
{
    class FormatConverter : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// Classes a format by the kind of data it fits. The numeric value gives Integer; the
        /// decimal, percent and currency values give Double; and the 18 date and time values give
        /// DateTime. sValue must not be null, since its Length is read first.
        /// </summary>
        public static FormatTypeEnum GetFormatType(string sValue)
        {
            if (sValue.Length > 0)
            {
                // GetValue turns a shown text into its stored value and leaves a known stored
                // value as it is, so both spellings reach the comparisons below. An unknown string,
                // such as a custom format, stays as it is, and no comparison matches it.
                sValue = GetValue(sValue);
                if (String.Compare(Utils.AddinLocalizer.GetString("NumericValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.Integer;
                else if (String.Compare(Utils.AddinLocalizer.GetString("DecimalValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.Double;
                else if (String.Compare(Utils.AddinLocalizer.GetString("PercentValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.Double;
                else if (String.Compare(Utils.AddinLocalizer.GetString("CurrencyValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.Double;
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("TimeValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateTimeValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayShortValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayFullValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("DayValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthShortValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthFullValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("QuarterValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearWeekValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthShortValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthFullValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearQuarterValue", "Formats"), sValue, true) == 0)
                    return FormatTypeEnum.DateTime;
            }

            // Reached for empty input and for any string that matches none of the 22 stored values
            // after GetValue, such as a custom format like "#,0".
            return FormatTypeEnum.None;
        }
        
        /// <summary>
        /// Gives every shown text, numeric and date alike, because a null type passes both checks
        /// in GetOptions(Type).
        /// </summary>
        public static string[] GetOptions()
        {
            return GetOptions(null);
        }

        /// <summary>
        /// Builds the sorted shown texts that suit a field type. int and double get the 4 numeric
        /// texts, DateTime gets the 18 date and time texts, and null gets all 22. Any other type,
        /// string included, gets an empty array.
        /// </summary>
        public static string[] GetOptions(Type pType)
        {
            // Used only for its keys, which it keeps sorted by the default string comparer; the 0
            // values are never read. Add throws ArgumentException on a duplicate key, so every
            // shown text added here must differ from the others.
            SortedList<string, int> aSortedList = new SortedList<string, int>();
            string[] aOptions = null;

            // Both checks compare Type objects for identity, so a nullable int, a float or a
            // decimal field matches neither block.
            if (null == pType || typeof(double) == pType || typeof(int) == pType)
            {
                aSortedList.Add(Utils.AddinLocalizer.GetString("NumericText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("DecimalText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("PercentText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("CurrencyText", "Formats"), 0);
            }

            // Not an else, so with a null type both blocks run and the list holds all 22 texts.
            if (null == pType || typeof(DateTime) == pType)
            {
                aSortedList.Add(Utils.AddinLocalizer.GetString("DateText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("TimeText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("DateTimeText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("WeekdayText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("WeekdayShortText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("WeekdayFullText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("DayText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("WeekText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("MonthText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("MonthShortText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("MonthFullText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("QuarterText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearWeekText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearMonthText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearMonthShortText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearMonthFullText", "Formats"), 0);
                aSortedList.Add(Utils.AddinLocalizer.GetString("YearQuarterText", "Formats"), 0);
            }

            // Copies the keys in their sorted order, so the drop-down lists the texts in comparer
            // order rather than in the order they were added.
            aOptions = new string[aSortedList.Count];

            for (int nCounter = 0; nCounter < aSortedList.Count; nCounter++)
            {
                aOptions[nCounter] = aSortedList.Keys[nCounter];
            }

            return aOptions;
        }

        /// <summary>
        /// Turns a stored format value into its shown text. A string that is already a known shown
        /// text, or a custom format such as "#,0", comes back unchanged. Empty yields empty.
        /// </summary>
        public static string GetString(string sValue)
        {
            // Passes false, so an unmatched string is checked through GetValue before it is
            // returned.
            return GetString(sValue, false);
        }

        /// <summary>
        /// Maps one of the 22 stored values to its shown text. Matching ignores case, and a matched
        /// result is the shown text's own spelling. With bReturn set, an unmatched string is
        /// returned as it is. With bReturn clear, the unmatched string goes to GetValue with its
        /// flag set; there the || stops at the true flag, so GetValue never calls back here and the
        /// mutual calls go at most one level deep.
        /// </summary>
        private static string GetString(string sValue, bool bReturn)
        {
            if (sValue.Length > 0)
            {
                // Checked in a fixed order, and the first match returns; each branch pairs a Value
                // key with the Text key of the same stem.
                if (String.Compare(Utils.AddinLocalizer.GetString("NumericValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("NumericText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DecimalValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("DecimalText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("PercentValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("PercentText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("CurrencyValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("CurrencyText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("DateText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("TimeValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("TimeText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateTimeValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("DateTimeText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayShortValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayShortText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayFullValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayFullText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DayValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("DayText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthShortValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthShortText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthFullValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthFullText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("QuarterValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("QuarterText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearWeekValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearWeekText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthShortValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthShortText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthFullValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthFullText", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearQuarterValue", "Formats"), sValue, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearQuarterText", "Formats");
                else if (bReturn || GetValue(sValue, true).Length > 0)
                    return sValue;
            } 

            // Reached for empty input. Example: GetString("#,0"), if it matches no stored value,
            // calls GetValue("#,0", true). That call matches no shown text and returns "#,0"
            // because its flag is set. The result has length 3, so "#,0" comes back and this line
            // is not reached.
            return "";
        }

        /// <summary>
        /// Turns a shown format text into its stored value. A string that is already a known stored
        /// value, or a custom format such as "#,0", comes back unchanged. Empty yields empty.
        /// </summary>
        public static string GetValue(string sString)
        {
            // Passes false, so an unmatched string is checked through GetString before it is
            // returned.
            return GetValue(sString, false);
        }

        /// <summary>
        /// Mirrors GetString(string, bool) with texts and values swapped: a shown text, matched
        /// ignoring case, gives its stored value. An unmatched string is returned as it is when
        /// bReturn is set. Otherwise it is returned only after GetString(sString, true) gives a
        /// non-empty result, and that call's own set flag keeps it from calling back here.
        /// </summary>
        private static string GetValue(string sString, bool bReturn)
        {
            if (sString.Length > 0)
            {
                // Checked in a fixed order, and the first match returns; each branch pairs a Text
                // key with the Value key of the same stem.
                if (String.Compare(Utils.AddinLocalizer.GetString("NumericText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("NumericValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DecimalText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("DecimalValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("PercentText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("PercentValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("CurrencyText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("CurrencyValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("DateValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("TimeText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("TimeValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DateTimeText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("DateTimeValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayShortText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayShortValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekdayFullText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekdayFullValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("DayText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("DayValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("WeekText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("WeekValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthShortText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthShortValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("MonthFullText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("MonthFullValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("QuarterText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("QuarterValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearWeekText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearWeekValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthShortText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthShortValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearMonthFullText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearMonthFullValue", "Formats");
                else if (String.Compare(Utils.AddinLocalizer.GetString("YearQuarterText", "Formats"), sString, true) == 0)
                    return Utils.AddinLocalizer.GetString("YearQuarterValue", "Formats");
                else if (bReturn || GetString(sString, true).Length > 0)
                    return sString;
            } 

            // Reached for empty input, which therefore maps to empty in both directions.
            return "";
        }

        /// <summary>
        /// True makes the property grid show GetStandardValues as a drop-down for this property.
        /// </summary>
        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Not exclusive, so the grid also accepts typed text that is not in the list. GetValue
        /// then keeps such text as a custom format.
        /// </summary>
        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// Picks the list from the edited object. For an EditableField, it resolves DataType with
        /// Type.GetType and shows that type's formats, so a name that resolves to null shows all
        /// 22, and a resolved type other than int, double or DateTime shows none. Any other
        /// instance, or a null context, also shows all 22. Unlike CellFormatConverter, this
        /// converter does not consult the summary type.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            StringCollection aStrings = new StringCollection();
            EditableField aEditableField = null;

            if(null != context)
                aEditableField = context.Instance as EditableField;
            
            if(null != aEditableField)
                aStrings.AddRange(GetOptions(Type.GetType(aEditableField.DataType)));
            else
                aStrings.AddRange(GetOptions());

            return new System.ComponentModel.TypeConverter.StandardValuesCollection((System.Collections.ICollection)aStrings);
        }

        /// <summary>
        /// Checks a format against a pivot data field. Only Min and Max keep a date field's type;
        /// every other summary of dates is checked as int, so a date field summed or counted
        /// accepts only the numeric format. Other fields keep their own type.
        /// </summary>
        public static bool IsValid(Type pType, string sFormat, DevExpress.Data.PivotGrid.PivotSummaryType nSummaryType)
        {
            // A null or string type returns false even for an empty format, because this check
            // comes before the empty-format test. For any other type an empty format is valid; a
            // null sFormat is not expected, since its Length is read.
            if (null == pType || typeof(string) == pType)
                return false;

            if (sFormat.Length == 0)
                return true;

            switch (nSummaryType)
            {
                case DevExpress.Data.PivotGrid.PivotSummaryType.Min:
                case DevExpress.Data.PivotGrid.PivotSummaryType.Max:
                    return IsValid(pType, sFormat);
                default:
                    // Example: a DateTime field under Sum with the stored date value becomes
                    // IsValid(int, ...). GetFormatType gives DateTime, and int is not DateTime, so
                    // the result is false. The same field under Sum with the numeric value gives
                    // Integer, which int accepts.
                    return IsValid(typeof(DateTime) == pType ? typeof(int) : pType, sFormat);
            }
        }

        /// <summary>
        /// Checks a format against a plain field type through GetFormatType. Integer fits int and
        /// double, Double fits only double, and DateTime fits only DateTime. The type and empty
        /// checks repeat those of the overload above because this public method can be called on
        /// its own.
        /// </summary>
        public static bool IsValid(Type pType, string sFormat)
        {
            if (null == pType || typeof(string) == pType)
                return false;

            if (sFormat.Length == 0)
                return true;

            // GetFormatType accepts a shown text or a stored value, so either spelling can be
            // checked.
            FormatTypeEnum nFormatTypeEnum = GetFormatType(sFormat);
            if (FormatTypeEnum.Double == nFormatTypeEnum)
            {
                if (typeof(double) == pType)
                    return true;
            }
            else if (FormatTypeEnum.Integer == nFormatTypeEnum)
            {
                // A whole-number format also fits double, but decimal, percent and currency
                // formats do not fit int.
                if (typeof(int) == pType || typeof(double) == pType)
                    return true;
            }
            else if (FormatTypeEnum.DateTime == nFormatTypeEnum)
            {
                if (typeof(DateTime) == pType)
                    return true;
            }

            // Reached for a known format that does not fit the type. It is also reached for any
            // string GetFormatType classes as None, which fails every type, custom strings such as
            // "#,0" included.
            return false;
        }
    }
}
