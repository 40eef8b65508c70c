/*
 * Round-trips a Simple Table with an attached Policy through DataContractSerializer and checks
 * that the name, display text, policy access and state survive, and that the copy can still be
 * changed.
 */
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
            var table = SimpleItems.Table(1001, "company", "Company");
            var policy = new Policy(1005, Attributes(("name", "Deals")), null, null, false);
            policy.AddMember(new Group(1010, Attributes(("name", "Sales")), null), AccessType.Read);
            table.Policy = policy;
            // The root is declared as SimpleItem, so the derived types found in the graph, Table,
            // Policy and LocaleString, are passed as known types.
            var serializer = new DataContractSerializer(typeof(SimpleItem), new[] { typeof(Table), typeof(Policy), typeof(LocaleString) });
            var stream = new MemoryStream();

            serializer.WriteObject(stream, table);
            stream.Position = 0;
            var copy = (Table)serializer.ReadObject(stream);

            Assert.Equal("company", copy.Name);
            Assert.Equal("Company", copy.DisplayName["en_us"]);
            // A new Group with only id 1010 and no attributes finds the Read access, so membership
            // does not depend on the same object or on its name.
            Assert.Equal(AccessType.Read, copy.Policy.GetAccess(new Group(1010, null, null)));
            // The copy arrives Modified, the state the table was in when written after its Policy
            // had been set.
            Assert.Equal(ItemState.Modified, copy.State);
            copy.Name = "firm";
            Assert.Equal("firm", copy.Name);
        }
    }
}
