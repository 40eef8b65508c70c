using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// Items are keyed by Id, so each Id appears at most once.
	/// </summary>
	[DataContract]
	public class ItemCollection<T> where T : Item
    {
		[DataMember]
		private Dictionary<int, T> _items = new Dictionary<int, T>();

		public ItemCollection() { }

		public int Count
		{
			get { return _items.Count; }
		}

		protected Dictionary<int, T> Items
		{
			get { return _items; }
		}

		public T Add(T item)
		{
			if (item == null)
			{
				throw new ArgumentException("item must be specified");
			}

			// Adding an item with an existing Id keeps the stored item and returns the argument,
			// not the stored one.
			if (_items.ContainsKey(item.Id) == false)
			{
				_items.Add(item.Id, item);
			}
			return item;
		}

		public void Clear()
		{
			_items.Clear();
		}

		/// <summary>
		/// Gets an enumerator for the collection. For internal use only.
		/// </summary>
		public List<T>.Enumerator GetEnumerator()
		{
			// Enumerates a snapshot list, so the collection can be changed while iterating.
			return _items.Values.ToList<T>().GetEnumerator();
		}

		/// <summary>
		/// Lookup a specific item.
		/// </summary>
		/// <param name="key">The ID of the item to lookup.</param>
		public T Lookup(object key)
		{
			if (key != null)
			{
				// An item argument is looked up by its Id, which may return a different instance
				// with that Id.
				if (key is T)
				{
					return this.Lookup((key as T).Id);
				}
				else
				{
					int id = 0;
					// Any other key is matched through its text, so "12" and 12 find the same
					// item; unparsable keys give null.
					if (Int32.TryParse(key.ToString(), out id))
					{
						return this.Lookup(id);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Lookup a specific item.
		/// </summary>
		/// <param name="key">The ID of the item to lookup.</param>
		public T Lookup(int key)
		{
			T item;
			_items.TryGetValue(key, out item);
			return item;
		}

		/// <summary>
		/// Remove a specific item from the collection.
		/// </summary>
		/// <param name="key">The ID of the <see cref="T"/> to remove.</param>
		public virtual void Remove(object key)
		{
			// Unknown or null keys are ignored.
			var item = Lookup(key);
			if (item != null)
			{
				_items.Remove(item.Id);
			}
		}
	}
}
