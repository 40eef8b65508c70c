/*
 * Offers the five horizontal legend alignments of DevExpress XtraCharts as shown texts and maps
 * between those texts and the enum. Each text is looked up in the "LegendAlignHorz" section under
 * the enum member's name. GetOptions sorts the texts for an exclusive property-grid drop-down,
 * GetText goes from enum to text, and GetValue goes back.
 */
using System.Collections.Specialized;
using System.Collections.Generic;

namespace WeltaNex.Converters
{
    class LegendAlignHorzConverter : System.ComponentModel.StringConverter
    {
        /// <summary>
        /// Builds the five shown texts, kept in SortedList key order. The 0 values are never read,
        /// and a duplicate text would make Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> aSortedList = new SortedList<string, int>();
            string[] aOptions = null;

            aSortedList.Add(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Center.ToString(), "LegendAlignHorz"), 0);
            aSortedList.Add(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Left.ToString(), "LegendAlignHorz"), 0);
            aSortedList.Add(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside.ToString(), "LegendAlignHorz"), 0);
            aSortedList.Add(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Right.ToString(), "LegendAlignHorz"), 0);
            aSortedList.Add(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.RightOutside.ToString(), "LegendAlignHorz"), 0);

            // Copies the keys in sorted order, so the drop-down order follows the texts, not the
            // enum.
            aOptions = new string[aSortedList.Count];
            
            for(int nCounter = 0; nCounter < aSortedList.Count; nCounter++)
            {
                aOptions[nCounter] = aSortedList.Keys[nCounter];
            }

            return aOptions;
        }

        public static string GetText(DevExpress.XtraCharts.LegendAlignmentHorizontal nValue)
        {
            // Center, Left, LeftOutside and Right have their own cases. RightOutside, and any
            // other value such as a number cast to the enum that names no member, falls to the
            // default and gets RightOutside's text.
            switch (nValue)
            {
                case DevExpress.XtraCharts.LegendAlignmentHorizontal.Center:
                    return Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Center.ToString(), "LegendAlignHorz");
                case DevExpress.XtraCharts.LegendAlignmentHorizontal.Left:
                    return Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Left.ToString(), "LegendAlignHorz");
                case DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside:
                    return Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside.ToString(), "LegendAlignHorz");
                case DevExpress.XtraCharts.LegendAlignmentHorizontal.Right:
                    return Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Right.ToString(), "LegendAlignHorz");
                default:
                    return Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.RightOutside.ToString(), "LegendAlignHorz");
            }
        }

        public static DevExpress.XtraCharts.LegendAlignmentHorizontal GetValue(string sText)
        {
            // Uses string ==, an exact ordinal match that respects case, checked in the order
            // Center, Left, LeftOutside, Right.
            if(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Center.ToString(), "LegendAlignHorz") == sText)
                return DevExpress.XtraCharts.LegendAlignmentHorizontal.Center;
            
            if(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Left.ToString(), "LegendAlignHorz") == sText)
                return DevExpress.XtraCharts.LegendAlignmentHorizontal.Left;

            if(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside.ToString(), "LegendAlignHorz") == sText)
                return DevExpress.XtraCharts.LegendAlignmentHorizontal.LeftOutside;
            
            if(Utils.AddinLocalizer.GetString(DevExpress.XtraCharts.LegendAlignmentHorizontal.Right.ToString(), "LegendAlignHorz") == sText)
                return DevExpress.XtraCharts.LegendAlignmentHorizontal.Right;
            
            // Any text that matches none of the four lands here, RightOutside's own text included.
            // An unknown string therefore never fails; it becomes RightOutside.
            return DevExpress.XtraCharts.LegendAlignmentHorizontal.RightOutside;
        }

        public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Exclusive, so the grid only lets the user pick from GetOptions, which keeps the
            // input to GetValue among the known texts.
            return true;
        }

        /// <summary>
        /// Ignores the context, so every instance gets the same five texts.
        /// </summary>
        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
        {
            StringCollection aStrings = new StringCollection();
            aStrings.AddRange(GetOptions());
            return new System.ComponentModel.TypeConverter.StandardValuesCollection((System.Collections.ICollection)aStrings);
        }
    }
}
