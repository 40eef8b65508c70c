/*
 * Maps DevExpress NumericFormat values to display strings fetched from AddinLocalizer.GetString
 * under the "NumericFormat" group, and maps those strings back again. The same strings feed an
 * exclusive drop-down list for a TypeConverter-driven editor. GetOptions supplies the list,
 * GetStandardValues passes it on, GetString renders a stored value and GetValue parses the user's
 * pick. Nothing is cached between calls.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class NumericFormatConverter : StringConverter
    {
        /// <summary>
        /// Collects the six format names through a SortedList so the options come out ordered by
        /// their display text under the default comparer. For example, Currency does not
        /// necessarily stay first once translated. Identical texts for two members would make
        /// SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.Currency.ToString(), "NumericFormat"), 0);
            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.FixedPoint.ToString(), "NumericFormat"), 0);
            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.General.ToString(), "NumericFormat"), 0);
            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.Number.ToString(), "NumericFormat"), 0);
            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.Percent.ToString(), "NumericFormat"), 0);
            vocabulary.Add(AddinLocalizer.GetString(NumericFormat.Scientific.ToString(), "NumericFormat"), 0);

            // Sizing the array from the list's Count keeps it in step if an Add line is added or
            // removed above.
            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Number is handled by default rather than by its own case, so any value not listed,
        /// including one cast from an out-of-range integer, is shown with Number's text.
        /// </summary>
        public static string GetString(NumericFormat nValue)
        {
            switch (nValue)
            {
                case NumericFormat.Currency:
                    return AddinLocalizer.GetString(NumericFormat.Currency.ToString(), "NumericFormat");
                case NumericFormat.FixedPoint:
                    return AddinLocalizer.GetString(NumericFormat.FixedPoint.ToString(), "NumericFormat");
                case NumericFormat.General:
                    return AddinLocalizer.GetString(NumericFormat.General.ToString(), "NumericFormat");
                case NumericFormat.Percent:
                    return AddinLocalizer.GetString(NumericFormat.Percent.ToString(), "NumericFormat");
                case NumericFormat.Scientific:
                    return AddinLocalizer.GetString(NumericFormat.Scientific.ToString(), "NumericFormat");
                // This branch is the only path that returns Number's string.
                default:
                    return AddinLocalizer.GetString(NumericFormat.Number.ToString(), "NumericFormat");
            }
        }

        /// <summary>
        /// Tests sText against five of the strings in turn. Number is not compared, so its own text
        /// falls through to the final return along with any unknown text, and both yield Number.
        /// </summary>
        public static NumericFormat GetValue(string sText)
        {
            if (AddinLocalizer.GetString(NumericFormat.Currency.ToString(), "NumericFormat") == sText)
                return NumericFormat.Currency;
            else
                if (AddinLocalizer.GetString(NumericFormat.FixedPoint.ToString(), "NumericFormat") == sText)
                return NumericFormat.FixedPoint;
            else
                if (AddinLocalizer.GetString(NumericFormat.General.ToString(), "NumericFormat") == sText)
                return NumericFormat.General;
            else
                if (AddinLocalizer.GetString(NumericFormat.Percent.ToString(), "NumericFormat") == sText)
                return NumericFormat.Percent;
            else
                if (AddinLocalizer.GetString(NumericFormat.Scientific.ToString(), "NumericFormat") == sText)
                return NumericFormat.Scientific;
            else
                return NumericFormat.Number;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returning true here and from GetStandardValuesSupported makes the editor present a fixed
        /// list and refuse free-typed entries.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The collection is filled from GetOptions, so the editor sees the same sorted order that
        /// GetOptions produces.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
