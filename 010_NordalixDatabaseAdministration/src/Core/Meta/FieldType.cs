using System;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Core.Meta
{
    /// <summary>
    /// This is us a lookup table. It is used by several main tables.
    /// </summary>
	[DataContract(IsReference = true)]
	public class FieldType
	{
		///----------------------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldType" /> class.
		/// </summary>
		///----------------------------------------------------------------------------------
		internal FieldType()
		{
		}

		/// <summary>
		/// Gets the DisplayName.
		/// </summary>
		[DataMember]
		public SystemLocaleString DisplayName { get; internal set; }

		/// <summary>
		/// Gets the ID.
		/// </summary>
		[DataMember]
		public int Id { get; internal set; }

		/// <summary>
		/// Gets IsActive.
		/// </summary>
		[DataMember]
		public bool IsActive { get; internal set; }

		/// <summary>
		/// Gets IsCreatable.
		/// </summary>
		[DataMember]
		public bool IsCreatable { get; internal set; }

		/// <summary>
		/// Gets the name of this field as it is defined in the CMC tables.
		/// </summary>
		[DataMember]
		public string Name { get; internal set; }

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Returns true if the given object is the same as the current field.
		/// </summary>
		/// <remarks>Added due to some typos in LIME templates .....</remarks>
		///----------------------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// A null key never matches, so Lookup also returns null before reaching any item.
			if (obj == null)
			{
				return false;
			}

			if (obj == this)
			{
				return true;
			}

			var field = obj as FieldType;
			if (field != null)
			{
				// Hash codes here are Id hash codes, so two instances with the same Id are equal
				// even when Name or DisplayName differ.
				return GetHashCode() == obj.GetHashCode();
			}

			var fieldId = obj as int?;
			if (fieldId != null)
			{
				return Id == (int)obj;
			}

			// Any other key is matched by its text. Text that parses as an integer is compared to
			// Id, so "7" matches Id 7 and a Name made only of digits is never found by name.
			var value = 0;
			if (int.TryParse(obj.ToString(), out value))
			{
				return Id == value;
			}

			// The name match ignores case and uses the invariant culture.
			return string.Compare(obj.ToString(), Name, StringComparison.InvariantCultureIgnoreCase) == 0;
		}

		///----------------------------------------------------------------------------------
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Gets the default display name.
		/// </summary>
		///----------------------------------------------------------------------------------
		public string DefaultDisplayName
		{
			get 
			{
				// The default is always the en_us entry, whatever the current culture.
				return DisplayName.GetString("en_us");
			}
		}
	}
}
