/*
 * Lets a property grid expand an object into its own properties, which come from TypeDescriptor
 * with the grid's attribute filter applied.
 */
using WeltaNex.Utils; 
using System; 
using System.ComponentModel; 
namespace WeltaNex.Converters
{
	class EditableConverter : TypeConverter
	{
		public override PropertyDescriptorCollection GetProperties (ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			return TypeDescriptor.GetProperties (value, filter);
		}

		public override bool GetPropertiesSupported (ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
