using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Lets an item leave the collection it belongs to.
    /// </summary>
    internal interface IAttributedItemCollection
    {
        void Remove(AttributedItem item);
    }

    /// <summary>
    /// The items of one kind, looked up by id, name, template or any of these as an object.
    /// </summary>
    public abstract class AttributedItemCollection<T> : IAttributedItemCollection
        where T : AttributedItem
    {
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(AttributedItemCollection<T>));

        protected object _itemsLock = new object();

        protected AttributedItemCollection(Database database)
        {
            Database = database;
            Items = new List<T>();
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public Database Database { get; private set; }

        protected List<T> Items { get; private set; }

        public List<T>.Enumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        internal void Insert(T item)
        {
            if (item != null && !Items.Contains(item))
            {
                Items.Add(item);
            }
        }

        public T Lookup(int id)
        {
            return Items.FirstOrDefault(i => i.Id == id);
        }

        /// <summary>
        /// The item that an earlier apply of the template (by its name) created.
        /// </summary>
        public T Lookup(Template template)
        {
            if (template == null)
            {
                return null;
            }
            return Items.FirstOrDefault(i => i.Template != null && String.Compare(i.Template.Name, template.Name, true) == 0);
        }

        /// <summary>
        /// Looks up by the "name" attribute, ignoring case.
        /// </summary>
        public virtual T Lookup(string key)
        {
            return Items.FirstOrDefault(i => String.Compare(i.GetAttribute("name"), key, true) == 0);
        }

        /// <summary>
        /// Looks up by an item of this collection, any item or simple item (by its id), a number,
        /// or a name.
        /// </summary>
        public virtual T Lookup(object key)
        {
            if (key == null)
            {
                return null;
            }
            if (key is AttributedItem)
            {
                return Lookup(((AttributedItem)key).Id);
            }
            if (key is SimpleItem)
            {
                return Lookup(((SimpleItem)key).Id);
            }
            if (key is int)
            {
                return Lookup((int)key);
            }
            int id;
            if (Int32.TryParse(key.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return Lookup(id);
            }
            return Lookup(key.ToString());
        }

        public T[] ToArray()
        {
            return Items.ToArray();
        }

        void IAttributedItemCollection.Remove(AttributedItem item)
        {
            Items.Remove(item as T);
        }

        protected abstract T ProvideItemFromElement(XElement element);

        public abstract void Refresh();

        /// <summary>
        /// Takes the elements as the server now has them: known items are refreshed in place, new
        /// ones created, and those the server no longer has are dropped.
        /// </summary>
        protected void Refresh(IEnumerable<XElement> elements)
        {
            lock (_itemsLock)
            {
                var items = new List<T>();
                foreach (XElement element in elements)
                {
                    T item = ProvideItemFromElement(element);
                    if (item != null && !items.Contains(item))
                    {
                        items.Add(item);
                    }
                }
                Items.Clear();
                Items.AddRange(items);
            }
        }
    }
}
