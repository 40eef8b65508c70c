// Stand-in for the LDC.DataStructure component: the data structure of the database a session is logged in to, kept
// in MariaDB. Creating it for a session id is how a client tells whether the session is valid.
using System.Runtime.InteropServices;

namespace LDC
{
    /// <summary>
    /// The data structure of a session's database.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.DataStructure")]
    public class DataStructure
    {
        private string _identifier;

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
