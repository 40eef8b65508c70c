// Stand-in for the LDC.Database component: takes batches of records as XML (<xml><table idtable="-1" .../></xml>,
// the id attribute of a record being "id" + its element name), keeps them until UpdateBatch2 writes them to the
// ldc_records table of the session's MariaDB database, and hands file contents back by id. Records that a batch adds
// get ids above 1000, and later records of the same batch that name them by their temporary (negative) id are
// given the new id.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using MySqlConnector;

namespace LDC
{
    /// <summary>
    /// Adds, updates and removes records of a session's database in batches.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.Database")]
    public class Database : SessionObject
    {
        private readonly List<(string Operation, XElement Record)> _pending = new List<(string Operation, XElement Record)>();

        /// <summary>
        /// How the client wants conflicting changes handled; kept as given.
        /// </summary>
        public int UpdateMode { get; set; }

        /// <summary>Queues the records of a batch as new records.</summary>
        public void AddDatabase(string xml) { Queue("add", xml); }

        /// <summary>Adds the records of a batch at once and returns the new ids.</summary>
        public string AddDatabase2(string xml) { return Apply(Parse("add", xml)); }

        /// <summary>Adds the string records of a batch at once and returns the new ids.</summary>
        public string AddString(string xml) { return AddDatabase2(xml); }

        /// <summary>Queues changes to existing records.</summary>
        public void UpdateDatabase(string xml) { Queue("update", xml); }

        /// <summary>Queues records to remove.</summary>
        public void RemoveDatabase(string xml) { Queue("remove", xml); }

        /// <summary>Queues members (child elements) to remove from their group records.</summary>
        public void RemoveMember(string xml) { Queue("removemember", xml); }

        /// <summary>Queues file records, their content base64 text; a file is added or replaced by its idfile.</summary>
        public void UpdateFile(string xml, object attribute, ref object value) { Queue("update", xml); }

        /// <summary>Writes every queued change in one transaction and returns the new ids of the added records.</summary>
        public string UpdateBatch2()
        {
            string reply = Apply(_pending);
            _pending.Clear();
            return reply;
        }

        /// <summary>Returns the content of a file record.</summary>
        public byte[] GetFile(int idfile)
        {
            using (var connection = Open())
            {
                string xml = (string)LdcConnection.Command(connection,
                    "SELECT xml FROM ldc_records WHERE tablename = 'file' AND id = @p0", idfile).ExecuteScalar();
                if (xml == null)
                {
                    throw new COMException(string.Format("The file {0} does not exist.", idfile), LdcConnection.E_NODATA);
                }
                return Convert.FromBase64String(XElement.Parse(xml).Value);
            }
        }

        private void Queue(string operation, string xml)
        {
            _pending.AddRange(Parse(operation, xml));
        }

        private static List<(string Operation, XElement Record)> Parse(string operation, string xml)
        {
            return XElement.Parse(xml).Elements().Select(e => (operation, e)).ToList();
        }

        private MySqlConnection Open()
        {
            return Structure.Open(LdcConnection.FindSession(_identifier).Database);
        }

        private string Apply(List<(string Operation, XElement Record)> changes)
        {
            var reply = new XElement("xml");
            var newIds = new Dictionary<int, int>();
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var (operation, record) in Structure.Flatten(changes))
                {
                    Structure.MapIds(record, newIds);
                    string table = record.Name.LocalName;
                    XName key = "id" + table;
                    int id = (int?)record.Attribute(key) ?? 0;
                    XElement stored = Load(connection, transaction, table, id);

                    if (operation == "remove")
                    {
                        Run(connection, transaction, "DELETE FROM ldc_records WHERE tablename = @p0 AND id = @p1", table, id);
                        string removeChildren = Structure.RemoveChildren(table);
                        if (removeChildren != null)
                        {
                            Run(connection, transaction, removeChildren, table, id);
                        }
                        continue;
                    }
                    if (operation == "removemember")
                    {
                        if (stored != null)
                        {
                            foreach (XElement member in record.Elements())
                            {
                                XName memberKey = Structure.MemberKey(stored, member);
                                stored.Elements(member.Name).Where(m => (string)m.Attribute(memberKey) == (string)member.Attribute(memberKey)).Remove();
                            }
                            Store(connection, transaction, table, id, stored);
                        }
                        continue;
                    }
                    if (operation == "addmember")
                    {
                        if (stored != null)
                        {
                            Structure.SetMembers(stored, record.Elements());
                            Store(connection, transaction, table, id, stored);
                        }
                        continue;
                    }
                    if (operation == "update" && stored != null)
                    {
                        foreach (XAttribute attribute in record.Attributes())
                        {
                            stored.SetAttributeValue(attribute.Name, attribute.Value);
                        }
                        if (record.Nodes().Any())
                        {
                            stored.ReplaceNodes(record.Nodes());
                        }
                        Store(connection, transaction, table, id, stored);
                        continue;
                    }

                    // An added record, or an update of one not stored yet, gets a new id unless it brings a positive one.
                    int newId = operation == "update" && id > 0 ? id : Convert.ToInt32(Command(connection, transaction,
                        "SELECT GREATEST(COALESCE(MAX(id), 0) + 1, 1001) FROM ldc_records WHERE tablename = @p0", table).ExecuteScalar());
                    if (id < 0)
                    {
                        newIds[id] = newId;
                    }
                    var added = new XElement(record);
                    added.SetAttributeValue(key, newId);
                    Run(connection, transaction, "INSERT INTO ldc_records (tablename, id, xml) VALUES (@p0, @p1, @p2)", table, newId, added.ToString());
                    if (operation == "add")
                    {
                        reply.Add(new XElement("record", new XAttribute("table", table), new XAttribute("idold", id), new XAttribute("idnew", newId)));
                    }
                }
                transaction.Commit();
            }
            return reply.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Load(MySqlConnection connection, MySqlTransaction transaction, string table, int id)
        {
            string xml = (string)Command(connection, transaction, "SELECT xml FROM ldc_records WHERE tablename = @p0 AND id = @p1", table, id).ExecuteScalar();
            return xml == null ? null : XElement.Parse(xml);
        }

        private static void Store(MySqlConnection connection, MySqlTransaction transaction, string table, int id, XElement stored)
        {
            Run(connection, transaction, "UPDATE ldc_records SET xml = @p2 WHERE tablename = @p0 AND id = @p1", table, id, stored.ToString());
        }

        private static void Run(MySqlConnection connection, MySqlTransaction transaction, string sql, params object[] values)
        {
            Command(connection, transaction, sql, values).ExecuteNonQuery();
        }

        private static MySqlCommand Command(MySqlConnection connection, MySqlTransaction transaction, string sql, params object[] values)
        {
            var command = LdcConnection.Command(connection, sql, values);
            command.Transaction = transaction;
            return command;
        }
    }
}
