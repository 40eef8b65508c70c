using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Nordalix.Database.LdcQGen;
using Nordalix.Database.LdcQuery;
using Nordalix.Database.Ldc;
using Xunit;

namespace Nordalix.Database.Tests
{
    public class ParameterTests
    {
        [Fact]
        public void Parameters_map_values_to_variant_types()
        {
            var procedure = new StoredProcedure("db", "csp");
            procedure.Parameters.Add("@Number", 5);
            procedure.Parameters.Add("@Flag", true);
            procedure.Parameters.Add("@Null", null);

            var parameters = procedure.Parameters.ToDictionary(p => p.Name);
            Assert.Equal(VarEnum.VT_I4, parameters["@Number"].DataType);
            Assert.Equal(VarEnum.VT_BOOL, parameters["@Flag"].DataType);
            Assert.Equal("-1", parameters["@Flag"].Value);
            Assert.Equal(VarEnum.VT_NULL, parameters["@Null"].DataType);
            Assert.Throws<ArgumentException>(() => procedure.Parameters.Add("@Guid", Guid.Empty));
        }

        [Fact]
        public void A_query_gives_back_the_xml_it_loaded()
        {
            using (var query = new Query())
            {
                query.Load("<query table=\"person\"/>");
                Assert.Equal("person", (string)XElement.Parse(query.Text).Attribute("table"));
            }
        }

        [Fact]
        public void An_expression_is_parsed_into_its_terms_and_unknown_fields_are_refused()
        {
            var parser = new ExpressionParser(XElement.Parse("<database><table name=\"person\"><field name=\"age\"/></table></database>"));

            var terms = XElement.Parse(parser.Parse("Age >= 18", "person")).Elements().ToList();
            Assert.Equal(new[] { "field", "operator", "number" }, terms.Select(t => t.Name.LocalName));
            Assert.Throws<COMException>(() => parser.Parse("height > 2", "person"));
        }
    }
}
