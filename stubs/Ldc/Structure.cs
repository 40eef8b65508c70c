// Stand-in for the LDC server's structure store: the records of a database's structure (tables, fields, relations,
// categories with their strings, groups, users, policies, files) kept as XML in the ldc_records table of that
// MariaDB database, the metadata that describes their attributes, and the rules that apply a batch to them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MySqlConnector;

namespace LDC
{
    /// <summary>
    /// Reads a database's structure and prepares the batches that <see cref="Database"/> applies to it.
    /// </summary>
    public static class Structure
    {
        /// <summary>
        /// The server's languages, field and file types and the attributes of each kind of record. An attribute whose
        /// source is string, category, policy or user holds the id of such a record.
        /// </summary>
        public static readonly XElement Metadata = XElement.Parse(@"
<metadata>
  <language code='en_us' active='1' default='1'/>
  <language code='sv' active='1' default='0'/>
  <fieldtype id='1' name='primarykey' active='1' creatable='0' en_us='Primary key'/>
  <fieldtype id='2' name='text' active='1' creatable='1' en_us='Text'/>
  <fieldtype id='5' name='integer' active='1' creatable='1' en_us='Integer'/>
  <fieldtype id='6' name='decimal' active='1' creatable='1' en_us='Decimal'/>
  <fieldtype id='11' name='date' active='1' creatable='1' en_us='Date'/>
  <fieldtype id='15' name='yesno' active='1' creatable='1' en_us='Yes/No'/>
  <fieldtype id='16' name='relation' active='1' creatable='1' en_us='Relation'/>
  <fieldtype id='17' name='user' active='1' creatable='1' en_us='User'/>
  <fieldtype id='19' name='option' active='1' creatable='1' en_us='Option'/>
  <fieldtype id='22' name='memo' active='1' creatable='1' en_us='Memo'/>
  <filetype id='111' name='filter' cached='1' instructure='1' en_us='Filter'/>
  <filetype id='112' name='view' cached='1' instructure='1' en_us='View'/>
  <filetype id='113' name='documenttemplate' cached='0' instructure='1' en_us='Document template'/>
  <filetype id='114' name='report' cached='0' instructure='1' en_us='Report'/>
  <filetype id='121' name='vba' cached='0' instructure='0' en_us='VBA'/>
  <filetype id='122' name='settings' cached='0' instructure='0' en_us='Settings'/>
  <filetype id='123' name='actionpad' cached='0' instructure='0' en_us='Action pads'/>
  <attributes>
    <table>
      <attribute name='name' type='0'/>
      <attribute name='localname' source='string' type='1'/>
      <attribute name='tableorder' type='0'/>
      <attribute name='idpolicy' source='policy' type='1'/>
    </table>
    <field>
      <attribute name='name' type='0'/>
      <attribute name='localname' source='string' type='1'/>
      <attribute name='fieldtype' type='0'/>
      <attribute name='idtable' type='0'/>
      <attribute name='fieldorder' type='0'/>
      <attribute name='idpolicy' source='policy' type='1'/>
      <attribute name='idcategory' source='category' type='1'/>
      <attribute name='defaultvalue' type='0'/>
      <attribute name='required' type='0'/>
      <attribute name='length' type='0'/>
      <attribute name='separator' type='0'/>
      <attribute name='separatorlocalname' source='string' type='1'/>
      <attribute name='relationside' type='0'/>
      <attribute name='relationmaxcount' type='0'/>
      <attribute name='relationsingle' type='0'/>
      <attribute name='relatedtable' type='0'/>
    </field>
    <relation>
      <attribute name='idfield1' type='0'/>
      <attribute name='idfield2' type='0'/>
    </relation>
    <category>
      <attribute name='name' type='0'/>
      <attribute name='shared' type='0'/>
    </category>
    <string>
      <attribute name='idcategory' source='category' type='1' constant='1'/>
      <attribute name='stringorder' type='0'/>
      <attribute name='color' type='0'/>
      <attribute name='inactive' type='0'/>
      <attribute name='key' type='0'/>
      <attribute name='timestamp' type='0'/>
      <attribute name='en_us' type='0'/>
      <attribute name='sv' type='0'/>
    </string>
    <group>
      <attribute name='name' type='0'/>
      <attribute name='description' type='0'/>
    </group>
    <user>
      <attribute name='username' type='0'/>
      <attribute name='name' type='0'/>
      <attribute name='email' type='0'/>
    </user>
    <policy>
      <attribute name='name' type='0'/>
      <attribute name='description' type='0'/>
      <attribute name='type' type='0'/>
      <attribute name='localname' source='string' type='1'/>
    </policy>
    <file>
      <attribute name='name' type='0'/>
      <attribute name='folder' type='0'/>
      <attribute name='guid' type='0'/>
      <attribute name='idpolicy' source='policy' type='1'/>
      <attribute name='iduser' source='user' type='1'/>
      <attribute name='timestamp' type='0'/>
    </file>
  </attributes>
</metadata>");

        private static readonly HashSet<string> _references = new HashSet<string>(
            Metadata.Descendants("attribute")
                .Where(a => new[] { "string", "category", "policy", "user" }.Contains((string)a.Attribute("source")))
                .Select(a => (string)a.Attribute("name")),
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Opens the session's database, creating the record table with the system category (1, which holds the
        /// display names of tables and fields) and the administrators' group (1) the first time.
        /// </summary>
        public static MySqlConnection Open(string database)
        {
            var connection = LdcConnection.Open(database);
            LdcConnection.Command(connection,
                "CREATE TABLE IF NOT EXISTS ldc_records (tablename VARCHAR(64) NOT NULL, id INT NOT NULL, xml MEDIUMTEXT NOT NULL, PRIMARY KEY (tablename, id))")
                .ExecuteNonQuery();
            LdcConnection.Command(connection,
                "INSERT IGNORE INTO ldc_records (tablename, id, xml) VALUES ('category', 1, @p0), ('group', 1, @p1)",
                "<category idcategory=\"1\" name=\"System\" />",
                "<group idgroup=\"1\" name=\"Administrators\" />").ExecuteNonQuery();
            return connection;
        }

        /// <summary>
        /// The database structure: tables with their fields, relations, categories with their strings, groups,
        /// users, policies, and the database's stored procedures with their parameters.
        /// </summary>
        public static XElement Read(MySqlConnection connection)
        {
            var records = Records(connection);
            var structure = new XElement("database");
            foreach (XElement table in Kind(records, "table"))
            {
                table.Add(Kind(records, "field").Where(f => (string)f.Attribute("idtable") == (string)table.Attribute("idtable")));
                structure.Add(table);
            }
            structure.Add(Kind(records, "relation"));
            foreach (XElement category in Kind(records, "category"))
            {
                category.Add(Kind(records, "string").Where(s => (string)s.Attribute("idcategory") == (string)category.Attribute("idcategory")));
                structure.Add(category);
            }
            structure.Add(Kind(records, "group"), Kind(records, "user"), Kind(records, "policy"));
            structure.Add(Procedures(connection));
            return structure;
        }

        /// <summary>
        /// The file catalog, without the files' contents.
        /// </summary>
        public static XElement ReadFiles(MySqlConnection connection)
        {
            return new XElement("files", Kind(Records(connection), "file").Select(f => new XElement(f.Name, f.Attributes())));
        }

        /// <summary>
        /// The SQL that removes the records kept inside a removed record: the fields of a table, the strings of a
        /// category (@p1 is the removed record's id).
        /// </summary>
        public static string RemoveChildren(string table)
        {
            switch (table)
            {
                case "table":
                    return "DELETE FROM ldc_records WHERE tablename = 'field' AND xml LIKE CONCAT('% idtable=\"', @p1, '\"%')";
                case "category":
                    return "DELETE FROM ldc_records WHERE tablename = 'string' AND xml LIKE CONCAT('% idcategory=\"', @p1, '\"%')";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unwraps a batch into single records: strings sent inside their category, members sent inside their
        /// group or policy ("addmember", applied after all records).
        /// </summary>
        public static List<(string Operation, XElement Record)> Flatten(IEnumerable<(string Operation, XElement Record)> changes)
        {
            var records = new List<(string, XElement)>();
            var members = new List<(string, XElement)>();
            foreach (var (operation, record) in changes)
            {
                if (operation != "removemember" && record.Name == "category" && record.Elements("string").Any())
                {
                    records.AddRange(record.Elements("string").Select(s => (operation, s)));
                }
                else if (operation != "removemember" && record.Name == "group" && record.Attribute("idgroup") == null)
                {
                    members.AddRange(record.Elements().Select(m => ("addmember", new XElement("group", m.Attribute("idgroup"), m))));
                }
                else if (operation != "removemember" && record.Name == "policy" && record.Elements("group").Any())
                {
                    members.Add(("addmember", record));
                }
                else
                {
                    records.Add((operation, record));
                }
            }
            records.AddRange(members);
            return records;
        }

        /// <summary>
        /// Replaces the temporary (negative) ids that name records added earlier in the batch by their new ids.
        /// </summary>
        public static void MapIds(XElement record, Dictionary<int, int> newIds)
        {
            foreach (XAttribute attribute in record.DescendantsAndSelf().Attributes())
            {
                string name = attribute.Name.LocalName;
                if ((name.StartsWith("id", StringComparison.OrdinalIgnoreCase) || _references.Contains(name))
                    && int.TryParse(attribute.Value, out int id) && id < 0 && newIds.TryGetValue(id, out int newId))
                {
                    attribute.Value = newId.ToString();
                }
            }
        }

        /// <summary>
        /// The attribute that tells a member of a group (user, subgroup) or policy (group) apart.
        /// </summary>
        public static XName MemberKey(XElement parent, XElement member)
        {
            if (member.Name == "group")
            {
                return parent.Name == "policy" ? "idgroup" : "idsubgroup";
            }
            return "id" + member.Name.LocalName;
        }

        /// <summary>
        /// Adds the members to the stored record, replacing one with the same key.
        /// </summary>
        public static void SetMembers(XElement stored, IEnumerable<XElement> members)
        {
            foreach (XElement member in members.ToList())
            {
                XName key = MemberKey(stored, member);
                stored.Elements(member.Name).Where(m => (string)m.Attribute(key) == (string)member.Attribute(key)).Remove();
                stored.Add(new XElement(member));
            }
        }

        private static List<XElement> Records(MySqlConnection connection)
        {
            var records = new List<XElement>();
            using (var reader = LdcConnection.Command(connection, "SELECT xml FROM ldc_records ORDER BY tablename, id").ExecuteReader())
            {
                while (reader.Read())
                {
                    records.Add(XElement.Parse(reader.GetString(0)));
                }
            }
            return records;
        }

        private static IEnumerable<XElement> Kind(List<XElement> records, string name)
        {
            return records.Where(r => r.Name == name).Select(r => new XElement(r)).ToList();
        }

        /// <summary>
        /// The procedures of the database; the OUT parameter ReturnValue is the procedure's return value.
        /// </summary>
        private static IEnumerable<XElement> Procedures(MySqlConnection connection)
        {
            var procedures = new Dictionary<string, XElement>();
            using (var reader = LdcConnection.Command(connection,
                "SELECT r.ROUTINE_NAME, p.PARAMETER_NAME, p.PARAMETER_MODE, p.DATA_TYPE, p.CHARACTER_MAXIMUM_LENGTH FROM information_schema.ROUTINES r "
                + "LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ROUTINE_TYPE = 'PROCEDURE' "
                + "WHERE r.ROUTINE_SCHEMA = DATABASE() AND r.ROUTINE_TYPE = 'PROCEDURE' ORDER BY r.ROUTINE_NAME, p.ORDINAL_POSITION").ExecuteReader())
            {
                while (reader.Read())
                {
                    string name = reader.GetString(0);
                    if (!procedures.TryGetValue(name, out XElement procedure))
                    {
                        procedures[name] = procedure = new XElement("procedure", new XAttribute("name", name), new XAttribute("system", 0));
                    }
                    if (reader.IsDBNull(1) || string.Equals(reader.GetString(1), "ReturnValue", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    procedure.Add(new XElement("parameter",
                        new XAttribute("name", "@" + reader.GetString(1)),
                        new XAttribute("value", ""),
                        new XAttribute("valuetype", ValueType(reader.GetString(3))),
                        new XAttribute("output", reader.GetString(2) == "IN" ? 0 : 1),
                        new XAttribute("length", reader.IsDBNull(4) ? 0 : Math.Min(reader.GetInt64(4), int.MaxValue))));
                }
            }
            return procedures.Values;
        }

        /// <summary>
        /// The variant type (VT_...) of a MariaDB column type.
        /// </summary>
        private static int ValueType(string dataType)
        {
            switch (dataType)
            {
                case "int": case "smallint": case "mediumint": case "bigint": return 3;
                case "tinyint": return 17;
                case "float": return 4;
                case "double": return 5;
                case "decimal": return 14;
                case "date": case "datetime": case "timestamp": return 7;
                default: return 8;
            }
        }
    }
}
