/*
 * Converts DevExpress PieSeriesLabelPosition values to and from strings that
 * AddinLocalizer.GetString supplies under the "PieSeriesLabelPosition" group. It exposes three of
 * them as a fixed drop-down for a TypeConverter-based editor. GetOptions feeds GetStandardValues,
 * and GetString and GetValue translate in each direction for a single value. No state is kept.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
    class PieSeriesLabelPositionConverter : StringConverter
    {
        /// <summary>
        /// Only Inside, Outside and TwoColumns are offered, sorted by their display text. A
        /// collision between two texts makes SortedList.Add throw ArgumentException.
        /// </summary>
        public static string[] GetOptions()
        {
            SortedList<string, int> vocabulary = new SortedList<string, int>();
            string[] options = null;

            vocabulary.Add(AddinLocalizer.GetString(PieSeriesLabelPosition.Inside.ToString(), "PieSeriesLabelPosition"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PieSeriesLabelPosition.Outside.ToString(), "PieSeriesLabelPosition"), 0);
            vocabulary.Add(AddinLocalizer.GetString(PieSeriesLabelPosition.TwoColumns.ToString(), "PieSeriesLabelPosition"), 0);

            options = new string[vocabulary.Count];
            for (int ni = 0; ni < vocabulary.Count; ni++)
            {
                options[ni] = vocabulary.Keys[ni];
            }
            return options;
        }

        /// <summary>
        /// Only Inside and Outside have explicit cases, so every other value of the enum is
        /// displayed as TwoColumns.
        /// </summary>
        public static string GetString(PieSeriesLabelPosition nValue)
        {
            switch (nValue)
            {
                case PieSeriesLabelPosition.Inside:
                    return AddinLocalizer.GetString(PieSeriesLabelPosition.Inside.ToString(), "PieSeriesLabelPosition");
                case PieSeriesLabelPosition.Outside:
                    return AddinLocalizer.GetString(PieSeriesLabelPosition.Outside.ToString(), "PieSeriesLabelPosition");
                default:
                    return AddinLocalizer.GetString(PieSeriesLabelPosition.TwoColumns.ToString(), "PieSeriesLabelPosition");
            }
        }

        /// <summary>
        /// Matches Inside, then Outside. Any other string, including TwoColumns' text or an empty
        /// string, returns TwoColumns, so every member outside the list collapses to TwoColumns on
        /// a round trip.
        /// </summary>
        public static PieSeriesLabelPosition GetValue(string sText)
        {
            if (AddinLocalizer.GetString(PieSeriesLabelPosition.Inside.ToString(), "PieSeriesLabelPosition") == sText)
                return PieSeriesLabelPosition.Inside;
            else
                if (AddinLocalizer.GetString(PieSeriesLabelPosition.Outside.ToString(), "PieSeriesLabelPosition") == sText)
                return PieSeriesLabelPosition.Outside;
            else
                return PieSeriesLabelPosition.TwoColumns;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// With an exclusive, supported list, the editor restricts input to the three strings from
        /// GetOptions.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The list is rebuilt from GetOptions on every request.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            System.Collections.Specialized.StringCollection std_values = new System.Collections.Specialized.StringCollection();
            std_values.AddRange(GetOptions());
            return new TypeConverter.StandardValuesCollection(std_values);
        }
    }
}
