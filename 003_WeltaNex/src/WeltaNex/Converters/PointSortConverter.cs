/*
 * Converts DevExpress SortingMode values to and from strings looked up through
 * AddinLocalizer.GetString under the "SortingMode" group. It offers None, Ascending and Descending
 * as a closed drop-down for a TypeConverter-driven editor. There is no sorted options list here;
 * the editor gets a fixed order instead.
 */
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class PointSortConverter : StringConverter
    {
        /// <summary>
        /// Ascending and Descending have their own cases. None and any other value fall to default
        /// and show None's text.
        /// </summary>
        public static string GetString(SortingMode nValue)
        {
            switch (nValue)
            {
                case SortingMode.Ascending:
                    return AddinLocalizer.GetString(SortingMode.Ascending.ToString(), "SortingMode");
                case SortingMode.Descending:
                    return AddinLocalizer.GetString(SortingMode.Descending.ToString(), "SortingMode");
                default:
                    return AddinLocalizer.GetString(SortingMode.None.ToString(), "SortingMode");
            }
        }

        /// <summary>
        /// Checks Ascending and then Descending. Unmatched text, including None's own string, falls
        /// through to None.
        /// </summary>
        public static SortingMode GetValue(string sText)
        {
            if (AddinLocalizer.GetString(SortingMode.Ascending.ToString(), "SortingMode") == sText)
                return SortingMode.Ascending;
            else
                if (AddinLocalizer.GetString(SortingMode.Descending.ToString(), "SortingMode") == sText)
                return SortingMode.Descending;

            // The single fallback for every unmatched string.
            return SortingMode.None;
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
        /// Builds the list in the fixed order None, Ascending, Descending rather than sorting it by
        /// text, and fetches the strings again on every call.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection(
                new System.Collections.Specialized.StringCollection
                    {
                        AddinLocalizer.GetString(SortingMode.None.ToString(), "SortingMode"),
                        AddinLocalizer.GetString(SortingMode.Ascending.ToString(), "SortingMode"),
                        AddinLocalizer.GetString(SortingMode.Descending.ToString(), "SortingMode")
                    });
        }
    }
}
