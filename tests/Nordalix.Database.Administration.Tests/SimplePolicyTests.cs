/*
 * Checks how a Simple Policy tracks its members and their access for a later update, and how it
 * keeps group 1 at full access. Groups are built in memory from an id and a name. The policy from
 * NewPolicy starts Normal, so each state change comes from the calls in the test.
 */
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Simple;
using Xunit;
using static Nordalix.Database.Administration.Tests.SimpleItems;

namespace Nordalix.Database.Administration.Tests
{
    public class SimplePolicyTests
    {
        private static readonly IGroup Administrators = new Group(1, Attributes(("name", "Administrators")), null);
        private static readonly IGroup Sales = new Group(1010, Attributes(("name", "Sales")), null);

        private static Policy NewPolicy()
        {
            return new Policy(1005, Attributes(("name", "Deals")), null, null, false);
        }

        [Fact]
        public void MembersAndAccessAreTrackedForTheUpdate()
        {
            var policy = NewPolicy();
            Assert.Equal(ItemState.Normal, policy.State);

            // UpdateAccess on a group that is not yet a member adds it and marks the policy
            // Modified.
            policy.UpdateAccess(Sales, AccessType.Read);
            Assert.Equal(ItemState.Modified, policy.State);
            Assert.True(policy.IsMember(Sales));
            Assert.Equal(AccessType.Read, policy.GetAccess(Sales));

            policy.UpdateAccess(Sales, AccessType.ReadWrite);
            Assert.Equal(AccessType.ReadWrite, policy.GetAccess(Sales));

            // Setting None removes the member and records its id in DeletedMembers.
            policy.UpdateAccess(Sales, AccessType.None);
            Assert.False(policy.IsMember(Sales));
            Assert.Equal(AccessType.None, policy.GetAccess(Sales));
            Assert.Equal(new[] { 1010 }, policy.DeletedMembers);

            // Adding the group back takes its id off DeletedMembers, so it is listed only as a
            // member.
            policy.AddMember(Sales, AccessType.Read);
            Assert.Empty(policy.DeletedMembers);
            Assert.Equal(new[] { 1010 }, policy.Members);
        }

        [Fact]
        public void AdministratorsKeepFullAccess()
        {
            var policy = NewPolicy();

            // Read is asked for, but group 1 gets ReadWriteAddDelete. Changing or removing that
            // access throws, and the group stays a member.
            policy.AddMember(Administrators, AccessType.Read);
            Assert.Equal(AccessType.ReadWriteAddDelete, policy.GetAccess(Administrators));
            Assert.Throws<ModifyAdministratorGroupAccessException>(() => policy.UpdateAccess(Administrators, AccessType.Read));
            Assert.Throws<RemoveAdministratorGroupAccessException>(() => policy.RemoveMember(Administrators));
            Assert.True(policy.IsMember(Administrators));
        }
    }
}
