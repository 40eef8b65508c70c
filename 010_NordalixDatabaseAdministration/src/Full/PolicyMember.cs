/*
 * Links one group to a policy with an access level and a state of its own. It adds itself to a
 * batch only when the link has changed and the group is not being deleted. It writes a "policy"
 * element with a nested "group" element for additions and changes, and gives the same shape
 * separately for removal.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// The access one group has through a policy; Id mirrors the group's Id.
    /// </summary>
    internal class PolicyMember : IBatchItem, IItem, IDeletedMemberBatchItem
    {
        /// <summary>
        /// Kept in a field so the setter can compare the old and new access.
        /// </summary>
        private AccessType _access;

        internal PolicyMember(Policy policy, Group group, AccessType access, ItemState state)
        {
            if (policy == null)
            {
                throw new ArgumentException("policy must be specified.");
            }
            if (group == null)
            {
                throw new ArgumentException("group must be specified.");
            }

            Policy = policy;
            Group = group;
            _access = access;
            State = state;
        }

        /// <summary>
        /// A changed access marks a stored member Modified.
        /// </summary>
        public AccessType Access
        {
            get { return _access; }
            set
            {
                // Setting the same access leaves the state unchanged; New and Deleted members keep
                // their state whatever the value.
                if (_access != value && State == ItemState.Undefined)
                {
                    State = ItemState.Modified;
                }
                _access = value;
            }
        }

        public Group Group { get; private set; }

        public int Id
        {
            // The member has no id of its own; it reports the group's id.
            get { return Group.Id; }
        }

        public Policy Policy { get; private set; }

        public ItemState State { get; set; }

        internal XElement Xml
        {
            get
            {
                return new XElement("group",
                    new XAttribute("idgroup", Group.Id),
                    new XAttribute("access", (int)Access));
            }
        }

        public void CollectBatchItems(Batch batch)
        {
            // Unchanged members are skipped, and so are members of groups being deleted.
            if (State != ItemState.Undefined && Group.State != ItemState.Deleted)
            {
                batch.AddItem(this);
            }
        }

        /// <summary>
        /// New and changed members, as &lt;policy idpolicy&gt;&lt;group idgroup access/&gt;&lt;/policy&gt;.
        /// </summary>
        public void CollectBatchXml(List<XElement> batch)
        {
            switch (State)
            {
                case ItemState.New:
                case ItemState.Modified:
                    // Deleted members add nothing here; their XML comes from
                    // DeletedMemberBatchXml.
                    batch.Add(new XElement("policy", new XAttribute("idpolicy", Policy.Id), Xml));
                    break;
            }
        }

        public XElement DeletedMemberBatchXml
        {
            get
            {
                if (State == ItemState.Deleted)
                {
                    return new XElement("policy", new XAttribute("idpolicy", Policy.Id), Xml);
                }
                // Every state other than Deleted yields null.
                return null;
            }
        }
    }
}
