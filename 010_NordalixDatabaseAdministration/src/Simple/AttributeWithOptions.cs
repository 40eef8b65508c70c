/*
 * Holds one of the options that the attribute's metadata defines. Assignments are checked against
 * those options, and the attribute is notified before and after each change.
 */
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	/// <summary>
	/// Represents an Attribute that does NOT inherit from <see cref="AttributedItem"/>.
	/// </summary>
	public class AttributeWithOptions : Attribute
	{
		internal AttributeWithOptions(AttributeMetadata metadata, AttributeMetadataOption option)
			: base(metadata)
		{
			_value = option;
		}

		public override object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// "BeforeChange" is raised before any validation, so listeners hear of every
				// attempt, including rejected ones.
				NotifyPropertyChanged("BeforeChange");
				if (value is AttributeMetadataOption)
				{
					// An option object is accepted only when the metadata's option list confirms
					// it. A repeated valid option still marks the attribute dirty.
					if (Metadata.Options.IsValidOption((AttributeMetadataOption)value))
					{
						_value = (AttributeMetadataOption)value;
						IsDirty = true;
					}
				}
				else
				{
					// Other values are resolved through the option list's Lookup. An unknown value
					// leaves the current option and the dirty flag unchanged, but notifications
					// are still raised.
					if (Metadata.Options.Lookup(value) != null)
					{
						_value = Metadata.Options.Lookup(value);
						IsDirty = true;
					}
				}
				NotifyPropertyChanged(Metadata.Name);
				NotifyPropertyChanged("Value");
			}
		}

		public override string ToString()
		{
			if (_value == null)
			{
				return string.Empty;
			}
			// The text shown is the option's own Value, or an empty string when no option is held.
			return (_value as AttributeMetadataOption).Value.ToString();
		}
	}
}
