/*
 * Represents a file-catalog entry of file type 111. It passes its arguments to the base file,
 * refuses a missing collection, and reads and writes the "name" attribute.
 */
using System;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A filter file (file type 111).
    /// </summary>
    public class Filter : File
    {
        internal Filter(Database database, FilterCollection collection)
            : base(database, collection)
        {
            if (collection == null)
            {
                throw new ArgumentException("collection must be specified.");
            }
        }

        internal Filter(Database database, FilterCollection collection, XElement element)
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
            // FileCollection and the base File both select and write files by this number.
            get { return 111; }
        }
    }
}
