using System.IO;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Simple;
using Xunit;
using static Nordalix.Database.Administration.Tests.SimpleItems;
namespace Nordalix.Database.Administration.Tests
{
    public class SimpleSerializationTests
    {
        [Fact]
        public void ItemsSurviveTheTripToAClient()
        {
            var t = SimpleItems.Table(1001, "company", "Company");
            var p = new Policy(1005, Attributes(("name", "Deals")), null, null, false);
            p.AddMember(new Group(1010, Attributes(("name","Sales")), null), AccessType.Read);
            t.Policy = p;
            var s = new DataContractSerializer(typeof(SimpleItem), new[] { typeof(Table), typeof(Policy), typeof(LocaleString) });
            var ms = new MemoryStream();
            s.WriteObject(ms, t);
            ms.Position = 0;
            var back = (Table)s.ReadObject(ms);
            Assert.Equal("company", back.Name);
            Assert.Equal("Company", back.DisplayName["en_us"]);
            Assert.Equal(AccessType.Read, back.Policy.GetAccess(new Group(1010, null, null)));
            Assert.Equal(ItemState.Modified, back.State);
            back.Name = "firm";
            Assert.Equal("firm", back.Name);
        }
    }
}
