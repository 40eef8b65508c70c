/*
 * Offers a property grid a closed, alphabetically sorted drop-down of the four localized chart
 * title dock positions and converts between those texts and ChartTitleDockStyle. GetOptions feeds
 * GetStandardValues, and GetString and GetValue repeat the same AddinLocalizer lookups under the
 * "ChartTitleDockStyle" category. A value written by GetString is therefore read back by GetValue
 * as long as the four translations differ.
 */
using System.ComponentModel;
using System.Collections.Generic;
using WeltaNex.Utils;
using DevExpress.XtraCharts;

namespace WeltaNex.Converters
{
	internal class ChartTitleDockStyleConverter : StringConverter
	{
		
		public static string[] GetOptions()
		{
			// Keys are the translated texts, so the list order follows the current language rather
			// than the enum order; two equal translations make Add throw ArgumentException.
			SortedList<string, int> oOptions = new SortedList<string, int>();
			string[] pOptions = null;
			
			oOptions.Add(AddinLocalizer.GetString(ChartTitleDockStyle.Bottom.ToString(), "ChartTitleDockStyle"), 0);
			oOptions.Add(AddinLocalizer.GetString(ChartTitleDockStyle.Left.ToString(), "ChartTitleDockStyle"), 0);
			oOptions.Add(AddinLocalizer.GetString(ChartTitleDockStyle.Right.ToString(), "ChartTitleDockStyle"), 0);
			oOptions.Add(AddinLocalizer.GetString(ChartTitleDockStyle.Top.ToString(), "ChartTitleDockStyle"), 0);
			
			pOptions = new string[oOptions.Count];
				
			// Copies the sorted keys into the array that GetStandardValues passes on; when the
			// texts equal the enum names, the order comes out as Bottom, Left, Right, Top.
			for (int n = 0; n < oOptions.Count; n++)
				pOptions[n] = oOptions.Keys[n];
			
			return pOptions;
		}
		
		public static string GetString(ChartTitleDockStyle nValue)
		{
			switch (nValue)
			{
				case ChartTitleDockStyle.Bottom:
					return AddinLocalizer.GetString(ChartTitleDockStyle.Bottom.ToString(), "ChartTitleDockStyle");
					
				case ChartTitleDockStyle.Left:
					return AddinLocalizer.GetString(ChartTitleDockStyle.Left.ToString(), "ChartTitleDockStyle");
					
				case ChartTitleDockStyle.Right:
					return AddinLocalizer.GetString(ChartTitleDockStyle.Right.ToString(), "ChartTitleDockStyle");
					
				default:
					// Top and any value not named above share the Top text.
					return AddinLocalizer.GetString(ChartTitleDockStyle.Top.ToString(), "ChartTitleDockStyle");
			}
		}
		
		public static ChartTitleDockStyle GetValue(string sText)
		{
			if (AddinLocalizer.GetString(ChartTitleDockStyle.Bottom.ToString(), "ChartTitleDockStyle") == sText)
				return ChartTitleDockStyle.Bottom;
			
			else if (AddinLocalizer.GetString(ChartTitleDockStyle.Left.ToString(), "ChartTitleDockStyle") == sText)
				return ChartTitleDockStyle.Left;
			
			else if (AddinLocalizer.GetString(ChartTitleDockStyle.Right.ToString(), "ChartTitleDockStyle") == sText)
				return ChartTitleDockStyle.Right;
			
			// Unmatched text, an empty string included, falls back to Top without raising an
			// error.
			return ChartTitleDockStyle.Top;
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
