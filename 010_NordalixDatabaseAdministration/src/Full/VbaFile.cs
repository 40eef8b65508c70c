/*
 * Represents a database's single VBA file, a File with no owning collection. On construction it
 * finds its XML element in the database file structure by file type. If the element exists, the
 * file takes its id; if not, it gets a fresh id and starts as New. Attributes loaded while the
 * file is New receive fixed defaults, and Refresh looks up the owner element again rather than
 * using its argument.
 */
using System.Linq;
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class VbaFile : File
    {
        internal VbaFile(Database database)
            : base(database, null)
        {
            var ownerElement = GetOwnerElement();
            if (ownerElement != null)
            {
                OwnerElement = ownerElement;
                Id = ownerElement.GetAttributeValueInt("idfile");
                State = ItemState.Undefined;
            }
            else
            {
                // No element of this file type was found, so a fresh id is taken and the file
                // starts out New.
                Id = IdProvider.GetNextId();
                State = ItemState.New;
            }
        }

        /// <summary>
        /// Overrides the base setting with false for this file.
        /// </summary>
        protected override bool CacheData
        {
            get { return false; }
        }

        protected override int FileTypeId
        {
            get { return 121; }
        }

        public override ItemState State
        {
            get
            {
                var state = base.State;
                // A New file with zero-length Data reports Undefined. For example, a
                // just-constructed VBA file that holds no data is not shown as New, and Refresh
                // does nothing for it.
                if (state == ItemState.New && Data.Length == 0)
                {
                    state = ItemState.Undefined;
                }
                return state;
            }

            internal set { base.State = value; }
        }

        protected override bool FinalizeLoadedAttribute(Attribute attribute)
        {
            var attributeLoaded = base.FinalizeLoadedAttribute(attribute);
            // This checks base.State, so the defaults also apply while Data is still empty and the
            // public State reports Undefined.
            if (attributeLoaded && base.State == ItemState.New)
            {
                if (string.Compare(attribute.Metadata.Name, "guid", true) == 0)
                {
                    attribute.SetValue(string.Empty, false);
                    return attributeLoaded;
                }
                if (string.Compare(attribute.Metadata.Name, "folder", true) == 0)
                {
                    attribute.SetValue("System", false);
                    return attributeLoaded;
                }
                if (string.Compare(attribute.Metadata.Name, "name", true) == 0)
                {
                    attribute.SetValue("VBA 10.0", false);
                    return attributeLoaded;
                }
            }

            return attributeLoaded;
        }

        private XElement GetOwnerElement()
        {
            var filesOfThatType = this.Database.FileStructure.Elements("file").Where(e => e.GetAttributeValueInt("filetype") == this.FileTypeId);
            // When several files share this type, the one named VBA 10.0 (case-insensitive) is
            // chosen, or null if none matches. When there is exactly one file, it is chosen
            // whatever its name.
            if (filesOfThatType.Count() > 1)
            {
                return filesOfThatType.FirstOrDefault(e => string.Compare(e.GetAttributeValueString("name"), "VBA 10.0", true) == 0);
            }
            else if (filesOfThatType.Count() == 1)
            {
                return filesOfThatType.ElementAt(0);
            }

            return null;
        }

        internal override void Refresh(XElement element)
        {
            // The passed element is ignored. Refresh runs against a freshly looked-up owner
            // element, and only when State is New or Modified.
            if (State == ItemState.New || State == ItemState.Modified)
            {
                base.Refresh(GetOwnerElement());
            }
        }
    }
}
