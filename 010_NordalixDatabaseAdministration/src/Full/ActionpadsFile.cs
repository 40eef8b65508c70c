using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Represents an ActionPads file.
    /// </summary>
    public class ActionpadsFile : File
    {
        /// <summary>
        /// Binds to the first "file" element of this file type in the file structure. If there is
        /// none, a new id is reserved and the file starts as New.
        /// </summary>
        internal ActionpadsFile(Database database)
            : base(database, null)
        {
            // Find previous actionpads file element if exists.
            var ownerElements = from e in this.Database.FileStructure.Elements("file")
                                where e.GetAttributeValueInt("filetype", 0) == this.FileTypeId
                                select e;

            XElement ownerElement = null;
            // With several matching elements, the first one in document order wins, the same
            // choice as a single match.
            if (ownerElements.Count() > 1)
            {
                ownerElement = ownerElements.FirstOrDefault();
            }
            else if (ownerElements.Count() == 1)
            {
                ownerElement = ownerElements.ElementAt(0);
            }

            if (ownerElement != null)
            {
                this.OwnerElement = ownerElement;
                this.Id = ownerElement.GetAttributeValueInt("idfile", 0);
                // An existing element makes the state Undefined, not New, so the file is not
                // treated as a pending insert.
                this.State = ItemState.Undefined;
            }
            else
            {
                this.Id = IdProvider.GetNextId();
                this.State = ItemState.New;
            }            
        }

        /// <summary>
        /// Data is not cached, so each read of Data reflects the current content. The State getter
        /// depends on that.
        /// </summary>
        protected override bool CacheData
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the default ActionPad.
        /// </summary>
        /// <value>The default ActionPad.</value>
        public string DefaultActionpad
        {
            get { return this.GetAttribute("defaultactionpad"); }
            set { this.SetAttribute("defaultactionpad", value); }
        }

        /// <summary>
        /// Gets or sets the external URL.
        /// </summary>
        /// <value>
        /// The external URL.
        /// </value>
        public string ExternalUrl
        {
            get { return this.GetAttribute("externalurl"); }
            set { this.SetAttribute("externalurl", value); }
        }

        /// <summary>
        /// Gets the file type id.
        /// </summary>
        /// <value>
        /// The file type id.
        /// </value>
        protected override int FileTypeId
        {
            get { return 123; }
        }

        /// <summary>
        /// Gets or sets the overview ActionPad.
        /// </summary>
        /// <value>The overview ActionPad.</value>
        public string OverviewActionpad
        {
            get { return this.GetAttribute("overviewactionpad"); }
            set { this.SetAttribute("overviewactionpad", value); }
        }

        public string Path
        {
            get { return this.GetAttribute("path"); }
            set { this.SetAttribute("path", value); }
        }

        public override ItemState State
        {
            get
            {
                var state = base.State;

                // Some ugliness is necessary to handle the fact that 
                // ActionPads files already exists when the database is created, 
                // and that they also have data files, but (typically) no entry 
                // in the outer fileCatalog element. 
                // Therefore, it's necessary to check whether the data of a pre-existing 
                // file has actually changed.
                if (state == ItemState.New &&
                    this.Data.Length == 0)
                {
                    state = ItemState.Undefined;
                }

                return state;
            }

            internal set
            {
                base.State = value;
            }
        }

        protected override bool FinalizeLoadedAttribute(Attribute attribute)
        {
            var isFinalized = base.FinalizeLoadedAttribute(attribute);

            // Special handling for the ActionPads guid attribute ...
            if (isFinalized && 
                base.State == ItemState.New &&
                string.Compare(attribute.Metadata.Name, "guid", true) == 0)
            {
                attribute.SetValue(string.Empty, false);
            }

            return isFinalized;
        }

        /// <summary>
        /// Gets the owner element.
        /// </summary>
        /// <returns>The owner element.</returns>
        private XElement GetOwnerElement()
        {
            var ownerElements = from e in this.Database.FileStructure.Elements("file")
                                where e.GetAttributeValueInt("filetype", 0) == this.FileTypeId
                                select e;

            // Returns the first element of this file type, or null when the structure has none.
            if (ownerElements.Count() > 0)
            {
                return ownerElements.ElementAt(0);
            }

            return null;
        }

        internal override void Refresh(XElement element)
        {
            // Special handling for the ActionPads file
            // that already exists when the database is created ...
            if (this.State == ItemState.New ||
                this.State == ItemState.Modified)
            {                
                // GetOwnerElement may return null when no element of this type exists yet. Null is
                // handed to the base refresh as it is.
                base.Refresh(this.GetOwnerElement());
            }
        }
    }    
}
