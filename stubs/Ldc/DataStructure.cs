// Stand-in for the LDC.DataStructure component: the data structure of the database a session is logged in to, kept
// in MariaDB. Creating it for a session id is how a client tells whether the session is valid.
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace LDC
{
    /// <summary>
    /// The data structure of a session's database.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.DataStructure")]
    public class DataStructure : SessionObject
    {
        /// <summary>The server's languages, field and file types and attribute definitions.</summary>
        public string GetMetadata()
        {
            return Structure.Metadata.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The structure of the session's database (see <see cref="Structure.Read"/>).</summary>
        public string GetDatabaseStructure()
        {
            using (var connection = Structure.Open(LdcConnection.FindSession(_identifier).Database))
            {
                return Structure.Read(connection).ToString(SaveOptions.DisableFormatting);
            }
        }

        /// <summary>The file catalog of the session's database.</summary>
        public string GetFileStructure()
        {
            using (var connection = Structure.Open(LdcConnection.FindSession(_identifier).Database))
            {
                return Structure.ReadFiles(connection).ToString(SaveOptions.DisableFormatting);
            }
        }
    }
}
