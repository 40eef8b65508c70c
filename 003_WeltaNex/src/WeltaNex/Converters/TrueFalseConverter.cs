/*
 * Presents booleans as a localized Yes/No choice in property grids and converts between the two.
 * The drop-down is exclusive, so only those two labels can be chosen.
 */
using WeltaNex.Utils;
using System.Collections.Specialized;
using System.ComponentModel;

namespace WeltaNex.Converters
{
	internal class TrueFalseConverter : TypeConverter
	{
		public static string GetText(bool bValue)
		{
			return AddinLocalizer.GetString(bValue ? "Yes" : "No", "YesNo");
		}

		/// <summary>
		/// Only an exact match with the localized Yes label gives true. Any other text, including
		/// empty, gives false.
		/// </summary>
		public static bool GetValue(string sText)
		{
			return (AddinLocalizer.LoadString("YesNo.Yes") == sText);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(
			         new StringCollection{
			             AddinLocalizer.LoadString("YesNo.Yes"),
			             AddinLocalizer.LoadString("YesNo.No")});
		}
	}
}
