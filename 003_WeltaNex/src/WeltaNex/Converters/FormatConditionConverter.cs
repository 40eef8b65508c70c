/*
 * Translates grid format-condition operators into localized texts and back, and supplies those
 * texts plus an empty entry as a property grid drop-down. GetOptions builds the alphabetical list
 * of eight operator texts, and GetStandardValues adds the empty string, which GetValue turns into
 * None. GetString returns the text for one operator, and GetValue maps a text back. The
 * localization keys are written as literals rather than taken from the enum names, so each key
 * repeats across GetOptions, the switch and the if-chain and must match in all three.
 */
using WeltaNex.Utils; 
using DevExpress.XtraGrid; 
using System; 
using System.Collections; 
using System.Collections.Generic; 
using System.Collections.Specialized; 
using System.ComponentModel; 
using System.Text;
namespace WeltaNex.Converters
{
	class FormatConditionConverter : StringConverter
	{
		public FormatConditionConverter ()
		{
		}
		public static string[] GetOptions()
		{
			// The list is sorted by the localized text. A text shared by two operators would make
			// Add throw, which also keeps GetValue's first-match order from mattering.
			SortedList<string, int> oList = new SortedList<string, int> ();
			string[] aOpts = null;



			oList.Add (AddinLocalizer.GetString ("Between", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("Equal", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("Greater", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("GreaterOrEqual", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("Less", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("LessOrEqual", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("NotBetween", "FormatCondition"), 0);
			oList.Add (AddinLocalizer.GetString ("NotEqual", "FormatCondition"), 0);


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
		public static string GetString (FormatConditionEnum nValue)
		{
			// Values outside the eight operators, None among them, yield the empty string rather
			// than a localized text.
			switch ( nValue )
			{
				case FormatConditionEnum.Between:
					return AddinLocalizer.GetString ("Between", "FormatCondition");
				case FormatConditionEnum.Equal:
					return AddinLocalizer.GetString ("Equal", "FormatCondition");
				case FormatConditionEnum.Greater:
					return AddinLocalizer.GetString ("Greater", "FormatCondition");
				case FormatConditionEnum.GreaterOrEqual:
					return AddinLocalizer.GetString ("GreaterOrEqual", "FormatCondition");
				case FormatConditionEnum.Less:
					return AddinLocalizer.GetString ("Less", "FormatCondition");
				case FormatConditionEnum.LessOrEqual:
					return AddinLocalizer.GetString ("LessOrEqual", "FormatCondition");
				case FormatConditionEnum.NotBetween:
					return AddinLocalizer.GetString ("NotBetween", "FormatCondition");
				case FormatConditionEnum.NotEqual:
					return AddinLocalizer.GetString ("NotEqual", "FormatCondition");
				default:
					return "";
			}
		}

		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static FormatConditionEnum GetValue (string sText)
		{
			// Tests compare the whole string and are case-sensitive, so a text that only contains
			// another operator's text does not match it.
			if ( AddinLocalizer.GetString ("Between", "FormatCondition") == sText )
			{
				return FormatConditionEnum.Between;
			}
			if ( AddinLocalizer.GetString ("Equal", "FormatCondition") == sText )
			{
				return FormatConditionEnum.Equal;
			}
			if ( AddinLocalizer.GetString ("Greater", "FormatCondition") == sText )
			{
				return FormatConditionEnum.Greater;
			}
			if ( AddinLocalizer.GetString ("GreaterOrEqual", "FormatCondition") == sText )
			{
				return FormatConditionEnum.GreaterOrEqual;
			}
			if ( AddinLocalizer.GetString ("Less", "FormatCondition") == sText )
			{
				return FormatConditionEnum.Less;
			}
			if ( AddinLocalizer.GetString ("LessOrEqual", "FormatCondition") == sText )
			{
				return FormatConditionEnum.LessOrEqual;
			}
			if ( AddinLocalizer.GetString ("NotBetween", "FormatCondition") == sText )
			{
				return FormatConditionEnum.NotBetween;
			}
			if ( AddinLocalizer.GetString ("NotEqual", "FormatCondition") == sText )
			{
				return FormatConditionEnum.NotEqual;
			}
			// Reached for "" and for any unknown text, so GetString(None) gives "" and
			// GetValue("") gives None again.
			return FormatConditionEnum.None;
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
			// The empty entry is appended after the sorted texts so it sits last, and it lets the
			// user choose None, because exclusive values rule out typing an empty value.
			oCollection.Add ("");
			return new TypeConverter.StandardValuesCollection (oCollection);
		}
	}
}
