// Stand-in for the LDC.DatabaseAccess component: calls a stored procedure in the named MariaDB database with the
// input values given, and hands back its rows as one XML document, its output values and its return value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using MySqlConnector;

namespace LDC
{
    /// <summary>
    /// Executes stored procedures. A procedure's return value is its OUT parameter named ReturnValue, 0 without one.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.DatabaseAccess")]
    public class DatabaseAccess
    {
        /// <summary>The database the procedure lives in.</summary>
        public string Database { get; set; }

        /// <summary>The format of the returned rows; 2 is XML.</summary>
        public int DatasetFormat { get; set; }

        /// <summary>The name of the stored procedure.</summary>
        public string Procedure { get; set; }

        /// <summary>Input values by parameter name ("@Name").</summary>
        public IDictionary<string, object> InputValue { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Output values by parameter name ("@Name"), filled by <see cref="ExecuteProcedure"/>.</summary>
        public IDictionary<string, object> OutputValue { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The procedure's return value.</summary>
        public int ReturnValue { get; private set; }

        /// <summary>
        /// Calls the procedure and returns its rows as &lt;xml&gt;&lt;row column="value" .../&gt;&lt;/xml&gt;.
        /// </summary>
        public string ExecuteProcedure()
        {
            using (var connection = LdcConnection.Open(Database))
            {
                var parameters = new List<(string Name, string Mode)>();
                using (var reader = LdcConnection.Command(connection,
                    "SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @p0 AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION",
                    Procedure).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        parameters.Add((reader.GetString(0), reader.GetString(1)));
                    }
                }
                if (parameters.Count == 0 && Convert.ToInt32(LdcConnection.Command(connection,
                    "SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_NAME = @p0 AND ROUTINE_TYPE = 'PROCEDURE'",
                    Procedure).ExecuteScalar()) == 0)
                {
                    throw new COMException(string.Format("Could not find stored procedure '{0}'.", Procedure), LdcConnection.E_NODATA);
                }

                // IN parameters are bound directly, OUT and INOUT ones through user variables read back after the call.
                var values = parameters.Select(p => InputValue.TryGetValue("@" + p.Name, out object value) ? value : null).ToArray();
                var outputs = Enumerable.Range(0, parameters.Count).Where(i => parameters[i].Mode != "IN").ToList();
                string sql = string.Concat(outputs.Select(i => string.Format("SET @ldc_out{0} = @p{0}; ", i)))
                    + string.Format("CALL `{0}`({1})", Procedure.Replace("`", "``"),
                        string.Join(", ", parameters.Select((p, i) => (p.Mode == "IN" ? "@p" : "@ldc_out") + i)));

                var xml = new XElement("xml");
                try
                {
                    using (var reader = LdcConnection.Command(connection, sql, values).ExecuteReader())
                    {
                        do
                        {
                            while (reader.Read())
                            {
                                xml.Add(new XElement("row", Enumerable.Range(0, reader.FieldCount)
                                    .Where(i => !reader.IsDBNull(i))
                                    .Select(i => new XAttribute(System.Xml.XmlConvert.EncodeLocalName(reader.GetName(i)), Format(reader.GetValue(i))))));
                            }
                        }
                        while (reader.NextResult());
                    }
                }
                catch (MySqlException ex)
                {
                    throw new COMException(ex.Message, unchecked((int)0x80004005)); // E_FAIL
                }

                OutputValue.Clear();
                ReturnValue = 0;
                if (outputs.Count > 0)
                {
                    using (var reader = LdcConnection.Command(connection,
                        "SELECT " + string.Join(", ", outputs.Select(i => "@ldc_out" + i))).ExecuteReader())
                    {
                        reader.Read();
                        for (int j = 0; j < outputs.Count; j++)
                        {
                            string name = parameters[outputs[j]].Name;
                            object value = reader.IsDBNull(j) ? null : reader.GetValue(j);
                            OutputValue["@" + name] = value;
                            if (string.Equals(name, "ReturnValue", StringComparison.OrdinalIgnoreCase))
                            {
                                ReturnValue = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
                return xml.ToString(SaveOptions.DisableFormatting);
            }
        }

        private static string Format(object value)
        {
            if (value is DateTime date)
            {
                return date.ToString("s", CultureInfo.InvariantCulture);
            }
            if (value is byte[] bytes)
            {
                return Convert.ToBase64String(bytes);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
