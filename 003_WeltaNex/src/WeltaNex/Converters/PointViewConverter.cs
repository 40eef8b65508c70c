/*
 * Turns DevExpress PointView values into strings from AddinLocalizer.GetString under the
 * "PointView" group and back. It also supplies those strings as a closed list to a
 * TypeConverter-based editor. GetOptions produces the sorted list used by GetStandardValues.
 * GetString and GetValue translate single values, with Values as the fallback each way.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class PointViewConverter : StringConverter
    {
        /// <summary>
        /// Offers Argument, ArgumentAndValues and Values ordered by their display text. Duplicate
        /// texts would make SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(PointView.Argument.ToString(), "PointView"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PointView.ArgumentAndValues.ToString(), "PointView"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PointView.Values.ToString(), "PointView"), 0);
            
            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Values is produced by default, so any value not named in a case is displayed as Values.
        /// </summary>
        public static string GetString(PointView nValue)
        {
            switch (nValue)
            {
                case PointView.Argument:
                    return AddinLocalizer.GetString(PointView.Argument.ToString(), "PointView");
                case PointView.ArgumentAndValues:
                    return AddinLocalizer.GetString(PointView.ArgumentAndValues.ToString(), "PointView");
                default:
                    return AddinLocalizer.GetString(PointView.Values.ToString(), "PointView");
            }
        }

        /// <summary>
        /// Argument is tested before ArgumentAndValues, and a text must equal the whole string to
        /// match. If Argument's text happened to equal ArgumentAndValues' text, Argument would win.
        /// Unmatched input returns Values.
        /// </summary>
        public static PointView GetValue(string sText)
        {
            if (AddinLocalizer.GetString(PointView.Argument.ToString(), "PointView") == sText)
                return PointView.Argument;
            else
                if (AddinLocalizer.GetString(PointView.ArgumentAndValues.ToString(), "PointView") == sText)
                return PointView.ArgumentAndValues;
            else
                return PointView.Values;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The list is exclusive, so only the three strings from GetOptions can reach GetValue
        /// through the editor.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Reuses GetOptions, so the drop-down order is the sorted one.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
