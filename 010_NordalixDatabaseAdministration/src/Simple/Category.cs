using System.Runtime.Serialization;
using System.Collections.Generic;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// Represents a Category in ldadmin.
	/// </summary>
	[DataContract(IsReference = true)]
	public class Category : AttributedItem
	{
		/// <summary>
		/// A negative id gives a New category, otherwise Refreshed.
		/// </summary>
		internal Category(int id, Dictionary<string, Core.Attribute> attributes, Template template)
			: base(attributes, template)
		{
			Id = id;
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		[DataMember]
		/// <summary>
		/// Gets or sets a boolean that tells if the Category is shared to other databases.
		/// </summary>
		public bool IsShared { get; internal set; }
	}
}
