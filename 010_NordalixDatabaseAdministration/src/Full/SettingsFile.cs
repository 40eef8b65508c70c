/*
 * Represents a database's single settings file, a File with no owning collection. On construction
 * it searches the database file structure for the element of its file type. If it finds one, it
 * adopts that element's id; if not, it takes a fresh id and starts as New. While the file is New,
 * loaded attributes are given fixed defaults, and Refresh finds the owner element again instead of
 * using the one passed in.
 */
using System.Linq;
using System.Xml.Linq;

using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class SettingsFile : File
    {
        internal SettingsFile(Database database)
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
                // No matching element exists, so a fresh id is taken from IdProvider and the file
                // starts out New.
                Id = IdProvider.GetNextId();
                State = ItemState.New;
            }
        }

        protected override int FileTypeId
        {
            get { return 122; }
        }

        public override ItemState State
        {
            get
            {
                var state = base.State;
                // A New file whose Data is empty reports Undefined. For example, a freshly built
                // settings file with zero bytes of data is not shown as New, and Refresh also
                // skips it.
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
            // This tests base.State, not the overridden State, so the defaults still apply while
            // Data is empty.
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
                    attribute.SetValue("Settings", false);
                    return attributeLoaded;
                }
            }

            return attributeLoaded;
        }

        private XElement GetOwnerElement()
        {
            var filesOfThatType =
                this.Database.FileStructure
                .Elements("file")
                .Where(e => e.GetAttributeValueInt("filetype") == this.FileTypeId);
            // When several files have this type, only the one named Settings (case-insensitive) is
            // chosen, or null if none has that name. A single file is chosen whatever its name.
            if (filesOfThatType.Count() > 1)
            {
                return filesOfThatType
                    .FirstOrDefault(
                        e =>
                        string.Compare(e.GetAttributeValueString("name"), "Settings", true) == 0);
            }
            else if (filesOfThatType.Count() == 1)
            {
                return filesOfThatType.ElementAt(0);
            }

            return null;
        }

        internal override void Refresh(XElement element)
        {
            // The element argument is ignored. The owner element is looked up again, and only for
            // files that report New or Modified.
            if (State == ItemState.New || State == ItemState.Modified)
            {
                base.Refresh(GetOwnerElement());
            }
        }
    }
}
