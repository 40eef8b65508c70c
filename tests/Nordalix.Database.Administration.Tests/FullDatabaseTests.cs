/*
 * Runs the Full model against a real database. Every test creates a fresh StructureDatabase, which
 * builds a new database holding the procedure csp_add and a login, and drops both when disposed.
 * Most tests change a Database opened from it, call Save, and then call store.Open() again, so the
 * assertions read what was stored rather than the objects still in memory. Other tests check that
 * rules such as unique names and protected system items throw before anything is saved. Two tests
 * carry changes back through Simple copies passed to Save(SimpleItemContainer).
 */
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Full;
using Xunit;

namespace Nordalix.Database.Administration.Tests
{
    /// <summary>
    /// The Full model on the LDC stand-ins: each test changes a new database, saves, and opens it again.
    /// </summary>
    public class FullDatabaseTests
    {
        [Fact]
        public void SystemItemsAreProtectedInBothModels()
        {
            using (var store = new StructureDatabase())
            {
                // Both policy records are inserted before Open, so the opened Database is read
                // with them present: id 2 as a system item and 1001 as an ordinary one.
                store.AddRecord("policy", 2, "<policy idpolicy=\"2\" name=\"System\" />");
                store.AddRecord("policy", 1001, "<policy idpolicy=\"1001\" name=\"Deals\" />");
                var database = store.Open();
                // ToSimple returns detached Simple copies. The casts let the test check that the
                // system item's protection holds in the copy as well as in the Full item.
                var system = (Simple.Policy)database.Policies.Lookup(2).ToSimple();
                var deals = (Simple.Policy)database.Policies.Lookup(1001).ToSimple();

                // A new database already holds group 1 without it being added, and deleting it is
                // refused as a system item.
                Assert.Throws<DeleteSystemItemException>(() => database.Groups.Lookup(1).Delete());
                Assert.Throws<AttributeNotWriteableException>(() => database.Policies.Lookup(2).Name = "Other");
                Assert.Throws<AttributeNotWriteableException>(() => system.Name = "Other");
                Assert.Throws<AttributeNotWriteableException>(() => system.Type = PolicyType.File);
                // Renaming the copy of the non-system policy is allowed. It only marks that copy
                // Modified, and nothing is saved.
                deals.Name = "Other deals";
                Assert.Equal(ItemState.Modified, deals.State);
            }
        }

        [Fact]
        public void AddedTableAndFieldGetTheirIdsAndAreStored()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                Table table = database.Tables.Add("company");
                Field field = table.Fields.Add("name", "text");
                // Save assigns stored ids to the new table and field. The test expects both to be
                // above 1000 and to be visible on the same objects afterwards.
                database.Save();

                Assert.True(table.Id > 1000);
                Assert.True(field.Id > 1000);
                // A second Open reads the store itself, so the matching id shows what Save wrote.
                // The Swedish display name comes back as the table name, because no display text
                // was given.
                Table stored = store.Open().Tables.Lookup("company");
                Assert.Equal(table.Id, stored.Id);
                Assert.Equal("company", stored.DisplayName.GetString("sv"));
                Assert.Equal(new[] { "name" }, stored.Fields.ToArray().Select(f => f.Name));

