/*
 * Treats a view as a File item with file type id 112 and a name attribute. Both constructors leave
 * setup to the File base and then require a collection.
 */
using System;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A view file (file type 112).
    /// </summary>
    public class View : File
    {
        internal View(Database database, ViewCollection collection)
            : base(database, collection)
        {
            // This check runs after the base constructor has already been given the collection.
            if (collection == null)
            {
                throw new ArgumentException("collection must be specified.");
            }
        }

        internal View(Database database, ViewCollection collection, XElement element)
            : base(database, collection, element)
        {
            if (collection == null)
            {
                throw new ArgumentException("collection must be specified.");
            }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        protected override int FileTypeId
        {
            get { return 112; }
        }
    }
}
