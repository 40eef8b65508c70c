/*
 * Maps DevExpress printing PrintSizeMode values to strings from AddinLocalizer.GetString under the
 * "PrintSizeMode" group and back. It also lists those strings as a closed drop-down for a
 * TypeConverter-driven editor. GetOptions feeds GetStandardValues, GetString renders a stored mode
 * and GetValue parses the pick. None is the fallback in both directions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts.Printing;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class PrintSizeModeConverter : StringConverter
    {
        /// <summary>
        /// Returns the texts for None, Stretch and Zoom sorted by the default comparer. A repeated
        /// text makes SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(PrintSizeMode.None.ToString(), "PrintSizeMode"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PrintSizeMode.Stretch.ToString(), "PrintSizeMode"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PrintSizeMode.Zoom.ToString(), "PrintSizeMode"), 0);

            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Stretch and Zoom are explicit. None and any other value take the default branch and show
        /// None's text.
        /// </summary>
        public static string GetString(PrintSizeMode nValue)
        {
            switch (nValue)
            {
                case PrintSizeMode.Stretch:
                    return AddinLocalizer.GetString(PrintSizeMode.Stretch.ToString(), "PrintSizeMode");
                case PrintSizeMode.Zoom:
                    return AddinLocalizer.GetString(PrintSizeMode.Zoom.ToString(), "PrintSizeMode");
                default:
                    return AddinLocalizer.GetString(PrintSizeMode.None.ToString(), "PrintSizeMode");
            }
        }

        /// <summary>
        /// Compares against Stretch, then Zoom. None's own text and any unmatched string fall
        /// through to None.
        /// </summary>
        public static PrintSizeMode GetValue(string sText)
        {
            if (AddinLocalizer.GetString(PrintSizeMode.Stretch.ToString(), "PrintSizeMode") == sText)
                return PrintSizeMode.Stretch;
            else
                if (AddinLocalizer.GetString(PrintSizeMode.Zoom.ToString(), "PrintSizeMode") == sText)
                    return PrintSizeMode.Zoom;

            // The one exit for every string that is not Stretch or Zoom.
            return PrintSizeMode.None;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// With both overrides true, the editor restricts input to the three listed strings.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Built from GetOptions each time, so the order is alphabetical by display text.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
