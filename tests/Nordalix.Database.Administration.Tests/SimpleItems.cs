/*
 * Builds Simple model items in memory, with no database, for the Simple tests. Each attribute is a
 * PlainAttribute with a null first argument, keyed by name, and tables and fields get a localname
 * built by Text.
 */
using System.Collections.Generic;
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Simple;

namespace Nordalix.Database.Administration.Tests
{
    /// <summary>
    /// Builds Simple items the way the Full model hands them out: plain attributes by name.
    /// </summary>
    internal static class SimpleItems
    {
        /// <summary>
        /// The two languages the tests validate against, en_us first. GetStrings returns its
        /// strings in this order.
        /// </summary>
        internal static readonly Language[] Languages =
        {
            new Language("en_us", true, true),
            new Language("sv", true, false)
        };

        internal static Dictionary<string, Core.Attribute> Attributes(params (string Name, object Value)[] values)
        {
            return values.ToDictionary(v => v.Name, v => (Core.Attribute)new PlainAttribute(null, v.Value));
        }

        /// <summary>
        /// Swedish falls back to the English text, so Text(id, "Red") gives the same string in both
        /// languages. The key is stored as given, even when null.
        /// </summary>
        internal static LocaleString Text(int id, string english, string swedish = null, string key = null)
        {
            return new LocaleString(id, Attributes(("en_us", english), ("sv", swedish ?? english), ("key", key)), null);
        }

        internal static Table Table(int id, string name, string displayName)
        {
            var attributes = Attributes(("name", name));
            // The localname string gets the id plus 100, so table 1001 has its display text under
            // id 1101.
            attributes.Add("localname", new AttributeLocaleString(null, Text(id + 100, displayName)));
            return new Table(id, attributes, null);
        }

        internal static Field Field(int id, int table, string name, string displayName)
        {
            var attributes = Attributes(("name", name), ("idtable", table));
            attributes.Add("localname", new AttributeLocaleString(null, Text(id + 100, displayName)));
            return new Field(id, null, attributes, null);
        }
    }
}
