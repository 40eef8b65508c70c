using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// A security group; a negative id marks a group not yet stored, so it starts as New.
	/// </summary>
	[DataContract(IsReference = true)]
	public class Group : AttributedItem, IGroup
	{
		internal Group(int id, Dictionary<string, Core.Attribute> attributes, Template template)
			: base(attributes, template)
		{
			Id = id;
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		public string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}
	}
}
