/*
 * Holds a User as the value of an attribute. Assignments are type-checked, a changed value marks
 * the attribute dirty, and the value is written out as the user Id. No property-change
 * notification is raised here.
 */
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class AttributeUser : Attribute
	{
		internal AttributeUser(AttributeMetadata metadata, User user)
			: base(metadata)
		{
			_value = user;
		}

		public override object Value
		{
			get { return _value; }
			set
			{
				if (value != null && !(value is User))
				{
					throw new System.ArgumentException("value must be of type 'Nordalix.Database.Administration.Simple.User'.");
				}

				// The same rule as the other reference attributes applies: while no user is held,
				// any assignment marks the attribute dirty.
				if (_value == null || !_value.Equals(value))
				{
					_value = value as User;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Without a user, the text of the metadata default stands in for the Id.
		/// </summary>
		public override string ToString()
		{
			if (_value == null)
			{
				return Metadata.DefaultValue.ToString();
			}
			else
			{
				return (_value as User).Id.ToString();
			}
		}
	}
}
