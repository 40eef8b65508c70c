/*
 * Offers the names of the installed font families as a property grid drop-down, while still
 * letting the user type any other name.
 */
using WeltaNex.Utils; 
using System.Collections.Specialized; 
using System.ComponentModel; 
using System.Drawing; 
namespace WeltaNex.Converters
{
	class FontConverter : StringConverter
	{
		public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
		{
			return false;
		}

		public override StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
		{
			StringCollection scFontNames = new StringCollection ();
			// Names appear in the order FontFamily.Families returns them.
			foreach ( FontFamily ffItem in FontFamily.Families )
			{
				scFontNames.Add (ffItem.Name);
			}
			return new TypeConverter.StandardValuesCollection (scFontNames);
		}

	}
}
