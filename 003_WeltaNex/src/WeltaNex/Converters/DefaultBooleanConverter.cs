using WeltaNex.Utils; 
using DevExpress.Utils; 
using System; 
using System.Collections.Specialized; 
using System.ComponentModel; 
using System.Text;
namespace WeltaNex.Converters
{
	/// <summary>
	/// Three-state yes/no/default drop-down; the list order is fixed rather than sorted so Default
	/// comes first.
	/// </summary>
	class DefaultBooleanConverter : TypeConverter
	{
		public DefaultBooleanConverter ()
		{
		}

		/// <summary>
		/// Convert the internal type to human readable text.
		/// </summary>
		/// <param name="nValue"></param>
		/// <returns></returns>
		public static string GetText (DefaultBoolean nValue)
		{
			switch ( nValue )
			{
				case DefaultBoolean.True:
					return AddinLocalizer.GetString ("True", "DefaultBoolean");
				case DefaultBoolean.False:
					return AddinLocalizer.GetString ("False", "DefaultBoolean");
				default:
					return AddinLocalizer.GetString ("Default", "DefaultBoolean");
			}
		}

		/// <summary>
		/// Convert human readable single value into internal value.
		/// If the text is not recognised, it returns the default enumerator value.
		/// </summary>
		/// <param name="sText"></param>
		/// <returns></returns>
		public static DefaultBoolean GetValue (string sText)
		{
			// String.Compare here is culture-sensitive and case-sensitive, unlike the ordinal ==
			// used by the other converters.
			if ( 0 == String.Compare (AddinLocalizer.GetString ("True", "DefaultBoolean"), sText) )
			{
				return DefaultBoolean.True;
			}
			else if ( 0 == string.Compare (AddinLocalizer.GetString ("False", "DefaultBoolean"), sText) )
			{
				return DefaultBoolean.False;
			}
			// Any unrecognised text, including null, maps to Default.
			return DefaultBoolean.Default;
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
			// Must list the same three texts GetText can return, or a current value would not
			// appear in the exclusive list.
			return new TypeConverter.StandardValuesCollection (new StringCollection ()
			{
					AddinLocalizer.GetString( "Default", "DefaultBoolean"),
					AddinLocalizer.GetString ("True", "DefaultBoolean"),
					AddinLocalizer.GetString ("False", "DefaultBoolean")
			});
		}
	}
}
