using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full;
using Nordalix.Database.Administration.Full.Interfaces;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Implements <see name="ISimpleBatch">ISimpleBatch</see> that should be used when
    /// executing a batch for multiple/all platforms.
    /// </summary>
    public class Batch : ISimpleBatch
    {
        #region Fields

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private List<Item> _items = new List<Item>();
        private List<object> _addedItems = new List<object>();
        private List<object> _deletedItems = new List<object>();
        private List<object> _updatedItems = new List<object>();
        private List<File> _addedFiles = new List<File>();
        private List<File> _deletedFiles = new List<File>();
        private List<File> _updatedFiles = new List<File>();
        private List<SystemFile> _addedSystemFiles = new List<SystemFile>();
        private List<SystemFile> _updatedSystemFiles = new List<SystemFile>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see name="Batch">Batch</see>
        /// class.
        /// </summary>
        /// <param name="database">
        /// The database that the batch should be executed in.
        /// </param>
        /// <exception cref="ArgumentRequiredException">
        /// Is thrown if the <paramref name="database"/> parameter is null.
        /// </exception>
        internal Batch(Database database)
        {
            if (database == null)
            {
                throw new ArgumentRequiredException("database");
            }

            this.Database = database;
            this.IsExecuted = false;
            this.RefreshIsRequired = false;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the database that the batch should be executed in.
        /// </summary>
        /// <value>
        /// The database that the batch should be executed in.
        /// </value>
        public Database Database
        {
            get;
            private set;
        }

        private bool DumpXmlOnFailure
        {
            get
            {
#if DEBUG
                return true;
#else
                return false;
#endif
            }
        }
        #endregion

        #region Methods

        private XElement CreateBatchElement(ItemState state)
        {
            XElement element = null;
            List<IBatchItem> addedBatchItems = null;

            switch (state)
            {
                case ItemState.Deleted:
                    addedBatchItems = this._deletedItems
                        .Where(i => i is IBatchItem && !(i is IDeletedMemberBatchItem))
                        .Select(i => i as IBatchItem)
                        .ToList();
                    break;
                case ItemState.Modified:
                    addedBatchItems = this._updatedItems
                        .Where(i => i is IBatchItem)
                        .Select(i => i as IBatchItem)
                        .ToList();
                    break;
                case ItemState.New:
                    addedBatchItems = this._addedItems
                        .Where(i => i is IBatchItem)
                        .Select(i => i as IBatchItem)
                        .ToList();
                    break;
            }

            if (addedBatchItems != null)
            {
                var batch = new List<XElement>();
                addedBatchItems.ForEach(i => i.CollectBatchXml(batch));
                if (batch.Count() > 0)
                {
                    element = new XElement("xml", batch.ToArray());
                }
            }

            return element;
        }

        private XElement CreateFileElement(SystemFile file)
        {
            XElement element = null;

            byte[] data = file.GetData();
            if (data != null && data.Length > 0)
            {
                // Thanks to this post on stackoverflow:
                // http://stackoverflow.com/questions/3325388/writing-a-binary-xml-element
                // ... since without using a XmlWriter or similar method, we
                // would not be able to have the >>dt:dt="bin.base64"<< attribute
                // correctly formatted, since the colon char (:) is prohibited in
                // XElement/XAttribute names.
                var sw = new System.IO.StringWriter();
                using (var xw = new System.Xml.XmlTextWriter(sw))
                {
                    xw.WriteStartElement("xml");
                    xw.WriteStartElement("file");
                    xw.WriteAttributeString("idfile", file.Id.ToString());
                    xw.WriteAttributeString("filetype", file.FileType.Id.ToString());
                    xw.WriteAttributeString("xmlns:dt","urn:schemas-microsoft-com:datatypes");
                    xw.WriteAttributeString("dt:dt", "bin.base64");
                    xw.WriteBase64(data, 0, data.Length);
                    xw.WriteEndElement();
                    xw.WriteEndElement();
                }
                element = XElement.Parse(sw.ToString());
            }

            return element;
        }

        private XElement CreateFileElement(File file)
        {
            XElement element = null;

            if (file != null)
            {
                byte[] data = file.Data;
                if (data != null && data.Length > 0)
                {
                    // Thanks to this post on stackoverflow:
                    // http://stackoverflow.com/questions/3325388/writing-a-binary-xml-element
                    // ... since without using a XmlWriter or similar method, we
                    // would not be able to have the >>dt:dt="bin.base64"<< attribute
                    // correctly formatted, since the colon char (:) is prohibited in
                    // XElement/XAttribute names.
                    var sw = new System.IO.StringWriter();
                    using (var xw = new System.Xml.XmlTextWriter(sw))
                    {
                        xw.WriteStartElement("xml");
                        xw.WriteStartElement("file");
                        xw.WriteAttributeString("idfile", file.Id.ToString());
                        xw.WriteAttributeString("filetype", file.FileType.Id.ToString());
                        xw.WriteAttributeString("xmlns:dt", "urn:schemas-microsoft-com:datatypes");
                        xw.WriteAttributeString("dt:dt", "bin.base64");
                        xw.WriteBase64(data, 0, data.Length);
                        xw.WriteEndElement();
                        xw.WriteEndElement();
                    }
                    element = XElement.Parse(sw.ToString());
                }
            }

            return element;
        }

        private XElement CreateDeleteMemberBatchElement()
        {
            var element = new XElement("xml");

            var deletedMemberBatchItems = this._deletedItems
                .Where(i => i is IDeletedMemberBatchItem)
                .Select(i => i as IDeletedMemberBatchItem);

            foreach (var deletedMemberBatchItem in deletedMemberBatchItems)
            {
                XElement deleteMemberBatchElement = deletedMemberBatchItem.DeletedMemberBatchXml;
                if (deleteMemberBatchElement != null)
                {
                    element.Add(deleteMemberBatchElement);
                }
            }

            if (element.Nodes().Count() <= 0)
            {
                return null;
            }

            return element;
        }

        /// <summary>
        /// Adds an item to the batch.
        /// </summary>
        /// <param name="item">
        /// The item that should be added to the batch.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Is thrown if the <paramref name="item"/> type is not supported.
        /// </exception>
        internal void AddItem(object item)
        {
            ItemState state = ItemState.Undefined;

            if (item is File)
            {
                state = ((File)item).State;

                if (state == ItemState.Deleted && !this._deletedFiles.Contains((File)item))
                {
                    this._deletedFiles.Add((File)item);
                }
                else if (state == ItemState.Modified && !this._updatedFiles.Contains((File)item))
                {
                    this._updatedFiles.Add((File)item);
                }
                else if (state == ItemState.New && !this._addedFiles.Contains((File)item))
                {
                    this._addedFiles.Add((File)item);
                }
                else
                {
                    return;
                }

                if (item is AttributedItem)
                {
                    Batch._log.DebugFormat("Added batch item. [owner=file, id={0}, state={1}]", ((File)item).Id, ((File)item).State.ToString().ToLower());
                }
            }
            else if (item is IBatchItem)
            {
                state = ((IBatchItem)item).State;

                if (state == ItemState.Deleted && !this._deletedItems.Contains(item))
                {
                    this._deletedItems.Add(item);
                }
                else if (state == ItemState.Modified && !this._updatedItems.Contains(item))
                {
                    this._updatedItems.Add(item);
                }
                else if (state == ItemState.New && !this._addedItems.Contains(item))
                {
                    this._addedItems.Add(item);
                }
                else
                {
                    return;
                }

                if (item is AttributedItem)
                {
                    dynamic attributedItem = item;
                    Batch._log.DebugFormat("Added batch item. [owner={0}, id={1}, state={2}]", attributedItem.Owner, attributedItem.Id, attributedItem.State.ToString().ToLower());
                }
            }
            else if (item is Item)
            {
                if (!this._items.Contains((Item)item))
                {
                    this._items.Add((Item)item);
                }
                else
                {
                    return;
                }

                dynamic addedItem = item;
                Batch._log.DebugFormat("Added item. [owner={0}, id={1}, state={2}]", addedItem.Owner, addedItem.Id, addedItem.State.ToString().ToLower());
            }
            else
            {
                throw new ArgumentException("item is of unsupported type.");
            }
        }

        /// <summary>
        /// Adds a range of items to the batch.
        /// </summary>
        /// <param name="state">
        /// The state related to <paramref name="files"/>.
        /// </param>
        /// <param name="files">
        /// The items that should be added to the batch.
        /// </param>
        internal void AddItems(ItemState state, IEnumerable<SystemFile> files)
        {
            if (files == null || files.Count() == 0)
            {
                return;
            }

            if (state == ItemState.New ||
                state == ItemState.Modified)
            {
                foreach (var file in files)
                {
                    if (file != null)
                    {
                        if (state == ItemState.New && !this._addedSystemFiles.Contains(file))
                        {
                            this._addedSystemFiles.Add(file);
                        }
                        else if (state == ItemState.Modified && !this._updatedSystemFiles.Contains(file))
                        {
                            this._updatedSystemFiles.Add(file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Determines the current <see name="Item">Item</see> exist in the
        /// <see name="Batch">Batch</see>.
        /// </summary>
        /// <param name="item">
        /// The <see name="Item">Item</see> to find in the
        /// <see name="Batch">Batch</see>.
        /// </param>
        /// <returns>
        /// true if the current <see name="Item">Item</see> exist in the
        /// <see name="Batch">Batch</see>; otherwise, false.
        /// </returns>
        public bool Contains(object item)
        {
            // First check if item is an added/deleted/updated item in the batch.

            if (item is File)
            {
                if (_addedFiles.Contains((File)item) ||
                    _updatedFiles.Contains((File)item) ||
                    _deletedFiles.Contains((File)item))
                {
                    return true;
                }
            }
            else if (item is IBatchItem)
            {
                if (_addedItems.Contains((IBatchItem)item) ||
                    _updatedItems.Contains((IBatchItem)item) ||
                    _deletedItems.Contains((IBatchItem)item))
                {
                    return true;
                }
            }
            else if (item is Item)
            {
                if (this._items.Contains((Item)item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the item that is an <see name="AttributedItem">AttributedItem</see> instance of the specified owner and id among the specified items.
        /// </summary>
        /// <param name="items">The <see name="System.Collections.Generic.IEnumerable">System.Collections.Generic.IEnumerable</see>, which contains the items to search in.</param>
        /// <param name="owner">The owner to search for.</param>
        /// <param name="id">The id to search for.</param>
        /// <returns>Returns the item that applies the specified owner and id combination, if it can be found; otherwise returns null. </returns>
        private AttributedItem LookupAttributeItem(List<object> items, string owner, int id)
        {
            if (items == null)
            {
                return null;
            }

            return (AttributedItem)items.Where(i => i is AttributedItem).FirstOrDefault(i => ((AttributedItem)i).Owner == owner && ((AttributedItem)i).Id == id);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this <see name="Batch">Batch</see>
        /// is empty, i.e. no items have been added to it.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (this._addedFiles.Count > 0)
                {
                    return false;
                }
                if (this._deletedFiles.Count > 0)
                {
                    return false;
                }
                if (this._updatedFiles.Count > 0)
                {
                    return false;
                }
                if (this._addedItems.Count > 0)
                {
                    return false;
                }
                if (this._deletedItems.Count > 0)
                {
                    return false;
                }
                if (this._updatedItems.Count > 0)
                {
                    return false;
                }
                if (this._items.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region ISimpleBatch Members

        public bool IsExecuted { get; private set; }

        public bool RefreshIsRequired { get; private set; }

        public void Execute()
        {
            Batch._log.DebugFormat("Executing batch of items. [count={0}]", this._items.Count);
            ExecuteItems();

            try
            {
                Batch._log.DebugFormat("Executing batch of attributed items. [added={0}, deleted={1}, updated={2}]", this._addedItems.Count, _deletedItems.Count, _updatedItems.Count);
                ExecuteDelete();
                ExecuteAddAndUpdate();
            }
            catch (Exception e)
            {
                this.DumpXml(e);
                throw new ExecuteBatchException(e);
            }

            this.IsExecuted = true;
        }

        private void ExecuteAddAndUpdate()
        {
            LdcDatabase db = null;
            dynamic file = null;
            try
            {
                // Create XML-batch.
                XElement addDatabaseBatch = CreateBatchElement(ItemState.New);
                XElement updateDatabaseBatch = CreateBatchElement(ItemState.Modified);

                if (addDatabaseBatch != null || updateDatabaseBatch != null ||
                    this._addedSystemFiles.Count > 0 || this._updatedSystemFiles.Count > 0)
                {
                    int attrItemAddCount = 0;
                    int fileAddCount = 0;
                    int attrItemUpdateCount = 0;
                    int fileUpdateCount = 0;

                    db = new LdcDatabase(Database.SessionId, Database.Server);
                    db.UpdateMode = UpdateMode.Batch;

                    if (addDatabaseBatch != null)
                    {
                        db.AddDatabase(addDatabaseBatch.ToString());
                        attrItemAddCount = addDatabaseBatch.Nodes().Count();
                    }
                    if (updateDatabaseBatch != null)
                    {
                        db.UpdateDatabase(updateDatabaseBatch.ToString());
                        attrItemUpdateCount = updateDatabaseBatch.Nodes().Count();
                    }
                    foreach (var addedFile in this._addedSystemFiles)
                    {
                        XElement fileBatch = CreateFileElement(addedFile);
                        if (fileBatch != null)
                        {
                            db.UpdateFile(fileBatch.ToString());
                            fileAddCount++;
                        }
                    }
                    foreach (var updatedFile in this._updatedSystemFiles)
                    {
                        XElement fileBatch = CreateFileElement(updatedFile);
                        if (fileBatch != null)
                        {
                            db.UpdateFile(fileBatch.ToString());
                            fileUpdateCount++;
                        }
                    }

                    var responseXml = XDocument.Parse(db.UpdateBatch2());
                    if (addDatabaseBatch != null)
                    {
                        foreach (XElement node in responseXml.Element("xml").Descendants("record"))
                        {
                            int newId = node.GetAttributeValueInt("idnew", 0);
                            int oldId = node.GetAttributeValueInt("idold", 0);
                            string owner = node.GetAttributeValueString("table");

                            var addedAttrItem = LookupAttributeItem(this._addedItems, owner, oldId);
                            if (addedAttrItem != null)
                            {
                                addedAttrItem.ApplyNewId(oldId, newId);
                            }
                        }
                    }
                    RefreshIsRequired = true;

                    Batch._log.DebugFormat("Added {0} attributed item(s), updated {1} attributed item(s), added {2} system file(s) and updated {3} system file(s).", attrItemAddCount, attrItemUpdateCount, fileAddCount, fileUpdateCount);
                }

                if (this._addedFiles.Count > 0 ||this._updatedFiles.Count > 0)
                {
                    file = LdcInterop.CreateObject("LDC.File", Database.Server, Database.SessionId);

                    int fileAddCount = 0;
                    int fileUpdateCount = 0;

                    foreach (var addedFile in this._addedFiles)
                    {
                        var batchXmlElements = new List<XElement>();
                        addedFile.CollectBatchXml(batchXmlElements);
                        if (batchXmlElements.Count() > 0)
                        {
                            var fileBatch = new XElement("xml", batchXmlElements.ToArray());
                            object strResponse = null, systemMsg = null;
                            file.AddFile(fileBatch.ToString(), Type.Missing, ref strResponse, ref systemMsg);

                            int newId = 0;
                            if (strResponse != null && Int32.TryParse(strResponse.ToString(), out newId))
                            {
                                addedFile.ApplyNewId(addedFile.Id, newId);
                            }

                            fileAddCount++;
                        }
                    }
                    foreach (var updatedFile in this._updatedFiles)
                    {
                        var batchXmlElements = new List<XElement>();
                        updatedFile.CollectBatchXml(batchXmlElements);
                        if (batchXmlElements.Count() > 0)
                        {
                            var fileBatch = new XElement("xml", batchXmlElements.ToArray());
                            object systemMsgText = null, systemMsgCode = null;
                            file.UpdateFile(fileBatch.ToString(), Type.Missing, ref systemMsgText, ref systemMsgCode);
                            fileUpdateCount++;
                        }
                    }
                    RefreshIsRequired = true;

                    Batch._log.DebugFormat("Added {0} file(s) and updated {1} file(s).", fileAddCount, fileUpdateCount);
                }
            }
            finally
            {
                if (db != null)
                {
                    db.Dispose();
                }
                if (file != null)
                {
                    file.Destroy();
                }
            }
        }

        private void ExecuteDelete()
        {
            LdcDatabase db = null;
            dynamic file = null;
            try
            {
                // Create XML-batch.
                XElement deleteMemberBatch = CreateDeleteMemberBatchElement();
                XElement removeDatabaseBatch = CreateBatchElement(ItemState.Deleted);

                if (deleteMemberBatch != null || removeDatabaseBatch != null)
                {
                    db = new LdcDatabase(Database.SessionId, Database.Server);
                    db.UpdateMode = UpdateMode.Batch;

                    if (deleteMemberBatch != null)
                    {
                        db.RemoveMember(deleteMemberBatch.ToString());
                    }
                    if (removeDatabaseBatch != null)
                    {
                        db.RemoveDatabase(removeDatabaseBatch.ToString());
                    }
                    db.UpdateBatch2();

                    if (deleteMemberBatch != null)
                    {
                        Batch._log.DebugFormat("Removed {0} group members.", deleteMemberBatch.Nodes().Count());
                    }
                    if (removeDatabaseBatch != null)
                    {
                        Batch._log.DebugFormat("Removed {0} attributed items.", removeDatabaseBatch.Nodes().Count());
                    }

                    RefreshIsRequired = true;
                }

                if (this._deletedFiles.Count > 0)
                {
                    file = LdcInterop.CreateObject("LDC.File", Database.Server, Database.SessionId);

                    int fileDeleteCount = 0;
                    foreach (var deletedFile in this._deletedFiles)
                    {
                        file.RemoveFile(deletedFile.Id, Type.Missing);
                        fileDeleteCount++;
                    }
                    RefreshIsRequired = true;

                    Batch._log.DebugFormat("Removed {0} file(s).", fileDeleteCount);
                }
            }
            finally
            {
                if (db != null)
                {
                    db.Dispose();
                }
                if (file != null)
                {
                    file.Destroy();
                }
            }
        }

        private void ExecuteItems()
        {
            foreach (Item item in this._items)
            {
                if (item.Execute(this))
                {
                    this.RefreshIsRequired = true;
                }
            }
        }

        public XElement Xml
        {
            get
            {
                var element = new XElement("batch");

                XElement childElement = CreateDeleteMemberBatchElement();
                if (childElement != null) { element.Add(childElement); }

                childElement = CreateBatchElement(ItemState.Deleted);
                if (childElement != null) { element.Add(childElement); }

                childElement = CreateBatchElement(ItemState.New);
                if (childElement != null) { element.Add(childElement); }

                childElement = CreateBatchElement(ItemState.Modified);
                if (childElement != null) { element.Add(childElement); }

                return element;
            }
        }
        #endregion

        private void DumpXml(Exception exception)
        {
        }
    }
}
