/*
 * Models one database's structure, taken from a logged-in LDC session, and sends changes back to
 * it. The constructor checks the session, copies its server, database name and identifier, and
 * calls Load. Load fetches three XML documents through the LDC.DataStructure component, builds
 * languages and field and file types from the metadata, and then creates every collection. Save
 * asks each item to add its changes to one Batch, executes the batch, and refreshes if the batch
 * requests it. The overload that takes simple copies first adds or merges items with parents
 * before children, then deletes children before parents, and then calls Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Simple;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// The structure of one database, as the data components of a logged-in session give it:
    /// languages, field and file types, attribute metadata, option lists and strings, groups,
    /// users, policies, tables with their fields, relations, files and stored procedures.
    /// Changes are sent by <see cref="Save"/>.
    /// </summary>
    public class Database
    {
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(Database));

        /// <summary>
        /// Opens the database that the session is logged in to.
        /// </summary>
        public Database(LdcSession session)
        {
            if (session == null)
            {
                // Both checks run before any property is set, so a rejected session leaves no
                // partly built database.
                throw new ArgumentRequiredException("session");
            }
            if (!session.IsValid())
            {
                throw new InvalidDatabaseSessionException();
            }

            Server = session.Server;
            Name = session.Database;
            SessionId = session.Identifier;

            // Load must come last, because ReadStructure needs Server and SessionId.
            Load();
        }

        #region Properties

        public ActionpadsFile ActionpadsFile { get; private set; }

        public AttributeProvider AttributeProvider { get; private set; }

        public CategoryCollection Categories { get; private set; }

        public XElement DatabaseStructure { get; private set; }

        /// <summary>
        /// The code of the default language.
        /// </summary>
        public string DefaultLanguage
        {
            // Null when the language collection has no default language.
            get { return Languages.DefaultLanguage != null ? Languages.DefaultLanguage.Code : null; }
        }

        public DocumentTemplateCollection DocumentTemplates { get; private set; }

        public XElement FileStructure { get; private set; }

        public FieldTypeCollection FieldTypes { get; private set; }

        public FileTypeCollection FileTypes { get; private set; }

        public FilterCollection Filters { get; private set; }

        public GroupCollection Groups { get; private set; }

        public LanguageCollection Languages { get; private set; }

        public string Name { get; private set; }

        public PolicyCollection Policies { get; private set; }

        public RelationCollection Relations { get; private set; }

        public ReportCollection Reports { get; private set; }

        public string Server { get; private set; }

        public string SessionId { get; private set; }

        public SettingsFile SettingsFile { get; private set; }

        public StoredProcedureCollection StoredProcedures { get; private set; }

        public TableCollection Tables { get; private set; }

        public UserCollection Users { get; private set; }

        public VbaFile VbaFile { get; private set; }

        public ViewCollection Views { get; private set; }

        private IEnumerable<File> Files
        {
            get
            {
                // Recomputed on every read: the four file collections come first, in this order,
                // followed by the three single files. Save, both lookups by file id and AddFile
                // all use this sequence.
                return DocumentTemplates.ToArray().Concat<File>(Reports.ToArray()).Concat(Filters.ToArray()).Concat(Views.ToArray())
                    .Concat(new File[] { SettingsFile, VbaFile, ActionpadsFile });
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Reads the structure again and brings every collection up to date with it.
        /// </summary>
        public void Refresh()
        {
            // The returned metadata is discarded, so languages, field types, file types and the
            // attribute provider keep what Load built; only DatabaseStructure and FileStructure
            // are replaced.
            ReadStructure();
            Categories.Refresh();
            Groups.Refresh();
            Users.Refresh();
            Policies.Refresh();
            Tables.Refresh();
            Relations.Refresh();
            DocumentTemplates.Refresh();
            Reports.Refresh();
            Filters.Refresh();
            Views.Refresh();
            SettingsFile.Refresh(null);
            VbaFile.Refresh(null);
            ActionpadsFile.Refresh(null);
            // Stored procedures are rebuilt as a new collection rather than refreshed in place.
            StoredProcedures = new StoredProcedureCollection(this);
        }

        /// <summary>
        /// Sends every new, changed and deleted item in one batch, then reads the structure back.
        /// </summary>
        public void Save()
        {
            var batch = new Batch(this);
            // The concatenation order sets the order in which items add to the batch: categories
            // first and files last.
            IEnumerable<AttributedItem> items = Categories.ToArray()
                .Concat<AttributedItem>(Groups.ToArray())
                .Concat(Users.ToArray())
                .Concat(Policies.ToArray())
                .Concat(Tables.ToArray())
                .Concat(Relations.ToArray())
                .Concat(Files);
            foreach (AttributedItem item in items)
            {
                item.CollectBatchItems(batch);
            }

            // With no changes, nothing is executed, logged or refreshed.
            if (batch.IsEmpty)
            {
                return;
            }

            batch.Execute();
            _log.InfoFormat("Saved database. [name={0}]", Name);

            // The structure is read back only when the batch asks for it.
            if (batch.RefreshIsRequired)
            {
                Refresh();
            }
        }

        /// <summary>
        /// Applies the changes a client made to simple copies, then saves: new items are added,
        /// changed ones merged and deleted ones deleted, in dependency order.
        /// </summary>
        public void Save(SimpleItemContainer items)
        {
            if (items == null)
            {
                throw new ArgumentRequiredException("items");
            }

            // The apply steps run parents first: a category before its strings, groups before
            // users and policies, and tables before their fields, so an item added in one step can
            // be found by a later step.
            Apply<Simple.Category>(items, c => Categories.Lookup(c.Id), c => Categories.Add(c));
            // A string whose category is neither stored nor added by the step above throws
            // ItemDoesNotExistException.
            Apply<Simple.LocaleString>(items, s => Categories.LookupString(s.Id),
                s => (Categories.Lookup(s.CategoryId) ?? throw new ItemDoesNotExistException("category", s.CategoryId)).LocaleStrings.Add(s));
            Apply<Simple.Group>(items, g => Groups.Lookup(g.Id), g => Groups.Add(g, true));
            Apply<Simple.User>(items, u => Users.Lookup(u.Id), u => Users.Add(u));
            Apply<Simple.Policy>(items, p => Policies.Lookup(p.Id), p => Policies.Add(p, true));
            Apply<Simple.Table>(items, t => Tables.Lookup(t.Id), t => Tables.Add(t));
            Apply<Simple.Relation>(items, r => Relations.Lookup(r.Id), r => Relations.Add(r));
            Apply<Simple.Field>(items, f => Tables.LookupField(f.Id), f => Tables.Lookup(f.Table).Fields.Add(f));
            // A new file is merged into whatever AddFile returns, which for the single files is
            // the existing file.
            Apply<Simple.File>(items, f => Files.FirstOrDefault(file => file.Id == f.Id), f => AddFile(f.FileType).Merge(f));

            // Reverses the add order, so dependents are deleted before the items they hang on; a
            // string is deleted before its category.
            Type[] dependentsFirst = { typeof(Simple.File), typeof(Simple.Field), typeof(Simple.Relation), typeof(Simple.Table),
                typeof(Simple.Policy), typeof(Simple.User), typeof(Simple.Group), typeof(Simple.LocaleString), typeof(Simple.Category) };
            foreach (SimpleItem item in dependentsFirst.SelectMany(t => items.GetDeletedItems(t, true)))
            {
                // The deleted item's type selects the collection to search, and any type not
                // matched earlier is looked up as a category.
                AttributedItem deleted = item is Simple.File ? Files.FirstOrDefault(file => file.Id == item.Id)
                    : item is Simple.Relation ? Relations.Lookup(item.Id)
                    : item is Simple.Field ? Tables.LookupField(item.Id)
                    : item is Simple.Table ? Tables.Lookup(item.Id)
                    : item is Simple.Policy ? Policies.Lookup(item.Id)
                    : item is Simple.User ? Users.Lookup(item.Id)
                    : item is Simple.Group ? Groups.Lookup(item.Id)
                    : item is Simple.LocaleString ? Categories.LookupString(item.Id)
                    : (AttributedItem)Categories.Lookup(item.Id);
                // Deleted copies with no match in the model are skipped.
                if (deleted != null)
                {
                    deleted.Delete();
                }
            }

            // Save is called even when nothing was applied; it returns early if the batch is
            // empty.
            Save();
        }

        /// <summary>
        /// Searches a list copy because RemoveItem changes the container during the loop. A stored
        /// match is merged whatever its state. Without a match, only a New copy is added, so a
        /// Modified copy with an unknown id is removed from the container and then dropped.
        /// </summary>
        private static void Apply<T>(SimpleItemContainer items, Func<T, AttributedItem> lookup, Action<T> add)
            where T : Simple.AttributedItem
        {
            // A stored item whose only change is in one of its strings (a display name) counts too.
            foreach (T item in items.ToList().OfType<T>().Where(i => i.State == ItemState.New || i.State == ItemState.Modified || i._attributes.Values.Any(a => a.IsDirty)))
            {
                // Taken out of the container whether it is merged, added or dropped.
                items.RemoveItem(item);
                AttributedItem target = lookup(item);
                if (target != null)
                {
                    target.Merge(item);
                }
                else if (item.State == ItemState.New)
                {
                    add(item);
                }
            }
        }

        /// <summary>
        /// A new file of the type's collection; the settings, macro and action pad files are single.
        /// </summary>
        private File AddFile(FileType fileType)
        {
            // File type ids 111 to 114 get a new entry in the filter, view, document template or
            // report collection.
            switch (fileType.Id)
            {
                case 111:
                    return Filters.Add();
                case 112:
                    return Views.Add();
                case 113:
                    return DocumentTemplates.Add();
                case 114:
                    return Reports.Add();
                default:
                    // Any other id returns the existing file of that type; First throws
                    // InvalidOperationException when no file in Files has the id.
                    return Files.First(f => f.FileType.Id == fileType.Id);
            }
        }

        /// <summary>
        /// Builds the model in dependency order: languages and types, option lists and strings,
        /// attribute metadata, groups, users, policies, tables, relations, files, procedures.
        /// </summary>
        private void Load()
        {
            // The metadata is used only within Load and is not kept on the database.
            XElement metadata = ReadStructure();

            Languages = new LanguageCollection();
            foreach (XElement element in metadata.Elements("language"))
            {
                Languages.Add(new Language(element));
            }

            FieldTypes = new FieldTypeCollection();
            foreach (XElement element in metadata.Elements("fieldtype"))
            {
                FieldTypes.Add(new FieldType
                {
                    Id = element.GetAttributeValueInt("id"),
                    Name = element.GetAttributeValueString("name"),
                    IsActive = element.GetAttributeValueBool("active"),
                    IsCreatable = element.GetAttributeValueBool("creatable"),
                    DisplayName = new SystemLocaleString(element.GetAttributeValueInt("id"), element)
                });
            }

            FileTypes = new FileTypeCollection();
            foreach (XElement element in metadata.Elements("filetype"))
            {
                FileTypes.Add(new FileType
                {
                    Id = element.GetAttributeValueInt("id"),
                    Name = element.GetAttributeValueString("name"),
                    IsCached = element.GetAttributeValueBool("cached"),
                    IsInStructure = element.GetAttributeValueBool("instructure"),
                    DisplayName = new SystemLocaleString(element.GetAttributeValueInt("id"), element)
                });
            }

            // Collections are created in this order. Any property of this database that is
            // assigned further down is still null while an earlier constructor runs.
            Categories = new CategoryCollection(this);
            AttributeProvider = new AttributeProvider(this, metadata.Element("attributes"));
            Groups = new GroupCollection(this);
            Users = new UserCollection(this);
            Policies = new PolicyCollection(this);
            Tables = new TableCollection(this);
            Relations = new RelationCollection(this);
            DocumentTemplates = new DocumentTemplateCollection(this);
            Reports = new ReportCollection(this);
            Filters = new FilterCollection(this);
            Views = new ViewCollection(this);
            SettingsFile = new SettingsFile(this);
            VbaFile = new VbaFile(this);
            ActionpadsFile = new ActionpadsFile(this);
            StoredProcedures = new StoredProcedureCollection(this);

            // The table count is read after every collection has been created.
            _log.InfoFormat("Loaded database. [name={0}, tables={1}]", Name, Tables.Count);
        }

        /// <summary>
        /// Reads the database and file structure from the data structure component; returns the
        /// metadata (languages, types and attribute definitions).
        /// </summary>
        private XElement ReadStructure()
        {
            // A new component object is created on each call, for the session's server and
            // identifier.
            dynamic dataStructure = LdcInterop.CreateObject("LDC.DataStructure", Server, SessionId);
            // XElement.Parse throws XmlException if any of the three strings is not well-formed
            // XML, and the structure properties assigned before the failing parse keep their new
            // values.
            XElement metadata = XElement.Parse((string)dataStructure.GetMetadata());
            DatabaseStructure = XElement.Parse((string)dataStructure.GetDatabaseStructure());
            FileStructure = XElement.Parse((string)dataStructure.GetFileStructure());
            return metadata;
        }

        #endregion Methods
    }
}
