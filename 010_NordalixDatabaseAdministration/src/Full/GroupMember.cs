/*
 * Holds one membership link from a group to exactly one member, either a user or a subgroup, and
 * takes its Id from that member. Xml writes the link as a "user" or "group" element carrying
 * idgroup together with iduser or idsubgroup. During a batch save, CollectBatchItems enlists the
 * link unless its state is Undefined or its member is deleted. CollectBatchXml then emits New and
 * Modified links, and DeletedMemberBatchXml emits Deleted ones.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    internal class GroupMember : IBatchItem, IItem, IDeletedMemberBatchItem
    {
        /// <summary>
        /// Id copies the user's id, so a user link and a subgroup link with the same numeric id
        /// cannot be told apart by Id alone.
        /// </summary>
        internal GroupMember(Group group, User user, ItemState state)
        {
            if (group == null)
            {
                throw new ArgumentException("group must be specified.");
            }

            if (user == null)
            {
                throw new ArgumentException("user must be specified.");
            }
            
            Group = group;
            User = user;
            Subgroup = null;
            Id = user.Id;
            State = state;
        }

        /// <summary>
        /// Id copies the subgroup's id. User is cleared, so Xml takes its subgroup branch.
        /// </summary>
        internal GroupMember(Group group, Group subgroup, ItemState state)
        {
            if (group == null)
            {
                throw new ArgumentException("group must be specified.");
            }

            if (subgroup == null)
            {
                throw new ArgumentException("subgroup must be specified.");
            }

            Group = group;
            Subgroup = subgroup;
            User = null;
            Id = subgroup.Id;
            State = state;
        }

        public Group Group { get; private set; }
        public int Id { get; private set; }
        public ItemState State { get; internal set; }
        public Group Subgroup { get; private set; }
        public User User { get; private set; }

        internal XElement Xml
        {
            get
            {
                // Subgroup is checked first. The constructors set exactly one of Subgroup and
                // User.
                if (Subgroup != null)
                {
                    return new XElement("group",
                        new XAttribute("idgroup", Group.Id),
                        new XAttribute("idsubgroup", Subgroup.Id));
                }
                if (User != null)
                {
                    return new XElement("user",
                        new XAttribute("idgroup", Group.Id),
                        new XAttribute("iduser", User.Id));
                }
                throw new Exception("A member must be linked to either a user or a sub group.");
            }
        }

        #region IBatchItem Members

        public void CollectBatchItems(Batch batch)
        {
            switch (State)
            {
                case ItemState.Undefined:
                    break;
                default:
                    // A link whose user or subgroup is marked Deleted is never enlisted, whatever
                    // the link's own state is.
                    if ((Subgroup != null) && (Subgroup.State != ItemState.Deleted))
                    {
                        batch.AddItem(this);
                    }
                    else if ((User != null) && (User.State != ItemState.Deleted))
                    {
                        batch.AddItem(this);
                    }
                    break;
            }
        }

        public void CollectBatchXml(List<XElement> batch)
        {
            switch (State)
            {
                case ItemState.New:
                case ItemState.Modified:
                    // Deleted and Undefined links produce nothing here. Removals are written
                    // through DeletedMemberBatchXml instead.
                    batch.Add(new XElement("group", Xml));
                    break;
            }
        }

        #endregion

        #region IDeletedMemberBatchItem Members

        public XElement DeletedMemberBatchXml
        {
            get
            {
                switch (State)
                {
                    case ItemState.Deleted:
                        // For example, a link from group 5 to user 9 gives <group
                        // idgroup="5"><user idgroup="5" iduser="9"/></group>.
                        return new XElement("group", new XAttribute("idgroup", Group.Id), Xml);
                }
                return null;
            }
        }

        #endregion
    }
}
