/*
 * Offers a closed drop-down of four data types (DateTime, Double, Int32 and String) shown through
 * AddinLocalizer.LoadString. It also maps between those texts and the full .NET type names.
 * GetString localizes a stored type name, and GetValue turns grid text back into one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WeltaNex.Utils;
using Microsoft.CSharp;

namespace WeltaNex.Converters
{
	internal class SystemConverter : StringConverter
	{
		
		public static string[] GetOptions()
		{
			SortedList<string, int> oOptions = new SortedList<string, int>();
			string[] pOptions = null;
			
			// Each key is the localized text for a full type name such as "System.Double"; two
			// equal texts would make Add throw ArgumentException.
			oOptions.Add(AddinLocalizer.LoadString(typeof(System.DateTime).ToString()), 0);
			oOptions.Add(AddinLocalizer.LoadString(typeof(System.Double).ToString()), 0);
			oOptions.Add(AddinLocalizer.LoadString(typeof(System.Int32).ToString()), 0);
			oOptions.Add(AddinLocalizer.LoadString(typeof(System.String).ToString()), 0);
			
			pOptions = new string[oOptions.Count];
				
			for (int n = 0; n < oOptions.Count; n++)
				pOptions[n] = oOptions.Keys[n];
			
			return pOptions;
		}
		
		public static string GetString(string sValue)
		{
			// Any string is passed straight to LoadString, not only the four listed type names.
			return AddinLocalizer.LoadString(sValue);
		}
		
		public static string GetValue(string sString)
		{
			if (AddinLocalizer.LoadString(typeof(System.DateTime).ToString()) == sString)
				return typeof(System.DateTime).ToString();
			else if (AddinLocalizer.LoadString(typeof(System.Double).ToString()) == sString)
				return typeof(System.Double).ToString();
			if (AddinLocalizer.LoadString(typeof(System.Int32).ToString()) == sString)
				return typeof(System.Int32).ToString();
			else if (AddinLocalizer.LoadString(typeof(System.String).ToString()) == sString)
				return typeof(System.String).ToString();
			
			// When no localized text matches, the raw type name is also accepted
			// case-insensitively and is returned with its original casing, so "system.int32" comes
			// back as "system.int32". Anything else gives an empty string.
			string sTest = sString.ToLower();
			
			if (sTest == typeof(System.DateTime).ToString().ToLower()
			    || sTest == typeof(System.Double).ToString().ToLower()
			    || sTest == typeof(System.Int32).ToString().ToLower()
			    || sTest == typeof(System.String).ToString().ToLower())
				return sString;
			else 
				return "";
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
			System.Collections.Specialized.StringCollection oValues = new System.Collections.Specialized.StringCollection();
			oValues.AddRange(GetOptions());
			return new StandardValuesCollection(oValues);
		}
	}
}
