// Stand-in for the LDCQuery.Queries and LDCQuery.Query components: each holds a loaded query document and gives it
// back as text.
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace LDCQuery
{
    /// <summary>
    /// A query document loaded from XML, as both components hold one.
    /// </summary>
    public abstract class QueryDocument
    {
        private XDocument _xml;

        /// <summary>The loaded XML as text; setting it loads the text.</summary>
        public string Text
        {
            get { return _xml == null ? string.Empty : _xml.ToString(); }
            set { Load(value); }
        }

        /// <summary>Loads the document; malformed XML fails.</summary>
        public void Load(string xml)
        {
            _xml = XDocument.Parse(xml);
        }
    }

    /// <summary>
    /// A set of queries loaded from XML.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDCQuery.Queries")]
    public class Queries : QueryDocument
    {
    }

    /// <summary>
    /// One query loaded from XML.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDCQuery.Query")]
    public class Query : QueryDocument
    {
    }
}
