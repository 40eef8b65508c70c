/*
 * Represents a stored file item. It is built from its Id, its file type, its attributes and a
 * template, and it starts in either the New or the Refreshed state.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class File : AttributedItem
	{
		internal File(int id, FileType fileType, Dictionary<string, Core.Attribute> attributes, Template template) : base(attributes, template)
		{
			FileType = fileType;
			Id = id;
			// A negative Id marks an item that has not been stored yet. For example, -1 gives New
			// and 12 gives Refreshed.
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		[DataMember]
		/// <summary>
		/// Gets or sets the file type of the file.
		/// </summary>
		public FileType FileType { get; internal set; }
	}
}
