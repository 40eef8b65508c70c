/*
 * Maps System.Drawing.StringAlignment values (Near, Center, Far) to strings from
 * AddinLocalizer.GetString under the "StringAlignment" group and back. It also presents them as an
 * exclusive drop-down to a TypeConverter-driven editor. GetOptions produces the sorted list for
 * GetStandardValues. GetString and GetValue handle single values, with Center as the fallback in
 * both directions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class StringAlignmentConverter : StringConverter
    {
        /// <summary>
        /// Adds Far, Near and Center, then returns their texts ordered by the default string
        /// comparer, not by enum order. Equal texts would make SortedList.Add throw
        /// ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(StringAlignment.Far.ToString(), "StringAlignment"), 0);
            vocabulary.Add(AddinLocalizer.GetString(StringAlignment.Near.ToString(), "StringAlignment"), 0);
            vocabulary.Add(AddinLocalizer.GetString(StringAlignment.Center.ToString(), "StringAlignment"), 0);


            options = new string[vocabulary.Count];
            // Bounding the loop by Keys.Count is equivalent to using the list's Count, since each
            // entry has exactly one key.
            for (int nIndex = 0; nIndex < vocabulary.Keys.Count; nIndex++)
            {
                options[nIndex] = vocabulary.Keys[nIndex];
            }
            return options;
        }

        /// <summary>
        /// Near and Far are explicit. Center and any cast value outside the enum fall to default
        /// and show Center's text.
        /// </summary>
        public static string GetString(StringAlignment nValue)
        {
            switch (nValue)
            {
                case StringAlignment.Near:
                    return AddinLocalizer.GetString(StringAlignment.Near.ToString(), "StringAlignment");
                case StringAlignment.Far:
                    return AddinLocalizer.GetString(StringAlignment.Far.ToString(), "StringAlignment");
                default:
                    return AddinLocalizer.GetString(StringAlignment.Center.ToString(), "StringAlignment");
            }
        }

        /// <summary>
        /// Checks Far and then Near. Center's text and any unmatched string return Center.
        /// </summary>
        public static StringAlignment GetValue(string sText)
        {
            if (AddinLocalizer.GetString(StringAlignment.Far.ToString(), "StringAlignment") == sText)
                return StringAlignment.Far;
            else
                if (AddinLocalizer.GetString(StringAlignment.Near.ToString(), "StringAlignment") == sText)
                return StringAlignment.Near;
            // The fallback for all text other than Far's and Near's.
            return StringAlignment.Center;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// With both overrides true, the editor lets the user choose only among the three strings
        /// from GetOptions.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Rebuilt from GetOptions each time, so the order follows the sorted display texts.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
