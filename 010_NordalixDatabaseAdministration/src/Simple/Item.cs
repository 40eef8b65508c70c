using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// An item known by its Id only, as ItemCollection keys it.
	/// </summary>
	[DataContract(IsReference = true)]
	public class Item
	{
		[DataMember]
		public int Id { get; internal set; }
	}
}
