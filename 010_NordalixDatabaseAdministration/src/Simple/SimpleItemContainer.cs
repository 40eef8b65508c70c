/*
 * Keeps a working list of items of mixed types, where adding an item first removes any equal items
 * already held. Callers pull items out by type, with subclasses included, and by state (deleted,
 * or new and modified), optionally detaching them from the list. An item can also be looked up by
 * owner and id. The list is a public field, so outside code can change it directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    public class SimpleItemContainer
    {
        public bool IsEmpty
        {
            get
            {
                return _items.Count == 0;
            }
        }

        public void AddItem( SimpleItem item )
        {
            if (item != null)
            {
                // Equality is whatever SimpleItem.Equals defines. The new instance replaces the
                // earlier equal ones and ends up last in the list.
                var range = _items.Where( i => i.Equals( item ) );

                if (range.Count() > 0)
                {
                    // Matches are copied to a list first, so the removals do not change _items
                    // while the query is still reading it.
                    range.ToList().ForEach( i => { _items.Remove( i ); } );
                }

                _items.Add( item );
            }
        }


        public void AddItems( SimpleItemCollection<SimpleItem> items )
        {
            if (items == null)
            {
                return;
            }

            items.ToList().ForEach( i => AddItem( i ) );
        }

        public void AddItems( List<SimpleItem> items )
        {
            if (items == null)
            {
                return;
            }

            items.ForEach( i => AddItem( i ) );
        }

        public void AddItems( SimpleItem[] items )
        {
            if (items == null)
            {
                return;
            }

            items.ToList().ForEach( i => AddItem( i ) );
        }

        /// <summary>
        /// Removes and returns every item whose runtime type is the given type or derives from it.
        /// </summary>
        internal List<SimpleItem> DetachItems( Type type )
        {
            var range = _items.Where( i => IsSameType( i.GetType(), type ) ).ToList();

            range.ForEach( d => { _items.Remove( d ); } );

            return range;
        }

        /// <summary>
        /// Walks the BaseType chain recursively. For a RelationField against Field, the types
        /// differ, but RelationField's base is Field, so the result is true. Interfaces are not
        /// considered, and the walk ends false once BaseType is null.
        /// </summary>
        internal bool IsSameType( Type type, Type referenceType )
        {
            if (type == referenceType)
            {
                return true;
            }

            if (type.BaseType != null && IsSameType( type.BaseType, referenceType ))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Enumerates the live list, so adding or removing items during the loop throws.
        /// </summary>
        public List<SimpleItem>.Enumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public List<SimpleItem> GetDeletedItems( Type type, bool detach )
        {
            var range = _items.Where( i => IsSameType( i.GetType(), type ) && i.State == ItemState.Deleted ).ToList();

            if (detach)
            {
                range.ForEach( i => { _items.Remove( i ); } );
            }

            return range;
        }

        public SimpleItem GetItem( string owner, int id )
        {
            // Matches the id exactly and the owner case-insensitively in the current culture.
            // Returns null when nothing matches.
            return _items.FirstOrDefault( i => i.Id == id && String.Compare( i.Owner, owner, StringComparison.CurrentCultureIgnoreCase ) == 0 );
        }

        /// <summary>
        /// Only New and Modified items qualify, while Normal and Deleted items are skipped. With
        /// detach set, the matches are also taken out of the container.
        /// </summary>
        public List<SimpleItem> GetNewOrModifiedItems( Type type, bool detach )
        {
            var range = _items.Where( i =>
            {
                if (!IsSameType( i.GetType(), type ))
                {
                    return false;
                }

                switch (i.State)
                {
                    case ItemState.New:
                    case ItemState.Modified:
                        return true;

                    default:
                        return false;
                }
            } ).ToList();

            if (detach)
            {
                range.ForEach( i => { _items.Remove( i ); } );
            }

            return range;
        }

        public void RemoveItem( SimpleItem item )
        {
            if (item != null && _items.Contains( item ))
            {
                _items.Remove( item );
            }
        }

        public void RemoveItems( SimpleItemCollection<SimpleItem> items )
        {
            if (items != null)
            {
                // Enumerating the collection iterates a copy of its items, so nothing here
                // modifies the list being read.
                foreach (SimpleItem item in items)
                {
                    RemoveItem( item );
                }
            }
        }

        public SimpleItem[] ToArray()
        {
            return _items.ToArray();
        }

        public List<SimpleItem> ToList()
        {
            return _items.ToList();
        }

        public List<SimpleItem> _items = new List<SimpleItem>();
    }
}
