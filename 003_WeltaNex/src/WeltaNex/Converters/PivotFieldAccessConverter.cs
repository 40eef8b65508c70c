/*
 * Maps the two PivotFieldAccessEnum members, No and UseFieldAccess, to strings from
 * AddinLocalizer.GetString under the "PivotFieldAccessEnum" group and back. It offers the two
 * strings as a closed drop-down through the TypeConverter overrides.
 */
using System.Collections.Generic;
using WeltaNex.Utils;
using System.ComponentModel;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.Converters
{
    class PivotFieldAccessConverter : StringConverter
    {
        /// <summary>
        /// Sorts the two texts by the default string comparer, so the displayed order depends on
        /// the wording. Equal texts would make SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(PivotFieldAccessEnum.UseFieldAccess.ToString(), "PivotFieldAccessEnum"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PivotFieldAccessEnum.No.ToString(), "PivotFieldAccessEnum"), 0);

            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Only No is tested explicitly; every other value is shown as UseFieldAccess.
        /// </summary>
        public static string GetString(PivotFieldAccessEnum nValue)
        {
            if (nValue == PivotFieldAccessEnum.No)
                return AddinLocalizer.GetString(PivotFieldAccessEnum.No.ToString(), "PivotFieldAccessEnum");
            else
                return AddinLocalizer.GetString(PivotFieldAccessEnum.UseFieldAccess.ToString(), "PivotFieldAccessEnum");
        }

        /// <summary>
        /// Only No's text is matched. Everything else, including UseFieldAccess's text or unrelated
        /// input, becomes UseFieldAccess.
        /// </summary>
        public static PivotFieldAccessEnum GetValue(string sText)
        {
            if (AddinLocalizer.GetString(PivotFieldAccessEnum.No.ToString(), "PivotFieldAccessEnum") == sText)
                return PivotFieldAccessEnum.No;
            else
                return PivotFieldAccessEnum.UseFieldAccess;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The editor gets an exclusive list, so the user can only pick one of the two strings.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Rebuilt from GetOptions on each call.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }

    }
}
