/*
 * Gives a property grid a closed drop-down of chart appearance names and converts SortingMode
 * values to and from their localized text. GetStandardValues offers a fixed list of eleven names
 * that do not pass through AddinLocalizer. GetString and GetValue map each SortingMode member
 * through AddinLocalizer under the "SortingMode" category.
 */
using System.ComponentModel;
using DevExpress.XtraCharts;
using WeltaNex.Utils;


namespace WeltaNex.Converters
{
	internal class AppearanceNameConverter : StringConverter
	{
		public static string GetString(SortingMode nValue)
		{
			switch (nValue)
			{
				case SortingMode.Ascending:
					return AddinLocalizer.GetString(SortingMode.Ascending.ToString(), "SortingMode");
				case SortingMode.Descending:
					return AddinLocalizer.GetString(SortingMode.Descending.ToString(), "SortingMode");
				default:
					// Any value other than Ascending or Descending, None included, maps to the
					// None text.
					return AddinLocalizer.GetString(SortingMode.None.ToString(), "SortingMode");
			}
		}

		public static SortingMode GetValue(string sText)
		{
			if (AddinLocalizer.GetString(SortingMode.Ascending.ToString(), "SortingMode") == sText)
				return SortingMode.Ascending;
			else if (AddinLocalizer.GetString(SortingMode.Descending.ToString(), "SortingMode") == sText)
				return SortingMode.Descending;
			// Comparison is exact and case-sensitive, so text that matches neither entry, an empty
			// string included, yields None.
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

		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(
				new System.Collections.Specialized.StringCollection() { 
					"Chameleon", "Dark", "Dark Flat", "Gray", "In A Fog", "Light", "Nature Colors", "Northern Lights", "Pastel Kit", "Terracotta Pie", "The Trees"});
		}
	}
}
