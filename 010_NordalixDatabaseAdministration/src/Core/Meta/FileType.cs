using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Core.Meta
{

    /// <summary>
    /// This is us a lookup table. It is used by several main tables.
    /// </summary>
	[DataContract(IsReference = true)]
	public class FileType
	{
		///----------------------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="FileType" /> class.
		/// </summary>
		///----------------------------------------------------------------------------------
		internal FileType()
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
		/// Gets IsCached.
		/// </summary>
		[DataMember]
		public bool IsCached { get; internal set; }

		/// <summary>
		/// Gets IsInStructure.
		/// </summary>
		[DataMember]
		public bool IsInStructure { get; internal set; }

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
			if (obj == null)
			{
				return false;
			}

			if (obj is FileType)
			{
				// Another FileType matches only when it is the same instance, because the object
				// default compares references. Unlike GetHashCode, this ignores Id.
				return base.Equals(obj);
			}

			// Only a boxed int takes this branch; other numeric types such as long fall through to
			// the text comparison below.
			if (obj.GetType() == typeof(int))
			{
				return Id == (int)obj;
			}

			// Text that parses as an integer is compared to Id, so a Name made only of digits is
			// never matched by name.
			int value = 0;
			if (int.TryParse(obj.ToString(), out value))
			{
				return value == Id;
			}

			// The name match ignores case and uses the invariant culture.
			return string.Compare(obj.ToString(), Name, StringComparison.InvariantCultureIgnoreCase) == 0;
		}

		///----------------------------------------------------------------------------------
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
