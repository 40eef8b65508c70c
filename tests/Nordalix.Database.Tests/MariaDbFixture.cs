/*
 * Prepares a MariaDB test database and removes the users it added on disposal. The constructor
 * creates the ldc_tests database and a procedure that returns one result row and also sets an
 * INOUT and an OUT parameter. It then inserts two users who share one password hash, puts the
 * first into group 1 and both into group 2. Dispose opens a new connection and removes group
 * memberships and sessions before the users rows. Run sends each statement through
 * LdcConnection.Command.
 */
using System;
using LDC;

namespace Nordalix.Database.Tests
{
    /// <summary>
    /// Creates two logins (an administrator and a plain user) and a database with a stored procedure in MariaDB,
    /// and removes the logins afterwards. Needs the server set up by stubs/Ldc/setup-mariadb.sh.
    /// </summary>
    public sealed class MariaDbFixture : IDisposable
    {
        public const string Database = "ldc_tests";
        public const string Password = "secret";
        /// <summary>
        /// Eight hex characters of a new GUID give each fixture instance its own user names, so
        /// Dispose matches just the rows this instance inserted.
        /// </summary>
        public readonly string Admin = "admin_" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public readonly string User = "user_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public MariaDbFixture()
        {
            using (var connection = LdcConnection.Open())
            {
                Run(connection, "CREATE DATABASE IF NOT EXISTS ldc_tests");
                Run(connection, "CREATE OR REPLACE PROCEDURE ldc_tests.csp_double(IN Value INT, INOUT Doubled INT, OUT ReturnValue INT) "
                    + "BEGIN SELECT Value AS value, Value * 2 AS doubled; SET Doubled = Value * 2; SET ReturnValue = Value + 1; END");
                // Both users get SHA2(…, 256) of the same password, and the server computes the
                // hash.
                Run(connection, "INSERT INTO users (name, password) VALUES (@p0, SHA2(@p2, 256)), (@p1, SHA2(@p2, 256))", Admin, User, Password);
                Run(connection, "INSERT INTO groupmembers (iduser, idgroup) SELECT id, 1 FROM users WHERE name = @p0", Admin);
                Run(connection, "INSERT INTO groupmembers (iduser, idgroup) SELECT id, 2 FROM users WHERE name IN (@p0, @p1)", Admin, User);
            }
        }

        public void Dispose()
        {
            using (var connection = LdcConnection.Open())
            {
                // Group memberships and sessions point at users through iduser, so they are
                // deleted before the users rows.
                Run(connection, "DELETE g FROM groupmembers g JOIN users u ON u.id = g.iduser WHERE u.name IN (@p0, @p1)", Admin, User);
                Run(connection, "DELETE s FROM sessions s JOIN users u ON u.id = s.iduser WHERE u.name IN (@p0, @p1)", Admin, User);
                Run(connection, "DELETE FROM users WHERE name IN (@p0, @p1)", Admin, User);
            }
        }

        private static void Run(MySqlConnector.MySqlConnection connection, string sql, params object[] values)
        {
            LdcConnection.Command(connection, sql, values).ExecuteNonQuery();
        }
    }
}
