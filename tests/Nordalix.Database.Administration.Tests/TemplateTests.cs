using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Xunit;

namespace Nordalix.Database.Administration.Tests
{
    public class TemplateTests
    {
        [Fact]
        public void TemplatesAreReadFromXml()
        {
            var templates = Template.Load(XElement.Parse(
                @"<templates>
                    <table name='company'><attribute name='name' value='company'/>
                      <field name='company.phone'><property name='fieldtype' value='1'/><attribute name='name' value='phone'/></field>
                    </table>
                    <relation name='company.person'>
                      <field1 name='f1'><property name='fieldtype' value='16'/><condition name='name' value='company'/></field1>
                      <field2 name='f2'><property name='fieldtype' value='16'/><attribute name='relationmaxcount' value='1'/></field2>
                    </relation>
                    <category name='colors'><string name='red'><attribute name='key' value='red'/></string></category>
                  </templates>"));

            var table = Assert.IsType<TableTemplate>(templates[0]);
            Assert.Equal("company", table.GetAttribute("name", string.Empty));
            Assert.Equal("phone", table.FieldTemplates[0].GetAttribute("name", string.Empty));
            Assert.Equal(1, table.FieldTemplates[0].GetProperty("fieldtype", 0));
            var relation = Assert.IsType<RelationTemplate>(templates[1]);
            Assert.Equal("company", relation.Field1Template.TableConditions[0].Value);
            Assert.Equal(1, relation.Field2Template.GetAttribute("relationmaxcount", 0));
            Assert.Equal(-1, relation.Field1Template.GetAttribute("relationmaxcount", -1));
            Assert.Equal("red", Assert.IsType<CategoryTemplate>(templates[2]).StringTemplates[0].Name);
        }

        [Fact]
        public void InvalidTemplateXmlIsRefused()
        {
            Assert.Throws<TemplateAlreadyExistsException>(() => Template.Load(XElement.Parse("<t><string name='a'/><string name='A'/></t>")));
            Assert.Throws<TemplatePropertyIsRequiredException>(() => Template.Load(XElement.Parse("<t><field name='a'/></t>")));
            Assert.Throws<TemplateNameIsNullException>(() => Template.Load(XElement.Parse("<t><string/></t>")));
            Assert.Throws<InvalidTemplateXmlException>(() => Template.Load(XElement.Parse("<t><view name='a'/></t>")));
        }
    }
}
