using System.Runtime.Serialization;
using System.Collections.Generic;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// Represents a Relation in ldadmin.
	/// </summary>
	[DataContract(IsReference = true)]
	public class Relation : AttributedItem
	{
		/// <summary>
		/// Both fields are mandatory; a relation carries no template.
		/// </summary>
		internal Relation(int id, Dictionary<string, Core.Attribute> attributes, RelationField field1, RelationField field2) : base(attributes, null)
		{
			if (field1 == null)
			{
				throw new ArgumentRequiredException("field1");
			}
			if (field2 == null)
			{
				throw new ArgumentRequiredException("field2");
			}

			Id = id;
			// A negative id marks an item not yet saved; any other id counts as loaded from the
			// database.
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
			Field1 = field1;
			Field2 = field2;
		}

		[DataMember]
		/// <summary>
		/// Gets a <see cref="RelationField"/> from the relation.
		/// </summary>
		public RelationField Field1 { get; internal set; }

		[DataMember]
		/// <summary>
		/// Gets a <see cref="RelationField"/> from the relation.
		/// </summary>
		public RelationField Field2 { get; internal set; }
	}
}
