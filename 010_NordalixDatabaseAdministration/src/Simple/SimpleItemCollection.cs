using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    /// <summary>
    /// Items are looked up by Id; Add skips an item whose Id already belongs to an item of the same
    /// type.
    /// </summary>
    [DataContract]
    public class SimpleItemCollection<T> where T : SimpleItem
    {
        public SimpleItemCollection() { }

        internal SimpleItemCollection( T[] range )
        {
            // No duplicate check here, unlike Add(T).
            if (range != null && range.Length > 0)
            {
                _items.AddRange( range );
            }
        }
        #region Properties

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        public T this[int index]
        {
            get
            {
                // Throws IndexOutOfRangeException for an index below 0 or at or beyond Count.
                if (index < 0 || index >= Items.Count)
                {
                    throw new IndexOutOfRangeException();
                }

                return Items.ElementAt( index );
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
           get
            {
                return Items.Count;
            }
        }
        #endregion

        #region Internals

        [DataMember]
        internal List<T> _items = new List<T>();

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <returns>A list of objects of type T.</returns>
        internal List<T> Items
        {
            get { return _items; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public virtual T Add( T item )
        {
            if (item == null)
            {
                throw new ArgumentException( "item must be specified" );
            }

            // An item with the same Id but another type is added alongside. For the same Id and
            // type the stored item stays, and the passed item is still returned.
            if(Lookup( item.Id ) == null || Lookup( item.Id ).GetType() != item.GetType())
            {
                _items.Add( item );
            }

            return item;
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <param name="range">Range in an array.</param>
        internal virtual void Add( T[] range )
        {
            if (range != null && range.Length > 0)
            {
                _items.AddRange( range );
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public List<T>.Enumerator GetEnumerator()
        {
            // Enumerates a copy, so the collection can change inside a foreach.
            return _items.ToList().GetEnumerator();
        }

        /// <summary>
        /// Gets the item mapped to the specified key in this collection.
        /// </summary>
        /// <param name="key">The key whose item to get.</param>
        /// <returns>The item mapped to the specified key.</returns>
        /// <exception cref="InvalidOperationException">If the collection contains more than one element with the specified key.</exception>
        public T Lookup( int key )
        {
            // Once two items share an Id, this throws InvalidOperationException, so Add and Remove
            // for that Id throw too.
            return _items.SingleOrDefault( i => i.Id == key );
        }

        /// <summary>
        /// Removes the item with the specified key.
        /// </summary>
        /// <param name="key">The key of the item to remove.</param>
        public virtual void Remove( int key )
        {
            var item = Lookup( key );

            if (item != null)
            {
                _items.Remove( item );
            }
        }

        /// <summary>
        /// Cast the collection to a list.
        /// </summary>
        /// <returns>
        /// A list of objects of type T.
        /// </returns>
        public List<T> ToList()
        {
            return _items.ToList();
        }
        #endregion
    }
}
