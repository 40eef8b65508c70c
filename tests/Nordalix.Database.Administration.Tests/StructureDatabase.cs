using System;
using LDC;
using Nordalix.Database.Ldc;

namespace Nordalix.Database.Administration.Tests
{
    /// <summary>
    /// A new MariaDB database with a stored procedure and a login to it, for one test of the Full
    /// model; dropped afterwards. Needs the server set up by stubs/Ldc/setup-mariadb.sh.
    /// </summary>
    public sealed class StructureDatabase : IDisposable
    {
        private readonly string _name = "ldc_admin_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly LdcSession _session;

        public StructureDatabase()
        {
            using (var connection = LdcConnection.Open())
            {
                Run(connection, "CREATE DATABASE " + _name);
                Run(connection, "CREATE PROCEDURE " + _name + ".csp_add(IN First INT, INOUT Second INT, OUT ReturnValue INT) "
                    + "BEGIN SELECT First + Second AS sum; SET Second = First + Second; SET ReturnValue = First; END");
                Run(connection, "INSERT INTO users (name, password) VALUES (@p0, SHA2('secret', 256))", _name);
            }
            _session = new LdcSession(_name);
            _session.Login(_name, "secret");
        }

        /// <summary>
        /// Opens the structure as it is stored now.
        /// </summary>
        public Full.Database Open()
        {
            return new Full.Database(_session);
        }

        /// <summary>
        /// Stores a record as the server holds it, for an item no client can add (a system item).
        /// </summary>
        public void AddRecord(string table, int id, string xml)
        {
            using (var connection = Structure.Open(_name))
            {
                Run(connection, "INSERT INTO ldc_records (tablename, id, xml) VALUES (@p0, @p1, @p2)", table, id, xml);
            }
        }

        public void Dispose()
        {
            _session.Logout();
            using (var connection = LdcConnection.Open())
            {
                Run(connection, "DELETE FROM users WHERE name = @p0", _name);
                Run(connection, "DROP DATABASE " + _name);
            }
        }

        private static void Run(MySqlConnector.MySqlConnection connection, string sql, params object[] values)
        {
            LdcConnection.Command(connection, sql, values).ExecuteNonQuery();
        }
    }
}
