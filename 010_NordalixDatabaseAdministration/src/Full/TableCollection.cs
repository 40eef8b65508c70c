using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Simple;
using Simple = Nordalix.Database.Administration.Simple;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Contains all <see cref="Table"/> objects in a database.
    /// </summary>
    public class TableCollection : AttributedItemCollection<Table>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableCollection"/> class.
        /// </summary>
        /// <param name="database">The current database.</param>
        internal TableCollection(Database database)
            : base(database)
        {
            // Only elements whose idtable is above 1000 produce a table; LoadTable returns null
            // for the rest, and those are skipped here.
            foreach (var element in this.Database.DatabaseStructure.Elements("table"))
            {
                var table = this.LoadTable(element);
                if (table != null)
                {
                    this.Items.Add(table);
                }
            }
        }

        #region Properties
        /// <summary>
        /// Gets all fields in all tables in this <see cref="Database"/>.
        /// </summary>
        /// <value><see cref="Field"/> objects in the <see cref="Database"/>.</value>
        public Field[] Fields
        {
            // Builds a new array on every read, so changes to the result never reach the tables.
            get
            {
                var columns = new List<Field>();
                // Fields are listed table by table in collection order.
                this.Items.ForEach(t => columns.AddRange(t.Fields.ToArray()));
                return columns.ToArray();
            }
        }
        #endregion Properties

        #region Domain logic

        /// <summary>
        ///  Creates a new <see cref="Table"/>.
        /// </summary>
        /// <returns>Newly added table.</returns>
        internal Table Add()
        {
            // Kept outside the try so the catch can delete a table that was already constructed
            // and added.
            Table table = null;

            try
            {
                // The table is added to Items before TableOrder is set, so TableOrder equals its
                // 1-based position: with 3 existing tables the new one gets 4.
                table = new Table(this.Database, this);
                this.Items.Add(table);

                // Set TableOrder
                table.TableOrder = this.Count;
            }
            catch (Exception ex)
            {
                // If the constructor itself threw, nothing was added and there is nothing to
                // delete.
                if (table != null)
                {
                    table.Delete();
                }

                // Any failure is wrapped, so callers only ever see AddTableException from this
                // overload.
                throw new AddTableException(ex);
            }
            return table;
        }

        /// <summary>
        /// Creates a new <see cref="Table"/> with the specifed name.
        /// </summary>
        /// <param name="name">The name of the new table.</param>
        /// <returns>The newly added table.</returns>
        public Table Add(string name)
        {
            // A blank name is rejected before anything is created, so no rollback is needed.
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentRequiredException("name");
            }

            // Lookup also matches on display name, so a name equal to another table's display name
            // is treated as a duplicate as well.
            if (this.Lookup(name) != null)
            {
                throw new TableNameAlreadyExistsException(name);
            }

            Table table = null;

            try
            {
                // The table must be in Items before Name is set, so the new table takes part in
                // the collection while its name is assigned.
                table = new Table(this.Database, this);
                this.Items.Add(table);

                table.Name = name;

                // Set TableOrder
                table.TableOrder = this.Items.Count;

                _log.InfoFormat("Added table. [name={0}]", name);
            }
            catch (Exception ex)
            {
                // Rollback: deleting the half-built table keeps the collection free of entries
                // whose name or order were never set.
                if (table != null)
                {
                    table.Delete();
                }

                throw new AddTableException(name, ex);
            }

            return table;
        }

        /// <summary>
        /// Adds a new <see cref="Table"/> based from a simple <see cref="Table"/>.
        /// </summary>
        /// <param name="simpleTable">A simple <see cref="Table"/>.</param>
        /// <returns>Newly added <see cref="Table"/>.</returns>
        internal Table Add(Simple.Table simpleTable)
        {
            // Only a new simple table with an unused id and name is accepted; all checks run
            // before the collection is touched.
            if (simpleTable == null)
            {
                throw new ArgumentRequiredException("simpleTable");
            }

            if (simpleTable.State != ItemState.New)
            {
                throw new ItemStateException(
                        "table", simpleTable.Id, simpleTable.State, ItemState.New);
            }

            if (this.Lookup(simpleTable.Id) != null)
            {
                throw new ItemAlreadyAddedException("table", simpleTable.Id);
            }

            // A blank name is allowed here and skips the name check.
            if (!string.IsNullOrWhiteSpace(simpleTable.Name))
            {
                if (this.Lookup(simpleTable.Name) != null)
                {
                    throw new TableNameAlreadyExistsException(simpleTable.Name);
                }
            }

            Table table = null;

            try
            {
                // The simple table's id is kept, so the full and simple tables share an id.
                table = new Table(this.Database, this, simpleTable.Id);
                this.Items.Add(table);

                // TableOrder is set before Merge.
                table.TableOrder = this.Items.Count;
                // Fields from the templates are applied after Merge, and only when the template is
                // a TableTemplate with at least one field template.
                table.Merge(simpleTable);

                var template = simpleTable.Template as TableTemplate;
                if (template != null && template.FieldTemplates.Count() > 0)
                {
                    table.Fields.ApplyTemplates(template.FieldTemplates, false);
                }

                _log.InfoFormat("Added table. [name={0}]", table.Name);
            }
            catch (Exception ex)
            {
                // A failure in Merge or in applying field templates deletes the table, so a partly
                // merged table is never left in the collection.
                if (table != null)
                {
                    table.Delete();
                }

                throw new AddTableException(ex);
            }

            return table;
        }

        /// <summary>
        /// Add a table based on a template.
        /// </summary>
        /// <param name="template">Table template, in XElement format.</param>
        /// <returns>The newly added table.</returns>
        public Table Add(TableTemplate template)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            // A template without a name attribute skips the duplicate check; the name then comes
            // from ApplyTemplate.
            string name = template.GetAttribute("name", string.Empty);
            if (!string.IsNullOrWhiteSpace(name) && this.Lookup(name) != null)
            {
                throw new TableNameAlreadyExistsException(name);
            }

            Table table = null;

            try
            {
                table = new Table(this.Database, this);
                this.Items.Add(table);

                // Set TableOrder
                table.TableOrder = this.Items.Count;

                // Applied after the table is in Items and has its order, so template errors are
                // caught and the table is rolled back.
                table.ApplyTemplate(template);

                _log.InfoFormat(
                        "Added templated table. [template={0}]", template.Name);
            }
            catch (Exception ex)
            {
                if (table != null)
                {
                    table.Delete();
                }

                throw new AddTableException(ex);
            }

            return table;
        }

        /// <summary>
        /// Gets a <see cref="Table"/> which conforms to a <see cref="TableTemplate"/>.
        /// </summary>
        /// <param name="template">
        /// A <see cref="TableTemplate"/> to search for.
        /// </param>
        /// <returns>
        /// If a table which conforms to the template is found, then it is returned,
        /// otherwise a new <see cref="Table"/> is created which conforms to the passed
        /// <see cref="TableTemplate"/>.
        /// </returns>
        public Table ApplyTemplate(TableTemplate template)
        {
            // Callers that don't care whether a table was created use this overload.
            bool tableCreated;
            return this.ApplyTemplate(template, out tableCreated);
        }

        /// <summary>
        /// Gets a <see cref="Table"/> which conforms to a <see cref="TableTemplate"/>.
        /// </summary>
        /// <param name="template">
        /// A <see cref="TableTemplate"/> to search for.
        /// </param>
        /// <param name="tableCreated">
        /// Indicates if the the table was newly created.
        /// </param>
        /// <returns>
        /// If a table which conforms to the template is found, then it is returned,
        /// otherwise a new <see cref="Table"/> is created which conforms to the passed
        /// <see cref="TableTemplate"/>.
        /// </returns>
        protected Table ApplyTemplate(TableTemplate template, out bool tableCreated)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            // Set before any return so the out parameter is always assigned, including on the
            // paths that reuse an existing table.
            tableCreated = false;
            Table table = null;

            // A table that already conforms to the template is returned unchanged, without
            // reapplying the template.
            table = this.Lookup(template);
            if (table != null)
            {
                return table;
            }

            // Second choice: an existing table with the template's name is reused, and the
            // template is applied to it in place.
            if (!string.IsNullOrWhiteSpace(template.GetAttribute("name", string.Empty)))
            {
                table = this.Lookup(
                        template.GetAttribute("name", string.Empty) as string);
                if (table != null)
                {
                    table.ApplyTemplate(template);
                    return table;
                }
            }

            // Set before Add; if Add throws, the exception propagates, so the value is never read.
            tableCreated = true;
            // Only this path creates a table, so only such tables are reported as created.
            table = this.Add(template);

            return table;
        }

        /// <summary>
        /// Applies an collection of table templates to the tables collection.
        /// </summary>
        /// <param name="templates">
        /// The table templates that should get applied to the tables collection.
        /// </param>
        /// <returns>
        /// An array of the created <see cref="Table"/> instances.
        /// </returns>
        public Table[] ApplyTemplates(TableTemplate[] templates)
        {
            if (templates == null)
            {
                throw new ArgumentRequiredException("templates");
            }

            // tables holds every result in template order; addedTables holds only those created
            // here, for rollback.
            var tables = new List<Table>();
            var addedTables = new List<Table>();

            try
            {
                foreach (var template in templates)
                {
                    bool tableCreated;
                    var table = this.ApplyTemplate(template, out tableCreated);
                    tables.Add(table);

                    if (tableCreated)
                    {
                        addedTables.Add(table);
                    }
                }
            }
            catch (Exception)
            {
                // Rollback deletes only tables created in this call. Tables found by lookup, or
                // changed in place by name, are not reverted.
                foreach (var addedTable in addedTables)
                {
                    addedTable.Delete();
                }

                // The original exception is rethrown unwrapped after cleanup.
                throw;
            }

            return tables.ToArray();
        }

        /// <summary>
        /// The XML element <b>table</b> is mapped to this method.
        /// </summary>
        /// <param name="element">
        /// The XML element defining the <see cref="Table"/>
        /// in format <b>table</b>.
        /// </param>
        /// <returns>A <see cref="Table"/> instance.</returns>
        private Table LoadTable(XElement element)
        {
            // A missing or non-numeric idtable is read through GetAttributeValueInt; only values
            // above 1000 give a table.
            if (element.GetAttributeValueInt("idtable") > 1000)
            {
                return new Table(this.Database, this, element);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a <see cref="Table"/> from its name.
        /// </summary>
        /// <param name="key">Name of the <see cref="Table"/>.</param>
        /// <returns>The instance if the given name or <value>null</value>
        /// if no match is made.</returns>
        public override Table Lookup(string key)
        {
            // The name comparison ignores case. SingleOrDefault throws if more than one table
            // matches.
            Table table = this.Items.SingleOrDefault(t => string.Compare(t.Name, key, true) == 0);

            if (null == table)
            {
                // Fallback on display name, used only when no name matches; it also throws on more
                // than one match.
                table = this.Items.SingleOrDefault(t => t.DisplayName.ContainsString(key));
            }

            return table;
        }

        /// <summary>
        /// Gets a <see cref="Field"/> from its DatabaseServerFieldId (iddbfield).
        /// </summary>
        /// <param name="id">Id (iddbfield) of the <see cref="Field"/>.</param>
        /// <returns>
        /// The <see cref="Field"/> for the given Id, or <c>null</c>
        /// if no match is made.
        /// </returns>
        public Field LookupField(int id)
        {
            // Returns the first match, going through the tables in collection order, or null if
            // none matches.
            Field field = null;
            foreach (var table in this)
            {
                field = table.Fields.Lookup(id);
                if (field != null)
                {
                    break;
                }
            }

            return field;
        }

        #endregion Domain logic

        #region AttributedObjectCollection<Table> implementation

        /// <summary>
        /// Create an item from an element, and return it.
        /// </summary>
        /// <param name="element">An element that describes the item.</param>
        /// <returns>Table from XElement object.</returns>
        protected override Table ProvideItemFromElement(XElement element)
        {
            // An existing table with the same idtable is refreshed in place, so references held
            // elsewhere stay valid.
            Table table = this.Lookup(element.GetAttributeValueInt("idtable"));

            if (table != null)
            {
                table.Refresh(element);
            }
            else
            {
                // May return null when idtable is 1000 or below, as in the constructor.
                table = this.LoadTable(element);
            }
            return table;
        }

        /// <summary>
        /// Refreshes the element collection from server.
        /// </summary>
        public override void Refresh()
        {
            // Re-reads the same table elements that the constructor loads.
            this.Refresh(this.Database.DatabaseStructure.Elements("table"));
        }

        #endregion

        /// <summary>
        /// Returns a simple version of this <see cref="TableCollection"/>
        /// including all its <see cref="Table"/>.
        /// </summary>
        /// <returns>A simple <see cref="TableCollection"/>.</returns>
        internal SimpleItemCollection<Simple.Table> ToSimple()
        {
            // Iterates over a snapshot made by ToArray, so the collection is not read while it is
            // enumerated.
            var simpleTables = new SimpleItemCollection<Simple.Table>();
            foreach (var table in this.ToArray())
            {
                // The as cast yields null if ToSimple returns something other than a Simple.Table,
                // and that null is added.
                simpleTables.Add(table.ToSimple() as Simple.Table);
            }

            return simpleTables;
        }
    }
}
