/*
 * Maps 3D fill modes to localized texts and back for a property grid drop-down, in the same way as
 * the other enum converters here. GetOptions sorts the three texts, GetString and GetValue
 * translate single values, and Empty is the fallback in both directions. Texts are looked up under
 * the "FillMode" group with the same keys FillModeConverter uses for Empty, Gradient and Solid.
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
	class FillMode3DConverter : StringConverter
	{
		public FillMode3DConverter ()
		{
		}

		public static string[] GetOptions()
		{
			// Keys are the localized texts in alphabetical order, and Add throws on a duplicate
			// text.
			SortedList<string, int> oList = new SortedList<string, int> ();
			string[] aOpts = null;



			oList.Add (AddinLocalizer.GetString (FillMode3D.Empty.ToString (), "FillMode"), 0);
			oList.Add (AddinLocalizer.GetString (FillMode3D.Gradient.ToString (), "FillMode"), 0);
			oList.Add (AddinLocalizer.GetString (FillMode3D.Solid.ToString (), "FillMode"), 0);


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
		public static string GetString (FillMode3D nValue)
		{
			// Empty and any value not listed share the default branch.
			switch ( nValue )
			{
				case FillMode3D.Gradient:
					return AddinLocalizer.GetString (FillMode3D.Gradient.ToString (), "FillMode");
				case FillMode3D.Solid:
					return AddinLocalizer.GetString (FillMode3D.Solid.ToString (), "FillMode");
				default:
					return AddinLocalizer.GetString (FillMode3D.Empty.ToString (), "FillMode");
			}
		}

		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static FillMode3D GetValue (string sText)
		{
			if ( AddinLocalizer.GetString (FillMode3D.Gradient.ToString (), "FillMode") == sText )
			{
				return FillMode3D.Gradient;
			}
			if ( AddinLocalizer.GetString (FillMode3D.Solid.ToString (), "FillMode") == sText )
			{
				return FillMode3D.Solid;
			}
			// The match is exact and case-sensitive, and anything else, including the Empty text
			// itself, returns Empty.
			return FillMode3D.Empty;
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
			// The list is rebuilt on each call, so it reflects whatever AddinLocalizer returns at
			// that moment.
			StringCollection oCollection = new StringCollection ();
			oCollection.AddRange (GetOptions ());
			return new TypeConverter.StandardValuesCollection (oCollection);
		}
	}
}
