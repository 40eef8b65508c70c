/*
 * Models a security group and its memberships of users and subgroups. Members are read from the
 * stored element only on first use, and each membership carries its own state. Removing a stored
 * membership parks it in a list of removals, so the batch can still send the removal. A later
 * re-add of the same user revives that object instead of creating a new one. Refresh discards both
 * lists, so members are read again from the new element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A security group (&lt;group idgroup&gt; with &lt;user iduser&gt; and &lt;group
    /// idsubgroup&gt; members); group 1 is the administrators.
    /// </summary>
    public class Group : AttributedItem, IGroup, ISimpleConverter
    {
        /// <summary>
        /// Null means the members have not been read yet; Members fills it on first access.
        /// </summary>
        private List<GroupMember> _members;
        /// <summary>
        /// Removed memberships that the server already has, kept so CollectBatchItems can still
        /// send their removal.
        /// </summary>
        private List<GroupMember> _deletedMembers = new List<GroupMember>();

        internal Group(Database database, GroupCollection groups)
            : this(database, groups, IdProvider.GetNextId())
        {
        }

        /// <summary>
        /// A new group starts with an empty member list, so Members never reads OwnerElement, which
        /// a new group does not have.
        /// </summary>
        internal Group(Database database, GroupCollection groups, int idnew)
            : base(database, groups)
        {
            Groups = groups;
            Id = idnew;
            _members = new List<GroupMember>();
            State = ItemState.New;
        }

        /// <summary>
        /// The member list stays null here and is built lazily from this element.
        /// </summary>
        internal Group(Database database, GroupCollection groups, XElement element)
            : base(database, groups)
        {
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Groups = groups;
            OwnerElement = element;
            Id = element.GetAttributeValueInt("idgroup", 0);
            State = ItemState.Undefined;
        }

        public GroupCollection Groups { get; private set; }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        /// <summary>
        /// The users that are members of the group.
        /// </summary>
        public User[] Users
        {
            // Subgroup members have no User and are left out.
            get { return Members.Where(m => m.User != null).Select(m => m.User).ToArray(); }
        }

        /// <summary>
        /// The members, read from the group's element on first use (users are loaded after
        /// groups).
        /// </summary>
        private List<GroupMember> Members
        {
            get
            {
                if (_members == null)
                {
                    _members = new List<GroupMember>();
                    // Users whose ids Database.Users does not know are skipped without error.
                    foreach (XElement element in OwnerElement.Elements("user"))
                    {
                        User user = Database.Users.Lookup(element.GetAttributeValueInt("iduser", 0));
                        if (user != null)
                        {
                            _members.Add(new GroupMember(this, user, ItemState.Undefined));
                        }
                    }
                    foreach (XElement element in OwnerElement.Elements("group"))
                    {
                        // Subgroup ids that this group collection does not know are skipped as
                        // well.
                        Group subgroup = Groups.Lookup(element.GetAttributeValueInt("idsubgroup", 0));
                        if (subgroup != null)
                        {
                            _members.Add(new GroupMember(this, subgroup, ItemState.Undefined));
                        }
                    }
                }
                return _members;
            }
        }

        public void AddUser(User user)
        {
            if (user == null)
            {
                throw new ArgumentRequiredException("user");
            }
            // Adding a user who is already a member does nothing.
            if (IsMember(user))
            {
                return;
            }
            // Re-adding a removed stored member revives the same object as Undefined, so the
            // remove and the add cancel out. For example, removing user 5 and then adding user 5
            // again sends nothing for that membership.
            GroupMember member = _deletedMembers.FirstOrDefault(m => m.User == user);
            if (member != null)
            {
                _deletedMembers.Remove(member);
                member.State = ItemState.Undefined;
            }
            else
            {
                // A fresh membership is New and is sent as an addition.
                member = new GroupMember(this, user, ItemState.New);
            }
            Members.Add(member);
        }

        public bool IsMember(User user)
        {
            // Membership is matched by User reference.
            return Members.Any(m => m.User == user);
        }

        /// <summary>
        /// The administrator (user 1) stays in the administrators' group.
        /// </summary>
        public void RemoveUser(User user)
        {
            GroupMember member = Members.FirstOrDefault(m => m.User == user);
            if (member == null)
            {
                // Removing a user who is not a member does nothing.
                return;
            }
            // The check runs only once the member is found, so removing the administrator from a
            // group it is not in stays a no-op.
            if (Id == 1 && user.Id == 1)
            {
                throw new RemoveAdminUserFromGroupException();
            }
            Members.Remove(member);
            // A New membership was never stored, so it is dropped outright rather than sent as a
            // removal.
            if (member.State != ItemState.New)
            {
                member.State = ItemState.Deleted;
                _deletedMembers.Add(member);
            }
        }

        public override void CollectBatchItems(Batch batch)
        {
            base.CollectBatchItems(batch);
            // A deleted group sends no membership changes.
            if (State != ItemState.Deleted)
            {
                // Removed memberships are appended so their removals reach the batch together with
                // additions and changes.
                foreach (GroupMember member in Members.Concat(_deletedMembers))
                {
                    member.CollectBatchItems(batch);
                }
            }
        }

        internal void MergeGroup(Simple.Group source)
        {
            base.Merge(source);
        }

        internal override void Refresh(XElement element)
        {
            base.Refresh(element);
            // Members are read again from the refreshed element, and pending removals are dropped.
            _members = null;
            _deletedMembers.Clear();
        }

        public SimpleItem ToSimple()
        {
            return new Simple.Group(Id, ToSimpleAttributes(), Template);
        }

        public override void Validate()
        {
            base.Validate();
            new GroupValidation(this).Validate();
        }

        internal override void ValidateAttribute(string name, object value, bool changing)
        {
            base.ValidateAttribute(name, value, changing);
            if (String.Compare(name, "name", true) == 0)
            {
                new GroupValidation(this).ValidateName(value != null ? value.ToString() : null);
            }
        }
    }
}
