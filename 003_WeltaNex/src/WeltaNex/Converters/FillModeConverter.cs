/*
 * Converts between chart fill modes and their localized texts, and offers those texts as the only
 * choices in a property grid. GetOptions collects the four texts in alphabetical order for
 * GetStandardValues, while GetString and GetValue translate one value each way with Empty as the
 * fallback. Every text comes from AddinLocalizer under the "FillMode" group, keyed by the enum
 * member name, so a value survives a round trip through GetString and GetValue as long as the four
 * texts differ.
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
	class FillModeConverter : StringConverter
	{
		public FillModeConverter ()
		{
		}


		public static string[] GetOptions()
		{
			// Sorting is by localized text, so the drop-down order follows the language and not
			// the enum. Duplicate texts make Add throw.
			SortedList<string, int> oList = new SortedList<string, int> ();
			string[] aOpts = null;


			oList.Add (AddinLocalizer.GetString (FillMode.Empty.ToString (), "FillMode"), 0);
			oList.Add (AddinLocalizer.GetString (FillMode.Gradient.ToString (), "FillMode"), 0);
			oList.Add (AddinLocalizer.GetString (FillMode.Hatch.ToString (), "FillMode"), 0);
			oList.Add (AddinLocalizer.GetString (FillMode.Solid.ToString (), "FillMode"), 0);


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
		public static string GetString (FillMode nValue)
		{
			// Values not listed fall back to the Empty text.
			switch ( nValue )
			{
				case FillMode.Gradient:
					return AddinLocalizer.GetString (FillMode.Gradient.ToString (), "FillMode");
				case FillMode.Hatch:
					return AddinLocalizer.GetString (FillMode.Hatch.ToString (), "FillMode");
				case FillMode.Solid:
					return AddinLocalizer.GetString (FillMode.Solid.ToString (), "FillMode");
				default:
					return AddinLocalizer.GetString (FillMode.Empty.ToString (), "FillMode");
			}
		}
		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static FillMode GetValue (string sText)
		{
			if ( AddinLocalizer.GetString (FillMode.Gradient.ToString (), "FillMode") == sText )
			{
				return FillMode.Gradient;
			}
			if ( AddinLocalizer.GetString (FillMode.Hatch.ToString (), "FillMode") == sText )
			{
				return FillMode.Hatch;
			}
			if ( AddinLocalizer.GetString (FillMode.Solid.ToString (), "FillMode") == sText )
			{
				return FillMode.Solid;
			}
			// Reached when sText matches none of the three checked texts. The Empty text is never
			// tested, so it lands here too.
			return FillMode.Empty;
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
			StringCollection oCollection = new StringCollection ();
			oCollection.AddRange (GetOptions ());
			return new TypeConverter.StandardValuesCollection (oCollection);
		}
	}
}
