// Stand-in for the LDC.Session component: logs users in against the users table of the LDC store in MariaDB and keeps
// each session, with its active groups, in the sessions table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MySqlConnector;

namespace LDC
{
    /// <summary>
    /// A login session.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.Session")]
    public class Session : SessionObject
    {
        /// <summary>
        /// Logs a user in with a password and returns the new session id.
        /// </summary>
        public string Login(string userName, string password, string database, string machine, bool exclusive, string client)
        {
            using (var connection = LdcConnection.Open())
            {
                object id = LdcConnection.Command(connection,
                    "SELECT id FROM users WHERE name = @p0 AND password = SHA2(@p1, 256)", userName, password).ExecuteScalar();
                if (id == null)
                {
                    throw new COMException(string.Format("Login failed for user '{0}'.", userName), LdcConnection.E_ACCESSDENIED);
                }
                return Start(connection, (int)id, database, machine, client);
            }
        }

        /// <summary>
        /// Logs the current operating system user in and returns the new session id.
        /// </summary>
        public string Authenticate(string database, string machine, bool exclusive, string client, string domain, bool integrated)
        {
            using (var connection = LdcConnection.Open())
            {
                object id = LdcConnection.Command(connection, "SELECT id FROM users WHERE name = @p0", Environment.UserName).ExecuteScalar();
                if (id == null)
                {
                    throw new COMException(string.Format("Login failed for user '{0}'.", Environment.UserName), LdcConnection.E_ACCESSDENIED);
                }
                return Start(connection, (int)id, database, machine, client);
            }
        }

        /// <summary>
        /// The id of the session's user.
        /// </summary>
        public int UserID
        {
            get { return LdcConnection.FindSession(_identifier).UserId; }
        }

        /// <summary>
        /// Every group the session's user is a member of.
        /// </summary>
        public object[] AllGroups
        {
            get
            {
                using (var connection = LdcConnection.Open())
                {
                    return Groups(connection, UserID).Cast<object>().ToArray();
                }
            }
        }

        /// <summary>
        /// The groups active in this session; at login these are all the user's groups.
        /// </summary>
        public object[] ActiveGroups
        {
            get
            {
                using (var connection = LdcConnection.Open())
                {
                    string groups = (string)LdcConnection.Command(connection,
                        "SELECT activegroups FROM sessions WHERE id = @p0", _identifier).ExecuteScalar();
                    return (groups ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(g => (object)int.Parse(g)).ToArray();
                }
            }
            set
            {
                using (var connection = LdcConnection.Open())
                {
                    LdcConnection.Command(connection, "UPDATE sessions SET activegroups = @p0 WHERE id = @p1",
                        string.Join(",", value ?? new object[0]), _identifier).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Ends a session.
        /// </summary>
        public void Logout(string sessionIdentifier)
        {
            using (var connection = LdcConnection.Open())
            {
                LdcConnection.Command(connection, "DELETE FROM sessions WHERE id = @p0", sessionIdentifier).ExecuteNonQuery();
            }
        }

        private string Start(MySqlConnection connection, int userId, string database, string machine, string client)
        {
            // The database must exist on the server.
            LdcConnection.Open(database).Dispose();

            string id = Guid.NewGuid().ToString("B").ToUpperInvariant();
            LdcConnection.Command(connection,
                "INSERT INTO sessions (id, iduser, dbname, machine, client, activegroups) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, userId, database, machine, client, string.Join(",", Groups(connection, userId))).ExecuteNonQuery();
            _identifier = id;
            return id;
        }

        private static List<int> Groups(MySqlConnection connection, int userId)
        {
            var groups = new List<int>();
            using (var reader = LdcConnection.Command(connection,
                "SELECT idgroup FROM groupmembers WHERE iduser = @p0 ORDER BY idgroup", userId).ExecuteReader())
            {
                while (reader.Read())
                {
                    groups.Add(reader.GetInt32(0));
                }
            }
            return groups;
        }
    }
}