                // A second Database adds a field and saves. Refresh on the first Database must
                // keep the existing Field object for "name" (Assert.Same) while taking in "phone".
                var other = store.Open();
                other.Tables.Lookup("company").Fields.Add("phone", "text");
                other.Save();
                database.Refresh();
                Assert.Same(field, table.Fields.Lookup("name"));
                Assert.NotNull(table.Fields.Lookup("phone"));
            }
        }

        [Fact]
        public void FieldNameMustBeUniqueInItsTable()
        {
            using (var store = new StructureDatabase())
            {
                Table table = store.Open().Tables.Add("company");
                table.Fields.Add("name", "text");

                // Field names are compared without case, so "NAME" clashes with "name" even with
                // another type. A name with a space and "!" fails with the broader
                // AddFieldException instead.
                Assert.Throws<FieldNameAlreadyExistsException>(() => table.Fields.Add("NAME", "integer"));
                Assert.Throws<AddFieldException>(() => table.Fields.Add("bad name!", "text"));
                // Neither refused add leaves a field behind, so only the first field remains.
                Assert.Single(table.Fields.ToArray());
            }
        }

        [Fact]
        public void GroupNameMustBeUnique()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                Group staff = database.Groups.Add("barstaff");

                // Add refuses a name differing only in case, and a blank name, both with
                // AddItemException.
                Assert.Throws<AddItemException>(() => database.Groups.Add("BARSTAFF"));
                Assert.Throws<AddItemException>(() => database.Groups.Add(" "));
                // Renaming the preexisting group 1 is checked against the same names and throws
                // the more specific SecurityObjectNameAlreadyExistsException.
                Assert.Throws<SecurityObjectNameAlreadyExistsException>(() => database.Groups.Lookup(1).Name = "BarStaff");
                Assert.Same(staff, database.Groups.Lookup("barstaff"));
                // The count of 2 is group 1, which a new database already holds, plus barstaff.
                // The refused adds and the refused rename changed nothing.
                Assert.Equal(2, database.Groups.Count);
            }
        }

        [Fact]
        public void RelationIsStoredWithItsTwoFieldsAndDeletedWithThem()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                Table company = database.Tables.Add("company");
                Table person = database.Tables.Add("person");
                // Each side is given as a table, a field name and a bool. After reading back,
                // Field1 belongs to person and its RelatedField is persons, and the true given
                // with the person side shows up as relationsingle on Field1.
                database.Relations.Add(person, "company", true, company, "persons", false);
                database.Save();

                var stored = store.Open();
                Relation relation = stored.Relations.ToArray().Single();
                Assert.Equal("person", relation.Field1.Table.Name);
                Assert.Equal("company", relation.Field2.Table.Name);
                Assert.Equal("persons", relation.Field1.RelatedField.Name);
                Assert.True(relation.Field1.GetAttribute("relationsingle", false));

                // Deleting the relation and saving also removes the fields it created, so person,
                // which had no other field, ends with none.
                relation.Delete();
                stored.Save();
                Assert.Empty(store.Open().Relations.ToArray());
                Assert.Empty(store.Open().Tables.Lookup("person").Fields.ToArray());
            }
        }

        [Fact]
        public void PolicyMembersAndAccessAreStored()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                Group sales = database.Groups.Add("sales");
                User user = database.Users.Add("maria");
                // The user's group membership is saved together with the policy by the single Save
                // below.
                sales.AddUser(user);
                Policy policy = database.Policies.Add("deals");
                policy.AddMember(sales, AccessType.Read);
                database.Save();

                var stored = store.Open();
                Policy storedPolicy = stored.Policies.Lookup("deals");
                Assert.Equal(AccessType.Read, storedPolicy.GetAccess(stored.Groups.Lookup("sales")));
                Assert.Equal(new[] { "maria" }, stored.Groups.Lookup("sales").Users.Select(u => u.Username));

                // UpdateAccess changes the level of an existing member. Group 1 is then added,
                // asking only for Read.
                storedPolicy.UpdateAccess(stored.Groups.Lookup("sales"), AccessType.ReadWrite);
                storedPolicy.AddMember(stored.Groups.Lookup(1), AccessType.Read);
                stored.Save();
                storedPolicy = store.Open().Policies.Lookup("deals");
                // Groups from the earlier Database are used to query the reopened policy, so
                // GetAccess matches members across Database instances.
                Assert.Equal(AccessType.ReadWrite, storedPolicy.GetAccess(stored.Groups.Lookup("sales")));
                // Group 1 reads back as ReadWriteAddDelete although it was added with Read. The
                // Simple model keeps the same rule in SimplePolicyTests.
                Assert.Equal(AccessType.ReadWriteAddDelete, storedPolicy.GetAccess(stored.Groups.Lookup(1)));

                storedPolicy.RemoveMember(stored.Groups.Lookup("sales"));
                // storedPolicy.Database is the Database that storedPolicy was last opened from.
                // Saving it stores the removal, which a further Open then confirms.
                storedPolicy.Database.Save();
                Assert.False(store.Open().Policies.Lookup("deals").IsMember(stored.Groups.Lookup("sales")));
            }
        }

        [Fact]
        public void FileContentIsSavedAndReadBack()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                // Add takes no name, so the template gets its name and bytes through properties
                // before Save.
                DocumentTemplate template = database.DocumentTemplates.Add();
                template.Name = "offer";
                template.Data = new byte[] { 1, 2, 3, 250 };
                database.SettingsFile.Data = new byte[] { 7 };
                database.Save();
                // The second Save must not store the files again as new entries: FileStructure
                // still lists exactly two file elements, the template and the settings file.
                database.Save();

                // Save assigns an id above zero, and the reopened template carries that same id.
                Assert.True(template.Id > 0);
                DocumentTemplate stored = store.Open().DocumentTemplates.Lookup("offer");
                Assert.Equal(template.Id, stored.Id);
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, stored.Data);
                Assert.Equal(2, store.Open().FileStructure.Elements("file").Count());
                Assert.Equal(new byte[] { 7 }, store.Open().SettingsFile.Data);
            }
        }

        [Fact]
        public void NewMacroFileHasItsDefaultNameBeforeItHasData()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                // A new database already offers a VbaFile whose name attribute is "VBA 10.0",
                // before any data has been set.
                Assert.Equal("VBA 10.0", database.VbaFile.GetAttribute("name"));
                database.VbaFile.Data = new byte[] { 9 };
                database.Save();

                // After Save the macro file is the only file element stored, and it keeps the
                // default name.
                Assert.Equal("VBA 10.0", (string)store.Open().FileStructure.Elements("file").Single().Attribute("name"));
                Assert.Equal(new byte[] { 9 }, store.Open().VbaFile.Data);
            }
        }

        [Fact]
        public void StoredProcedureRunsThroughTheDatabaseComponent()
        {
            using (var store = new StructureDatabase())
            {
                // The indexer finds csp_add by name. Of the procedure's three parameters, only
                // @First and @Second are listed, so ReturnValue is not among them.
                StoredProcedure procedure = store.Open().StoredProcedures["csp_add"];
                Assert.Equal(new[] { "@First", "@Second" }, procedure.Parameters.Xml.Select(p => (string)p.Attribute("name")));

                // Each parameter is removed and added again to give it a value. @Second goes back
                // as InOut so its changed value is returned.
                procedure.Parameters.Remove("@First");
                procedure.Parameters.Add("@First", 5);
                procedure.Parameters.Remove("@Second");
                procedure.Parameters.Add("@Second", 7, Nordalix.Database.Ldc.ParameterDirection.InOut);
                StoredProcedureResult result = procedure.Execute();

                // Traced through the body of csp_add: 5 + 7 gives the row sum 12, Second is set to
                // 12, and ReturnValue is set to First, which is 5.
                Assert.Equal("12", (string)result.Data.Element("row").Attribute("sum"));
                Assert.Equal(12, System.Convert.ToInt32(result.OutputParameters["@Second"]));
                Assert.Equal(5, result.ReturnValue);
            }
        }

        [Fact]
        public void SimpleCopyCarriesChangesBack()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                database.Tables.Add("company");
                database.Save();

                Table table = database.Tables.Lookup("company");
                // The copy's en_us display name is "company" as well, although only the table name
                // was given to Add.
                var simple = (Simple.Table)table.ToSimple();
                Assert.Equal("company", simple.Name);
                Assert.Equal("company", simple.DisplayName.GetString("en_us"));

                // The copy's name and its Swedish text are changed. Save(changes) writes them to
                // the stored table found by the same id and keeps the untouched en_us text.
                simple.Name = "customer";
                simple.DisplayName["sv"] = "kund";
                var changes = new Simple.SimpleItemContainer();
                changes.AddItem(simple);
                database.Save(changes);

                Table stored = store.Open().Tables.Lookup(table.Id);
                Assert.Equal("customer", stored.Name);
                Assert.Equal("kund", stored.DisplayName.GetString("sv"));
                Assert.Equal("company", stored.DisplayName.GetString("en_us"));
            }
        }

        [Fact]
        public void SimpleFieldsAndFilesAreAppliedBack()
        {
            using (var store = new StructureDatabase())
            {
                var database = store.Open();
                Table table = database.Tables.Add("company");
                table.Fields.Add("name", "text");
                DocumentTemplate old = database.DocumentTemplates.Add();
                old.Name = "old offer";
                Category colors = database.Categories.Add();
                database.Save();

                var name = (Simple.Field)table.Fields.Lookup("name").ToSimple();
                name.DisplayName["sv"] = "Namn";
                // New Simple items use negative ids. The field is tied to its table only through
                // the idtable attribute, and file type 113 is looked up from the database's file
                // types.
                var phone = new Simple.Field(-1001, database.FieldTypes.Lookup("text"), null, null);
                phone.SetAttribute("name", "phone");
                phone.SetAttribute("idtable", table.Id);
                var offer = new Simple.File(-1002, database.FileTypes.Lookup(113), null, null);
                offer.SetAttribute("name", "offer");
                // The deleted file has the id of the category: only the file goes.
                var deleted = new Simple.File(old.Id, database.FileTypes.Lookup(113), null, null) { State = ItemState.Deleted };
                var changes = new Simple.SimpleItemContainer();
                // One container carries a modified field, two new items and one deletion, all
                // applied by a single Save.
                changes.AddItems(new SimpleItem[] { name, phone, offer, deleted });
                database.Save(changes);

                var stored = store.Open();
                Table storedTable = stored.Tables.Lookup("company");
                Assert.Equal("Namn", storedTable.Fields.Lookup("name").DisplayName.GetString("sv"));
                // The new field had no display text set, and its Swedish display name reads back
                // as its name, "phone".
                Assert.Equal("phone", storedTable.Fields.Lookup("phone").DisplayName.GetString("sv"));
                Assert.Equal(new[] { "offer" }, stored.DocumentTemplates.ToArray().Select(d => d.Name));
                Assert.NotNull(stored.Categories.Lookup(colors.Id));

                // The text points at category 999, which was never created, so Save throws
                // ItemDoesNotExistException. The container still holds the items from the earlier
                // Save as well.
                var orphan = SimpleItems.Text(-1003, "Red");
                orphan.SetAttribute("idcategory", 999);
                changes.AddItem(orphan);
                Assert.Throws<ItemDoesNotExistException>(() => stored.Save(changes));
            }
        }
    }
}
