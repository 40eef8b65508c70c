// Stand-in for the LDCQueryGenerator.ExpressionParser component: splits an expression over a table of the data-model
// XML (<table name=".."><field name=".."/></table>) into an XML tree of its terms, checking each name against the
// table's fields.
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace LDCQueryGenerator
{
    /// <summary>
    /// Parses expressions into XML.
    /// </summary>
    [ComVisible(true)]
    [ProgId("LDCQueryGenerator.ExpressionParser")]
    public class ExpressionParser
    {
        private static readonly Regex _term = new Regex(
            @"\G\s*(?:(?<string>'(?:[^']|'')*'|""[^""]*"")|(?<number>\d+(?:\.\d+)?)|(?<name>[A-Za-z_][\w.]*)|(?<operator><=|>=|<>|!=|=|<|>|\+|-|\*|/|\(|\)|,))");

        private static readonly string[] _keywords = { "and", "or", "not", "like", "is", "null", "in" };

        /// <summary>Parses an expression in the given table.</summary>
        public ParsedExpression Parse(string dataStructure, string table, string expression)
        {
            return new ParsedExpression(Terms("expression", dataStructure, table, expression));
        }

        /// <summary>Parses an option query in the given table.</summary>
        public ParsedExpression ParseOptionQuery(string dataStructure, string table, string expression)
        {
            return new ParsedExpression(Terms("optionquery", dataStructure, table, expression));
        }

        private static XElement Terms(string kind, string dataStructure, string table, string expression)
        {
            XElement tableElement = XElement.Parse(dataStructure).DescendantsAndSelf("table")
                .FirstOrDefault(t => string.Equals((string)t.Attribute("name"), table, System.StringComparison.OrdinalIgnoreCase));
            if (tableElement == null)
            {
                throw new COMException(string.Format("Unknown table '{0}'.", table));
            }

            var result = new XElement(kind, new XAttribute("table", table));
            int position = 0;
            foreach (Match match in _term.Matches(expression))
            {
                position = match.Index + match.Length;
                if (match.Groups["string"].Success)
                {
                    string text = match.Groups["string"].Value;
                    result.Add(new XElement("string", new XAttribute("value", text.Substring(1, text.Length - 2).Replace("''", "'"))));
                }
                else if (match.Groups["number"].Success)
                {
                    result.Add(new XElement("number", new XAttribute("value", match.Groups["number"].Value)));
                }
                else if (match.Groups["operator"].Success || _keywords.Contains(match.Groups["name"].Value.ToLowerInvariant()))
                {
                    result.Add(new XElement("operator", new XAttribute("value", match.Value.Trim().ToLowerInvariant())));
                }
                else
                {
                    // A dotted name starts with a field of the table and goes on through a relation.
                    string name = match.Groups["name"].Value;
                    string field = name.Split('.')[0];
                    if (!tableElement.Elements("field").Any(f => string.Equals((string)f.Attribute("name"), field, System.StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new COMException(string.Format("Unknown field '{0}' in table '{1}'.", field, table));
                    }
                    result.Add(new XElement("field", new XAttribute("name", name)));
                }
            }
            if (expression.Substring(position).Trim().Length > 0)
            {
                throw new COMException(string.Format("Syntax error at position {0} in '{1}'.", position, expression));
            }
            return result;
        }
    }

    /// <summary>
    /// The result of a parse.
    /// </summary>
    [ComVisible(true)]
    public class ParsedExpression
    {
        internal ParsedExpression(XElement xml)
        {
            XML = xml.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The parsed expression as XML.</summary>
        public string XML { get; private set; }
    }
}
