/*
 * Converts DevExpress LegendAlignmentVertical values to and from the strings that
 * AddinLocalizer.GetString returns for each member name under the "LegendAlignVert" group. It also
 * offers those strings to a TypeConverter-aware editor, such as a property grid, as a closed
 * drop-down list. GetOptions builds the list and GetStandardValues hands it to the editor.
 * GetValue turns the chosen string back into an enum value, and GetText produces the string to
 * show for a stored value. The class holds no state, so each call looks the strings up again.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class LegendAlignVertConverter : StringConverter
    {
        /// <summary>
        /// Returns the five display strings in the order of SortedList's default string comparer,
        /// which sorts by the text itself and not by enum order. If two members yield the same
        /// text, SortedList.Add throws ArgumentException and no list is produced.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(LegendAlignmentVertical.Bottom.ToString(), "LegendAlignVert"), 0);
            vocabulary.Add(AddinLocalizer.GetString(LegendAlignmentVertical.BottomOutside.ToString(), "LegendAlignVert"), 0);
            vocabulary.Add(AddinLocalizer.GetString(LegendAlignmentVertical.Center.ToString(), "LegendAlignVert"), 0);
            vocabulary.Add(AddinLocalizer.GetString(LegendAlignmentVertical.Top.ToString(), "LegendAlignVert"), 0);
            vocabulary.Add(AddinLocalizer.GetString(LegendAlignmentVertical.TopOutside.ToString(), "LegendAlignVert"), 0);

            // The keys are read by index only after all adds, so the array matches the final
            // sorted order.
            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Top has no case of its own and is reached through default. That branch also catches any
        /// value outside the named cases, so such a value is shown with Top's text.
        /// </summary>
        public static string GetText(LegendAlignmentVertical nValue)
        {
            switch (nValue)
            {
                case LegendAlignmentVertical.Bottom:
                    return AddinLocalizer.GetString(LegendAlignmentVertical.Bottom.ToString(), "LegendAlignVert");
                case LegendAlignmentVertical.BottomOutside:
                    return AddinLocalizer.GetString(LegendAlignmentVertical.BottomOutside.ToString(), "LegendAlignVert");
                case LegendAlignmentVertical.Center:
                    return AddinLocalizer.GetString(LegendAlignmentVertical.Center.ToString(), "LegendAlignVert");
                case LegendAlignmentVertical.TopOutside:
                    return AddinLocalizer.GetString(LegendAlignmentVertical.TopOutside.ToString(), "LegendAlignVert");
                default:
                    return AddinLocalizer.GetString(LegendAlignmentVertical.Top.ToString(), "LegendAlignVert");
            }
        }

        /// <summary>
        /// Compares sText with each member's string in turn and returns the first match. Text that
        /// matches none, such as text from another group, yields Top. GetValue(GetText(x)) gives
        /// back x for all five members as long as their strings differ.
        /// </summary>
        public static LegendAlignmentVertical GetValue(string sText)
        {
            if (AddinLocalizer.GetString(LegendAlignmentVertical.Bottom.ToString(), "LegendAlignVert") == sText)
                return LegendAlignmentVertical.Bottom;
            else
                if (AddinLocalizer.GetString(LegendAlignmentVertical.BottomOutside.ToString(), "LegendAlignVert") == sText)
                return LegendAlignmentVertical.BottomOutside;
            else
                if (AddinLocalizer.GetString(LegendAlignmentVertical.Center.ToString(), "LegendAlignVert") == sText)
                return LegendAlignmentVertical.Center;
            else
                if (AddinLocalizer.GetString(LegendAlignmentVertical.TopOutside.ToString(), "LegendAlignVert") == sText)
                return LegendAlignmentVertical.TopOutside;
            else
                return LegendAlignmentVertical.Top;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Both overrides return true, so the editor shows GetStandardValues as a list and accepts
        /// only entries from it. This keeps the strings that reach GetValue among the known texts.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Copies the GetOptions array into a StringCollection, so the drop-down keeps the sorted
        /// order and is rebuilt on every request.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
