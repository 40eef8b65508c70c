using System;
using System.Collections.Generic;
using System.Configuration;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// On a hosting server several customers' databases share one server, and a username may be
    /// used in one database only. The setting "HostingServer" (appSettings) turns the check on.
    /// </summary>
    public class HostingValidation
    {
        private static readonly Dictionary<string, string> _lookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static bool IsHostingServer
        {
            get
            {
                bool value;
                return Boolean.TryParse(ConfigurationManager.AppSettings["HostingServer"], out value) && value;
            }
        }

        /// <summary>
        /// Records that the username belongs to the database.
        /// </summary>
        public static void SaveUserInLookup(string username, string databaseName)
        {
            lock (_lookup)
            {
                _lookup[username] = databaseName;
            }
        }

        /// <summary>
        /// Refuses a username already recorded for any database.
        /// </summary>
        public void ValidateUser(Simple.User user)
        {
            lock (_lookup)
            {
                if (user != null && user.Username != null && _lookup.ContainsKey(user.Username))
                {
                    throw new DuplicateUserException(user.Username);
                }
            }
        }
    }
}
