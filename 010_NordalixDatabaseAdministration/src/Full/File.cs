using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Meta;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A file of the file catalog (&lt;file idfile filetype name&gt;); its content is read by id
    /// through the database component and sent as base64 text of its batch element.
    /// </summary>
    public abstract class File : AttributedItem
    {
        private byte[] _data;

        protected File(Database database, object collection)
            : base(database, collection)
        {
            Id = IdProvider.GetNextId();
            State = ItemState.New;
        }

        protected File(Database database, object collection, XElement element)
            : base(database, collection)
        {
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            OwnerElement = element;
            Id = element.GetAttributeValueInt("idfile", 0);
            State = ItemState.Undefined;
        }

        /// <summary>
        /// The content; read from the server on first use (and again each time unless
        /// <see cref="CacheData"/>). Setting it marks a stored file Modified.
        /// </summary>
        public byte[] Data
        {
            get
            {
                if (_data != null)
                {
                    return _data;
                }
                byte[] data = null;
                if (Id > 0)
                {
                    using (var database = new LdcDatabase(Database.SessionId, Database.Server))
                    {
                        data = database.GetFile(Id);
                    }
                }
                data = data ?? new byte[0];
                if (CacheData)
                {
                    _data = data;
                }
                return data;
            }
            set
            {
                _data = value ?? new byte[0];
                if (base.State == ItemState.Undefined)
                {
                    State = ItemState.Modified;
                }
            }
        }

        public FileType FileType
        {
            get { return Database.FileTypes.Lookup(FileTypeId); }
        }

        public override AttributeMetadataKey MetadataKey
        {
            get { return new AttributeMetadataKey("file"); }
        }

        public override string Owner
        {
            get { return "file"; }
        }

        protected virtual bool CacheData
        {
            get { return true; }
        }

        protected abstract int FileTypeId { get; }

        /// <summary>
        /// Adds the file type, and the content when it was set or read.
        /// </summary>
        protected override bool FinalizeUpdateXml(XElement element)
        {
            if (_data != null && State != ItemState.Deleted)
            {
                element.Add(Convert.ToBase64String(_data));
            }
            else if (State == ItemState.Modified && !element.HasAttributes)
            {
                return false;
            }
            element.SetAttributeValue("filetype", FileTypeId);
            element.SetAttributeValue("idfile", Id);
            return true;
        }

        internal override void Refresh(XElement element)
        {
            base.Refresh(element);
            _data = null;
        }
    }
}
