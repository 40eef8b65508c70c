/*
 * Translates DevExpress PivotArea values to and from strings that AddinLocalizer.GetString
 * provides under the "PivotArea" group, and lists those strings for a TypeConverter-based editor.
 * GetOptions builds the sorted list that GetStandardValues returns. GetString renders a stored
 * area and GetValue reads a chosen string back. FilterArea acts as the fallback in both
 * directions.
 */
using System.Collections.Generic;
using WeltaNex.Utils;
using System.ComponentModel;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.Converters
{
    class PivotAreaConverter : StringConverter
    {
        /// <summary>
        /// Adds the four areas and returns their texts in sorted order. A repeated text would make
        /// SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(PivotArea.ColumnArea.ToString(), "PivotArea"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PivotArea.DataArea.ToString(), "PivotArea"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PivotArea.FilterArea.ToString(), "PivotArea"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PivotArea.RowArea.ToString(), "PivotArea"), 0);

            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// FilterArea is reached through default, so any value other than the three named areas is
        /// rendered with FilterArea's text.
        /// </summary>
        public static string GetString(PivotArea nValue)
        {
            switch (nValue)
            {
                case PivotArea.ColumnArea:
                    return AddinLocalizer.GetString(PivotArea.ColumnArea.ToString(), "PivotArea");
                case PivotArea.DataArea:
                    return AddinLocalizer.GetString(PivotArea.DataArea.ToString(), "PivotArea");
                case PivotArea.RowArea:
                    return AddinLocalizer.GetString(PivotArea.RowArea.ToString(), "PivotArea");
                default:
                    return AddinLocalizer.GetString(PivotArea.FilterArea.ToString(), "PivotArea");
            }
        }

        /// <summary>
        /// Parses a display string back to an area. FilterArea is never compared directly; it comes
        /// from the final return.
        /// </summary>
        public static PivotArea GetValue(string sText)
        {
            // An empty string skips all comparisons and goes straight to FilterArea. Length is
            // read before any comparison, so sText has to be non-null.
            if (sText.Length > 0)
            {
                if (AddinLocalizer.GetString(PivotArea.ColumnArea.ToString(), "PivotArea") == sText)
                    return PivotArea.ColumnArea;
                else
                    if (AddinLocalizer.GetString(PivotArea.DataArea.ToString(), "PivotArea") == sText)
                    return PivotArea.DataArea;
                else
                    if (AddinLocalizer.GetString(PivotArea.RowArea.ToString(), "PivotArea") == sText)
                    return PivotArea.RowArea;
            }
            // Reached for FilterArea's own text, for an empty string and for any text that matches
            // none of the three compared areas.
            return PivotArea.FilterArea;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Together with GetStandardValuesSupported returning true, this limits the editor to the
        /// four strings from GetOptions.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Wraps the freshly built GetOptions array, so the order matches GetOptions.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
