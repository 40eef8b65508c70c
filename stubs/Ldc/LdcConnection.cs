// Stand-in for the LDC server's link to its database server: every LDC component here reaches MariaDB through
// this class, on the server and login that Ldc.dll.config names.
using System;
using System.Configuration;
using System.Runtime.InteropServices;
using MySqlConnector;

namespace LDC
{
    /// <summary>
    /// Opens connections to MariaDB and looks up sessions, for all components of the stand-in.
    /// </summary>
    public static class LdcConnection
    {
        /// <summary>LDC_E_SERVER: the database cannot be opened.</summary>
        public const int E_SERVER = -2130492517;

        /// <summary>LDC_E_NODATA: the server reported errors, such as an unknown stored procedure.</summary>
        public const int E_NODATA = -2147217887;

        /// <summary>E_ACCESSDENIED: wrong user, password or session.</summary>
        public const int E_ACCESSDENIED = -2147024891;

        private static readonly string _connectionString = ConfigurationManager
            .OpenExeConfiguration(typeof(LdcConnection).Assembly.Location)
            .AppSettings.Settings["ConnectionString"].Value;

        /// <summary>
        /// Opens a connection to the server's own store (users, groups, sessions) or, when a name is given,
        /// to that database on the same server.
        /// </summary>
        public static MySqlConnection Open(string database = null)
        {
            var builder = new MySqlConnectionStringBuilder(_connectionString) { AllowUserVariables = true };
            if (database != null)
            {
                builder.Database = database;
            }
            var connection = new MySqlConnection(builder.ConnectionString);
            try
            {
                connection.Open();
            }
            catch (MySqlException ex) when (ex.ErrorCode == MySqlErrorCode.UnknownDatabase)
            {
                connection.Dispose();
                throw new COMException(string.Format("Cannot open database '{0}' requested by the login.", database), E_SERVER);
            }
            return connection;
        }

        /// <summary>
        /// Creates a command whose values are bound as @p0, @p1, ...
        /// </summary>
        public static MySqlCommand Command(MySqlConnection connection, string sql, params object[] values)
        {
            var command = new MySqlCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Returns the user id and database of a logged in session; an unknown id fails as access denied.
        /// </summary>
        public static (int UserId, string Database) FindSession(string sessionIdentifier)
        {
            using (var connection = Open())
            using (var reader = Command(connection, "SELECT iduser, dbname FROM sessions WHERE id = @p0", sessionIdentifier).ExecuteReader())
            {
                if (!reader.Read())
                {
                    throw new COMException(string.Format("The session '{0}' is not logged in.", sessionIdentifier), E_ACCESSDENIED);
                }
                return (reader.GetInt32(0), reader.GetString(1));
            }
        }
    }

    /// <summary>
    /// A component that works on one logged in session.
    /// </summary>
    public abstract class SessionObject
    {
        protected string _identifier;

        /// <summary>
        /// The session this object works on; setting an id that is not logged in fails.
        /// </summary>
        public string SessionIdentifier
        {
            get { return _identifier; }
            set
            {
                LdcConnection.FindSession(value);
                _identifier = value;
            }
        }
    }
}
