/*
 * Holds a Policy as the value of an attribute. Assignments are type-checked, a changed value marks
 * the attribute dirty, and the value is written out as the policy Id.
 */
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class AttributePolicy : Attribute
	{
		internal AttributePolicy(AttributeMetadata metadata, Policy policy)
			: base(metadata)
		{
			_value = policy;
		}

		public override object Value
		{
			get { return _value; }
			set
			{
				if (value != null && !(value is Policy))
				{
					throw new System.ArgumentException("value must be of type 'Nordalix.Database.Administration.Simple.IPolicy'.");
				}

				// The attribute is marked dirty only when the new value differs, or when no policy
				// was held before.
				if (_value == null || !_value.Equals(value))
				{
					_value = value as Policy;
					IsDirty = true;
				}
				// The "Value" notification is raised on every assignment, even when nothing
				// changed.
				NotifyPropertyChanged("Value");
			}
		}

		/// <summary>
		/// With no policy, the text of the metadata default is used.
		/// </summary>
		public override string ToString()
		{
			if (_value == null)
			{
				return Metadata.DefaultValue.ToString();
			}
			else
			{
				return (_value as Policy).Id.ToString();
			}
		}
	}
}
