// Stand-in for the LDC.File component: adds, replaces and removes files of the file catalog of a session's database,
// through the same record store as LDC.Database (file records, their content base64 text).
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace LDC
{
    /// <summary>
    /// Keeps the files of a session's database.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDC.File")]
    public class File : SessionObject
    {
        /// <summary>Adds the file of &lt;xml&gt;&lt;file ...&gt;base64&lt;/file&gt;&lt;/xml&gt;; response is its new id.</summary>
        public void AddFile(string xml, object folder, ref object response, ref object message)
        {
            string reply = Component().AddDatabase2(xml);
            response = XElement.Parse(reply).Elements("record").Select(r => (string)r.Attribute("idnew")).FirstOrDefault();
        }

        /// <summary>Replaces the attributes (and content, when given) of the files of the batch.</summary>
        public void UpdateFile(string xml, object folder, ref object messageText, ref object messageCode)
        {
            var database = Component();
            database.UpdateDatabase(xml);
            database.UpdateBatch2();
        }

        /// <summary>Removes a file.</summary>
        public void RemoveFile(int idfile, object folder)
        {
            var database = Component();
            database.RemoveDatabase(new XElement("xml", new XElement("file", new XAttribute("idfile", idfile))).ToString());
            database.UpdateBatch2();
        }

        /// <summary>Ends the object's use of the session.</summary>
        public void Destroy()
        {
            _identifier = null;
        }

        private Database Component()
        {
            return new Database { SessionIdentifier = _identifier };
        }
    }
}
