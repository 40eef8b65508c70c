/*
 * Holds the files of one file type, built from the file structure's "file" elements whose filetype
 * matches the subclass's FileTypeId. Each element becomes an item through the subclass's
 * CreateItem. Lookups go by id or by case-insensitive name, and Refresh brings the list in line
 * with the server while keeping existing item objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// The files of one file type, from the &lt;file&gt; elements of the file structure.
    /// </summary>
    public abstract class FileCollection<T> : IAttributedItemCollection
        where T : File
    {
        protected static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(FileCollection<T>));

        protected FileCollection(Database database)
        {
            if (database == null)
            {
                throw new ArgumentException("database must be specified.");
            }

            Database = database;
            Items = new List<T>();
            // The file structure is read while the constructor runs, so a subclass's FileTypeId
            // must not depend on its own constructor's state.
            Items.AddRange(Elements().Select(e => CreateItem(e)));
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public Database Database { get; private set; }

        protected abstract int FileTypeId { get; }

        protected List<T> Items { get; private set; }

        public List<T>.Enumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public T Lookup(int id)
        {
            // Returns null when no item has the id.
            return Items.FirstOrDefault(f => f.Id == id);
        }

        public virtual T Lookup(string key)
        {
            // Names are compared ignoring case; the first match wins.
            return Items.FirstOrDefault(f => String.Compare(f.GetAttribute("name"), key, true) == 0);
        }

        /// <summary>
        /// Takes the file elements as the server now has them.
        /// </summary>
        public void Refresh()
        {
            var items = new List<T>();
            foreach (XElement element in Elements())
            {
                // Existing items are refreshed in place, so references held elsewhere stay valid;
                // ids not yet known become new items.
                T item = Lookup(element.GetAttributeValueInt("idfile", 0));
                if (item != null)
                {
                    item.Refresh(element);
                }
                else
                {
                    item = CreateItem(element);
                }
                items.Add(item);
            }
            // Items absent from the server's elements are dropped, and the list follows the
            // server's element order.
            Items.Clear();
            Items.AddRange(items);
        }

        public T[] ToArray()
        {
            return Items.ToArray();
        }

        protected abstract T CreateItem(XElement element);

        void IAttributedItemCollection.Remove(AttributedItem item)
        {
            // An item that is not a T becomes null, so nothing is removed.
            Items.Remove(item as T);
        }

        private IEnumerable<XElement> Elements()
        {
            // A file element without a filetype counts as type 0; ToArray takes the matching
            // elements at the time of the call.
            return Database.FileStructure.Elements("file").Where(e => e.GetAttributeValueInt("filetype", 0) == FileTypeId).ToArray();
        }
    }
}
