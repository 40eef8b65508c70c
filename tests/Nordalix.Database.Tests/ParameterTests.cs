/*
 * Tests how stored procedure parameters choose variant types from .NET values, and how the
 * expression parser handles blank input.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Nordalix.Database.LdcQGen;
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
            // A true boolean is stored as the string -1, the value that variants use for true.
            Assert.Equal("-1", parameters["@Flag"].Value);
            Assert.Equal(VarEnum.VT_NULL, parameters["@Null"].DataType);
            // Guid has no variant mapping here, so Add rejects it.
            Assert.Throws<ArgumentException>(() => procedure.Parameters.Add("@Guid", Guid.Empty));
        }

        [Fact]
        public void The_parser_refuses_a_blank_table_and_gives_nothing_for_a_blank_expression()
        {
            var parser = new ExpressionParser(XElement.Parse("<database/>"));

            // A blank table name throws even when the expression is valid, while a blank
            // expression with a table yields an empty string.
            Assert.Throws<ArgumentException>(() => parser.Parse("age > 1", " "));
            Assert.Throws<ArgumentException>(() => parser.ParseOptionQuery("", null));
            Assert.Equal(string.Empty, parser.Parse("  ", "person"));
            Assert.Equal(string.Empty, parser.ParseOptionQuery(null, "person"));
        }
    }
}
