// Stand-in for the LDCQuery.Queries and LDCQuery.Query components: each holds a loaded query document and gives it
// back as text.
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace LDCQuery
{
    /// <summary>
    /// A set of queries loaded from XML.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDCQuery.Queries")]
    public class Queries
    {
        private XDocument _xml;

        /// <summary>The loaded XML as text; setting it loads the text.</summary>
        public string Text
        {
            get { return _xml == null ? string.Empty : _xml.ToString(); }
            set { Load(value); }
        }

        /// <summary>Loads the queries; malformed XML fails.</summary>
        public void Load(string xml)
        {
            _xml = XDocument.Parse(xml);
        }
    }

    /// <summary>
    /// One query loaded from XML.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDCQuery.Query")]
    public class Query
    {
        private XDocument _xml;

        /// <summary>The loaded XML as text; setting it loads the text.</summary>
        public string Text
        {
            get { return _xml == null ? string.Empty : _xml.ToString(); }
            set { Load(value); }
        }

        /// <summary>Loads the query; malformed XML fails.</summary>
        public void Load(string xml)
        {
            _xml = XDocument.Parse(xml);
        }
    }
}
