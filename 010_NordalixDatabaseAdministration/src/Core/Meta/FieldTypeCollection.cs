using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Nordalix.Database.Administration.Core.Meta
{
	/// <summary>
	/// Collection of FieldTypes indexed by both Name and ID.
	/// </summary>
	[DataContract(IsReference = true)]
	public class FieldTypeCollection
	{
		/// <summary>
		/// This list is the serialized state; Count, lookups and enumeration all read it directly.
		/// </summary>
		[DataMember]
		internal List<FieldType> _items = new List<FieldType>();

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldTypeCollection" /> class.
		/// </summary>
		///----------------------------------------------------------------------------------
		internal FieldTypeCollection()
		{
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Number of fields in the collection.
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
		/// Add the given item
		/// </summary>
		///----------------------------------------------------------------------------------
		internal void Add(FieldType item)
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
		/// Gets whether or not a field with the given name or ID exists.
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
		public List<FieldType>.Enumerator GetEnumerator()
		{
			// Calling Add while iterating makes the enumerator throw on its next step.
			return _items.GetEnumerator();
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Gets the field with the given name or ID.
		/// </summary>
		/// <param name="key">Can be a Name or a ID value</param>
		///----------------------------------------------------------------------------------
		public FieldType Lookup(object key)
		{
			if (key == null)
			{
				return null;
			}

			// This is a linear scan calling Equals on each item, so the key may be an int, numeric
			// text or a name. SingleOrDefault throws InvalidOperationException when more than one
			// item matches, for example two names that differ only by case.
			return _items.SingleOrDefault(i => i.Equals(key));
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Converts the FieldTypeCollection to a List.
		/// </summary>
		///----------------------------------------------------------------------------------
		public List<FieldType> ToList()
		{
			// This returns the backing list itself, so changes to it change the collection until
			// the next OrderBy replaces that list.
			return _items;
		}

		///----------------------------------------------------------------------------------
		/// <summary>
		/// Sort items by the given property.
		/// </summary>
		///----------------------------------------------------------------------------------
		public void OrderBy(Func<FieldType, string> keySelector)
		{
			// This builds a new list rather than sorting in place. Items with equal keys keep
			// their relative order.
			_items = _items.OrderBy(keySelector).ToList();
		}

	}
}
