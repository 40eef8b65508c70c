/*
 * Supplies a closed drop-down of the localized Center and Top label positions for bar series and
 * converts between those texts and BarSeriesLabelPosition. GetOptions builds the list that
 * GetStandardValues hands to the grid, and GetString and GetValue repeat the same AddinLocalizer
 * lookups, so the texts shown and the texts parsed stay in step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;

namespace WeltaNex.Converters
{
	internal class BarSeriesLabelPositionConverter : StringConverter
	{
		public static string[] GetOptions()
		{
			// Keys are the translated texts, so the order is alphabetical in the current language;
			// if both lookups return the same text, Add throws ArgumentException, and the int
			// values are never read.
			SortedList<string, int> oOptions = new SortedList<string, int>();
			string[] pOptions = null;
			
			oOptions.Add(AddinLocalizer.GetString(BarSeriesLabelPosition.Center.ToString(), "BarSeriesLabelPosition"), 0);
			oOptions.Add(AddinLocalizer.GetString(BarSeriesLabelPosition.Top.ToString(), "BarSeriesLabelPosition"), 0);
				
			pOptions = new string[oOptions.Count];
				
			for (int n = 0; n < oOptions.Count; n++)
				pOptions[n] = oOptions.Keys[n];
			
			return pOptions;
		}
		
		public static string GetString(BarSeriesLabelPosition nValue)
		{
			if (nValue == BarSeriesLabelPosition.Center)
				return AddinLocalizer.GetString(BarSeriesLabelPosition.Center.ToString(), "BarSeriesLabelPosition");
			else
				return AddinLocalizer.GetString(BarSeriesLabelPosition.Top.ToString(), "BarSeriesLabelPosition");
		}
		
		public static BarSeriesLabelPosition GetValue(string sText)
		{
			if (AddinLocalizer.GetString(BarSeriesLabelPosition.Center.ToString(), "BarSeriesLabelPosition") == sText)
				return BarSeriesLabelPosition.Center;
			else
				return BarSeriesLabelPosition.Top;
		}
		
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			System.Collections.Specialized.StringCollection oValues = new System.Collections.Specialized.StringCollection();
			oValues.AddRange(GetOptions());
			return new StandardValuesCollection(oValues);
		}
	}
}
