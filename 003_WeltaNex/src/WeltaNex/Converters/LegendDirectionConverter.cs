/*
 * Converts chart legend directions to localized texts and back for a property grid that accepts
 * only the listed texts. GetOptions gathers the four texts sorted alphabetically,
 * GetStandardValues hands them to the grid, and GetText and GetValue translate single values, with
 * TopToBottom as the fallback both ways. Each text is looked up through AddinLocalizer with the
 * enum member name as key and "LegendDirection" as group.
 */
using WeltaNex.Utils; 
using DevExpress.XtraCharts; 
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Collections.Specialized; 
using System.ComponentModel; 
using System.Text;
namespace WeltaNex.Converters
{
	class LegendDirectionConverter : StringConverter
	{
		public LegendDirectionConverter ()
		{
		}


		public static string[] GetOptions()
		{
			// SortedList keeps its keys, the localized texts, in alphabetical order and throws on
			// a duplicate. The 0 values are never read.
			SortedList<string, int> oList = new SortedList<string, int> ();
			string[] aOpts = null;



			oList.Add (AddinLocalizer.GetString (LegendDirection.BottomToTop.ToString (), "LegendDirection"), 0);
			oList.Add (AddinLocalizer.GetString (LegendDirection.LeftToRight.ToString (), "LegendDirection"), 0);
			oList.Add (AddinLocalizer.GetString (LegendDirection.RightToLeft.ToString (), "LegendDirection"), 0);
			oList.Add (AddinLocalizer.GetString (LegendDirection.TopToBottom.ToString (), "LegendDirection"), 0);


			aOpts = new string [oList.Count];
			for ( int i = 0; i < oList.Count; ++i )
			{
				aOpts [i] = oList.Keys [i];
			}
			return aOpts;
		}

		/// <summary>
		/// Convert the internal type to human readable text.
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static string GetText (LegendDirection nValue)
		{
			// TopToBottom and any value not named in the cases use the default branch.
			switch ( nValue )
			{
				case LegendDirection.BottomToTop:
					return AddinLocalizer.GetString (LegendDirection.BottomToTop.ToString (), "LegendDirection");
				case LegendDirection.LeftToRight:
					return AddinLocalizer.GetString (LegendDirection.LeftToRight.ToString (), "LegendDirection");
				case LegendDirection.RightToLeft:
					return AddinLocalizer.GetString (LegendDirection.RightToLeft.ToString (), "LegendDirection");
				default:
					return AddinLocalizer.GetString (LegendDirection.TopToBottom.ToString (), "LegendDirection");
			}
		}

		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static LegendDirection GetValue (string sText)
		{
			if ( AddinLocalizer.GetString (LegendDirection.BottomToTop.ToString (), "LegendDirection") == sText )
			{
				return LegendDirection.BottomToTop;
			}
			if ( AddinLocalizer.GetString (LegendDirection.LeftToRight.ToString (), "LegendDirection") == sText )
			{
				return LegendDirection.LeftToRight;
			}
			if ( AddinLocalizer.GetString (LegendDirection.RightToLeft.ToString (), "LegendDirection") == sText )
			{
				return LegendDirection.RightToLeft;
			}
			// Only three texts are tested, so the TopToBottom text and any unknown or null text
			// land here, matching GetText's default.
			return LegendDirection.TopToBottom;
		}


		public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
		{
			return true;
		}


		public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
		{
			return true;
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
		{
			// A fresh collection is built on each call from GetOptions, so it follows the current
			// localizer output.
			StringCollection oCollection = new StringCollection ();
			oCollection.AddRange (GetOptions ());
			return new TypeConverter.StandardValuesCollection (oCollection);
		}
	}
}
