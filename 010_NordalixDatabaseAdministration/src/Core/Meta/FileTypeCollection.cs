using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Core.Meta
{
	/// <summary>
	/// Collection of FileTypes indexed by both Name and ID.
	/// </summary>
	[DataContract(IsReference = true)]
	public class FileTypeCollection
	{
		/// <summary>
		/// This list is the serialized state; Count, lookups and enumeration all read it directly.
		/// </summary>
		[DataMember]
		internal List<FileType> _items = new List<FileType>();

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="FileTypeCollection" /> class.
		/// </summary>
		///----------------------------------------------------------------------------------
		internal FileTypeCollection()
		{
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Number of file types in the collection.
		/// </summary>
		///----------------------------------------------------------------------------------
		public int Count
		{
			get
			{
				return _items.Count;
			}
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Add the given file type
		/// </summary>
		///----------------------------------------------------------------------------------
		internal void Add(FileType item)
		{
			// Null items and items whose Id is already present are dropped silently, so Ids stay
			// unique. Names are not checked here.
			if (item != null && Lookup(item.Id) == null)
			{
				_items.Add(item);
			}
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Gets whether or not a file type with the given name or ID exists.
		/// </summary>
		/// <param name="key">Can be a Name or a ID value</param>
		///----------------------------------------------------------------------------------
		public bool Exists(object key)
		{
			return Lookup(key) != null;
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Allows for easy iteration over the collection.
		/// </summary>
		///----------------------------------------------------------------------------------
		public List<FileType>.Enumerator GetEnumerator()
		{
			// Calling Add while iterating makes the enumerator throw on its next step.
			return _items.GetEnumerator();
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Gets the file type with the given name or ID.
		/// </summary>
		/// <param name="key">Can be a Name or a ID value</param>
		///----------------------------------------------------------------------------------
		public FileType Lookup(object key)
		{
			if (key == null)
			{
				return null;
			}

			// This is a linear scan calling Equals on each item, so the key may be an int, numeric
			// text or a name. SingleOrDefault throws InvalidOperationException when more than one
			// item matches, for example two names differing only by case.
			return _items.SingleOrDefault(i => i.Equals(key));
		}
	}
}
