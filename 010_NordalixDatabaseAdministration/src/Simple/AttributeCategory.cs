/*
 * Wraps a Category as the value of an attribute. Assignments are type-checked, and a changed value
 * marks the attribute dirty and raises a "Value" notification. The category is written out as its
 * Id.
 */
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class AttributeCategory : Attribute
	{
		internal AttributeCategory(AttributeMetadata metadata, Category category)
			: base(metadata)
		{
			_value = category;
		}

		public override object Value
		{
			get { return _value; }
			set
			{
				if (value != null && !(value is Category))
				{
					throw new System.ArgumentException("value must implement 'Nordalix.Database.Administration.Simple.ICategory'.");
				}

				// Nothing happens when the new value equals the held category. While nothing is
				// held, every assignment counts as a change, even null, and marks the attribute
				// dirty.
				if (_value == null || !_value.Equals(value))
				{
					_value = value as Category;
					IsDirty = true;
					NotifyPropertyChanged("Value");
				}
			}
		}

		public override string ToString()
		{
			// With no category held, the text of the metadata default is returned instead of an
			// Id.
			if (!(_value is Category))
			{
				return Metadata.DefaultValue.ToString();
			}
			else
			{
				return (_value as Category).Id.ToString();
			}
		}
	}
}
