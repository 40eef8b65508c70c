using System.Collections.Generic;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// A user; a negative id marks a user not yet stored, so it starts as New.
	/// </summary>
	[DataContract(IsReference = true)]
	public class User : AttributedItem, IUser
	{
		internal User(int id, Dictionary<string, Core.Attribute> attributes, Template template)
			: base(attributes, template)
		{
			Id = id;
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		public string Username
		{
			get { return GetAttribute("username"); }
			set { SetAttribute("username", value); }
		}
	}
}
