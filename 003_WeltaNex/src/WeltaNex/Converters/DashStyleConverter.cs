/*
 * Turns chart line dash styles into localized display texts and back, and gives those texts to a
 * property grid as a fixed drop-down list. GetOptions builds the sorted list of texts,
 * GetStandardValues wraps it for the grid, GetString maps an enum value to its text, and GetValue
 * maps a chosen text back by exact match. All three look up each text through AddinLocalizer under
 * the "DashStyle" group, keyed by the enum member name, so they agree as long as the lookup gives
 * the same text each time.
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
	class DashStyleConverter : StringConverter
	{
		public DashStyleConverter ()
		{
		}


		public static string[] GetOptions()
		{
			// The sorted list orders the localized texts alphabetically by key, and the value 0 is
			// never read. Add throws if two members localize to the same text, so the texts must
			// be distinct.
			SortedList<string, int> oList = new SortedList<string, int> ();
			string[] aOpts = null;



			oList.Add (AddinLocalizer.GetString (DashStyle.Dash.ToString (), "DashStyle"), 0);
			oList.Add (AddinLocalizer.GetString (DashStyle.DashDot.ToString (), "DashStyle"), 0);
			oList.Add (AddinLocalizer.GetString (DashStyle.DashDotDot.ToString (), "DashStyle"), 0);
			oList.Add (AddinLocalizer.GetString (DashStyle.Dot.ToString (), "DashStyle"), 0);
			oList.Add (AddinLocalizer.GetString (DashStyle.Solid.ToString (), "DashStyle"), 0);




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
		public static string GetString (DashStyle nValue)
		{
			// Solid and any value outside the four listed members fall to the default branch and
			// show as Solid.
			switch ( nValue )
			{
				case DashStyle.Dash:
					return AddinLocalizer.GetString (DashStyle.Dash.ToString (), "DashStyle");
				case DashStyle.DashDot:
					return AddinLocalizer.GetString (DashStyle.DashDot.ToString (), "DashStyle");
				case DashStyle.DashDotDot:
					return AddinLocalizer.GetString (DashStyle.DashDotDot.ToString (), "DashStyle");
				case DashStyle.Dot:
					return AddinLocalizer.GetString (DashStyle.Dot.ToString (), "DashStyle");
				default:
					return AddinLocalizer.GetString (DashStyle.Solid.ToString (), "DashStyle");
			}
		}

		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static DashStyle GetValue (string sText)
		{
			if ( AddinLocalizer.GetString (DashStyle.Dash.ToString (), "DashStyle") == sText )
			{
				return DashStyle.Dash;
			}
			if ( AddinLocalizer.GetString (DashStyle.DashDot.ToString (), "DashStyle") == sText )
			{
				return DashStyle.DashDot;
			}
			if ( AddinLocalizer.GetString (DashStyle.DashDotDot.ToString (), "DashStyle") == sText )
			{
				return DashStyle.DashDotDot;
			}
			if ( AddinLocalizer.GetString (DashStyle.Dot.ToString (), "DashStyle") == sText )
			{
				return DashStyle.Dot;
			}
			// Any text that matches none of the four, null included, comes back as Solid,
			// mirroring GetString's default.
			return DashStyle.Solid;
		}

		public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
		{
			return true;
		}


		public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
		{
			// Exclusive values keep the grid to the drop-down list, so the user picks a listed
			// text instead of typing one.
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
