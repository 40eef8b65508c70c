/*
 * Represents a file-catalog entry of file type 113. It passes the database, its collection and,
 * when loading, the stored element to the base file, refuses a missing collection, and reads and
 * writes the "name" attribute.
 */
using System;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A document template file (file type 113).
    /// </summary>
    public class DocumentTemplate : File
    {
        internal DocumentTemplate(Database database, DocumentTemplateCollection collection)
            : base(database, collection)
        {
            // The base constructor has already assigned an id and the New state before this check
            // runs, so a null collection fails only after that.
            if (collection == null)
            {
                throw new ArgumentException("collection must be specified.");
            }
        }

        internal DocumentTemplate(Database database, DocumentTemplateCollection collection, XElement element)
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
            get { return 113; }
        }
    }
}
