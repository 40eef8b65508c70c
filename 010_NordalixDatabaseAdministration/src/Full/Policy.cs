namespace Nordalix.Database.Administration.Full
{
    using Nordalix.Database.Administration.Core;
    using Nordalix.Database.Administration.Core.Utils;
    using Nordalix.Database.Administration.Full.Interfaces;
    using Nordalix.Database.Administration.Simple;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Represents a policy.
    /// </summary>
    public class Policy : AttributedItem, IPolicy, ISimpleConverter
    {
        /// <summary>
        /// Keyed by group id; holds members removed after loading, so the batch can record their
        /// deletion. Members that were only added and never saved are not kept here.
        /// </summary>
        private Dictionary<int, PolicyMember> _deletedMembers = new Dictionary<int, PolicyMember>();
        /// <summary>
        /// Keyed by group id; a group is never in both dictionaries at once, because AddMember and
        /// RemoveMember move entries between them.
        /// </summary>
        private Dictionary<int, PolicyMember> _members = new Dictionary<int, PolicyMember>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="policies">The policies collection to which this policy should belong.</param>
        internal Policy(Database database, PolicyCollection policies)
            : this(database, policies, IdProvider.GetNextId()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="policies">The policies collection to which this policy should belong.</param>
        internal Policy(Database database, PolicyCollection policies, int idnew)
            : base(database, policies)
        {
            if (policies == null)
            {
                throw new ArgumentException("policies must be specified.");
            }

            Policies = policies;
            Id = idnew;
            State = ItemState.New;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Policy"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="policies">The policies.</param>
        /// <param name="element">The XML element.</param>
        internal Policy(Database database, PolicyCollection policies, XElement element)
            : base(database, policies)
        {
            if (policies == null)
            {
                throw new ArgumentException("policies must be specified.");
            }

            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            OwnerElement = element;
            Policies = policies;

            // A missing "idpolicy" attribute gives id 0.
            Id = element.GetAttributeValueInt("idpolicy", 0);
            // Members are read from the element's "group" children before the state is set, so
            // loading counts as unchanged and not as new.
            InitializeMembers();

            State = ItemState.Undefined;
        }

        // Property declarations
        /// <summary>
        /// Gets the items this policy is applied to.
        /// </summary>
        /// <value>The items this policy is applied to.</value>
        public AttributedItem[] AppliedTo
        {
            get
            {
                var items = new List<AttributedItem>();

                var type = this.Type;
                // A type of 0 means no type is set, so every kind of item is searched. System
                // policies cover tables and fields.
                if (type == 0 || type == PolicyType.System)
                {
                    items.AddRange(
                        from t in this.Database.Tables.ToArray()
                        where this.Equals(t.Policy)
                        select t);
                    // Finds fields by comparing their Policy objects, while the block below
                    // compares "idpolicy" attributes. An item matching both tests is returned once.
                    this.Database.Tables.ToArray().ToList().ForEach(t =>
                        items.AddRange(
                        from f in t.Fields.ToArray()
                        where this.Equals(f.Policy)
                        select f));
                }

                if (type == 0 || type == PolicyType.System)
                {
                    this.Database.Tables.ToArray()
                                 .Where(t => t.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(t => items.Add(t));

                    this.Database.Tables.Fields.ToArray()
                                 .Where(f => f.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(f => items.Add(f));
                }

                // File policies cover document templates, reports, filters and views.
                if (type == 0 || type == PolicyType.File)
                {
                    this.Database.DocumentTemplates.ToArray()
                                 .Where(t => t.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(t => items.Add(t));

                    this.Database.Reports.ToArray()
                                 .Where(r => r.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(r => items.Add(r));

                    this.Database.Filters.ToArray()
                                 .Where(f => f.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(f => items.Add(f));

                    this.Database.Views.ToArray()
                                 .Where(v => v.GetAttribute("idpolicy", 0) == this.Id)
                                 .ToList()
                                 .ForEach(v => items.Add(v));
                }

                return items.Distinct().ToArray();
            }
        }

        /// <summary>
        /// Gets the group ids of the groups removed from this policy.
        /// </summary>
        /// <value>
        /// The group ids.
        /// </value>
        public int[] DeletedMembers
        {
            get
            {
                // Returns group ids, not member ids.
                return _deletedMembers.Values.Select(m => m.Group.Id).ToArray();
            }
        }

        /// <summary>
        /// Gets/sets the description of this policy.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return GetAttribute("description");
            }
            set
            {
                SetAttribute("description", value);
            }
        }

        /// <summary>
        /// Display name from locale string.
        /// </summary>
        public LocaleString DisplayName
        {
            get { return GetAttribute("localname", null) as LocaleString; }
        }

        /// <summary>
        /// Gets whether or not this policy is used by a table, field, document template, report, filter or view.
        /// </summary>
        /// <value>Whether or not this policy is used.</value>
        public bool InUse
        {
            get
            {
                var type = this.Type;
                // Uses the same type rules as AppliedTo but stops at the first match, so it costs
                // less when the full list is not needed.
                if (type == 0 || type == PolicyType.System)
                {
                    if (this.Database.Tables.ToArray().Any(t => t.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                    if (this.Database.Tables.Fields.ToArray().Any(f => f.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                }

                if (type == 0 || type == PolicyType.File)
                {
                    if (this.Database.DocumentTemplates.ToArray().Any(t => t.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                    if (this.Database.Reports.ToArray().Any(r => r.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                    if (this.Database.Filters.ToArray().Any(f => f.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                    if (this.Database.Views.ToArray().Any(v => v.GetAttribute("idpolicy", 0) == this.Id))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the group ids of the groups belonging to this policy.
        /// </summary>
        /// <value>
        /// The group ids.
        /// </value>
        public int[] Members
        {
            get
            {
                return _members.Values.Select(m => m.Group.Id).ToArray();
            }
        }

        /// <summary>
        /// Gets/sets the name of this policy.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return GetAttribute("name");
            }
            set
            {
                SetAttribute("name", value);
            }
        }

        /// <summary>
        /// Gets/sets the policy Collection.
        /// </summary>
        /// <value>
        /// A PolicyCollection.
        /// </value>
        public PolicyCollection Policies { get; private set; }

        /// <summary>
        /// Gets/sets the type of this policy.
        /// </summary>
        /// <value>The type.</value>
        public PolicyType Type
        {
            get
            {
                // A missing "type" attribute reads as 0, which is not a named PolicyType and means
                // the policy covers all kinds of items.
                return (PolicyType)GetAttribute("type", 0);
            }
            set
            {
                SetAttribute("type", (int)value);
            }
        }

        /// <summary>
        ///Gets the xml.
        /// </summary>
        /// <value>
        /// The xml.
        /// </value>
        public override XElement Xml
        {
            get
            {
                // Member elements are added to the base XML only when there are members; deleted
                // members never appear in it.
                var thispolicy = base.Xml;
                var members = new List<XElement>();

                foreach (var member in _members.Values)
                {
                    members.Add(member.Xml);
                }

                if (members.Count > 0)
                {
                    thispolicy.Add(members.ToArray());
                }

                return thispolicy;
            }
        }

        // Method declarations
        /// <summary>
        /// Adds the member.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="access">The access.</param>
        /// <exception cref="System.ArgumentException">if group specified not valid.</exception>
        public void AddMember(IGroup group, AccessType access)
        {
            var g = group as Group;
            if (g == null)
            {
                // A group that is not a Group instance is resolved through the database, so only
                // groups the database knows can become members.
                g = this.Database.Groups.Lookup(group);
            }

            if (g == null)
            {
                throw new ArgumentException("A valid group must be specified.");
            }

            // Enforce administrator to always have full access
            if (g.Id == 1)
            {
                access = AccessType.ReadWriteAddDelete;
            }

            PolicyMember member = null;

            //remove from _deletedMember collection
            if (_deletedMembers.ContainsKey(g.Id))
            {
                member = _deletedMembers[g.Id];
                member.State = ItemState.Undefined;
                member.Access = access;
                _members.Add(g.Id, member);
                _deletedMembers.Remove(g.Id);
                return;
            }
            else if (!_members.TryGetValue(g.Id, out member))
            {
                member = new PolicyMember(this, g, access, ItemState.New);
                _members.Add(g.Id, member);
            }

            member.Access = access;

        }

        /// <summary>
        /// Adds the member.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="access">The access.</param>
        /// <exception cref="System.ArgumentException">if group specified not valid.</exception>
        public void AddMember(object group, AccessType access)
        {
            AddMember(Database.Groups.Lookup(group), access);
        }

        /// <summary>
        /// Collects all batch items.
        /// </summary>
        /// <param name="batch">The batch.</param>
        public override void CollectBatchItems(Batch batch)
        {
            base.CollectBatchItems(batch);

            // For a deleted policy only the base items are collected, because its member rows need
            // no separate entries.
            if (this.State != ItemState.Deleted)
            {
                foreach (PolicyMember member in _members.Values)
                {
                    member.CollectBatchItems(batch);
                }

                //add removed members to batch
                foreach (var deletedMember in _deletedMembers.Values)
                {
                    deletedMember.CollectBatchItems(batch);
                }
            }
        }

        /// <summary>
        /// Gets the access.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>
        /// An AccessType.
        /// </returns>
        public AccessType GetAccess(IGroup group)
        {
            // A null group or a group that is not a member gets None rather than an exception.
            if (group == null || !_members.ContainsKey(group.Id))
            {
                return AccessType.None;
            }
            else
            {
                return _members[group.Id].Access;
            }
        }

        /// <summary>
        /// Gets the access.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>An AccessType.</returns>
        public AccessType GetAccess(object group)
        {
            return GetAccess(Database.Groups.Lookup(group));
        }

        internal bool HasMemberState(ItemState state)
        {
            if (state == ItemState.Deleted)
            {
                // The Deleted state is answered from _deletedMembers, since _members never holds
                // deleted members.
                return _deletedMembers.Count > 0;
            }
            else
            {
                return _members.Values.ToList().Any(m => m.State == state);
            }
        }

        internal override bool IsAttributeWriteable(string name)
        {
            if (!base.IsAttributeWriteable(name))
            {
                return false;
            }

            // The name and type of a system policy cannot be changed; all other rules come from
            // the base class.
            if (IsSystem)
            {
                switch (name.ToLower())
                {
                    case "name":
                    case "type":
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if the supplied group is a member of this policy.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>
        /// A bool.
        /// </returns>
        public bool IsMember(IGroup group)
        {
            if (group == null)
            {
                return false;
            }

            return _members.ContainsKey(group.Id);
        }

        /// <summary>
        /// Checks if the supplied group is a member of this policy.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>A bool.</returns>
        public bool IsMember(object group)
        {
            return IsMember(Database.Groups.Lookup(group));
        }

        private void InitializeMembers()
        {
            // Both dictionaries are cleared, so a refresh throws away member changes that were not
            // saved.
            _members.Clear();
            _deletedMembers.Clear();

            if (OwnerElement != null)
            {
                foreach (XElement element in OwnerElement.Elements("group"))
                {
                    Group group = Database.Groups.Lookup(element.GetAttributeValueInt("idgroup", 0));

                    // Group elements whose idgroup matches no known group are skipped.
                    if (group != null)
                    {
                        // A missing "access" attribute means full access.
                        AccessType access = (AccessType)element.GetAttributeValueInt("access", (int)AccessType.ReadWriteAddDelete);
                        _members.Add(group.Id, new PolicyMember(this, group, access, ItemState.Undefined));
                    }
                }
            }
        }

        internal override void Merge(Simple.AttributedItem source)
        {
            // Attributes are merged first and members second, so member updates work against the
            // policy's merged state.
            this.MergePolicy(source);
            this.MergeMembers(source);
        }

        internal void MergeMembers(Simple.AttributedItem source)
        {
            var policy = source as IPolicy;
            if (policy == null)
            {
                return;
            }

            // Groups that exist in the source but not in this database are ignored.
            foreach (int member in policy.Members)
            {
                var g = this.Database.Groups.Lookup(member);
                if (g != null)
                {
                    if (this.IsMember(g))
                    {
                        this.UpdateAccess(g, policy.GetAccess(g));
                    }
                    else
                    {
                        this.AddMember(g, policy.GetAccess(g));
                    }
                }
            }

            //remove deleted members
            foreach (int deletedMemberId in policy.DeletedMembers)
            {
                var g = this.Database.Groups.Lookup(deletedMemberId) as IGroup;

                if (g != null)
                {
                    // Only current members are removed; a removal of a group that is not a member
                    // is ignored.
                    if (this.IsMember(g))
                    {
                        this.RemoveMember(g);
                    }
                }
            }
        }

        internal void MergePolicy(Simple.AttributedItem source)
        {
            // A source that is not an IPolicy is ignored without an error.
            if (!(source is IPolicy))
            {
                return;
            }

            base.Merge(source);
        }

        internal override void Refresh(XElement ownerElement)
        {
            base.Refresh(ownerElement);

            this.InitializeMembers();

            // The state is set after the members are re-read, so a refreshed policy counts as
            // unchanged.
            this.State = ItemState.Undefined;
        }

        /// <summary>
        /// Removes the member.
        /// </summary>
        /// <param name="group">The group.</param>
        public void RemoveMember(IGroup group)
        {
            if (group == null)
            {
                return;
            }

            // The administrator group (id 1) can never be removed from a policy.
            if (group.Id == 1)
            {
                throw new RemoveAdministratorGroupAccessException(Name);
            }

            PolicyMember policyMember;
            if (_members.TryGetValue(group.Id, out policyMember))
            {
                // The entry is removed by policyMember.Id. This relies on that id matching the
                // group id used as the key.
                _members.Remove(policyMember.Id);

                //add to _deletedMembers collection
                if (policyMember.State != ItemState.New)
                {
                    policyMember.State = ItemState.Deleted;
                    _deletedMembers.Add(policyMember.Id, policyMember);
                }
            }
        }

        /// <summary>
        /// Removes the member.
        /// </summary>
        /// <param name="group">The group.</param>
        public void RemoveMember(object group)
        {
            RemoveMember(Database.Groups.Lookup(group));
        }

        /// <summary>
        /// Converts this policy into a simple policy.
        /// </summary>
        /// <returns>A simple policy.</returns>
        public SimpleItem ToSimple()
        {
            Dictionary<int, AccessType> policymembers = new Dictionary<int, AccessType>();

            foreach (PolicyMember member in _members.Values)
            {
                policymembers.Add(member.Id, member.Access);
            }

            // InUse is worked out now, which means scanning all tables, fields, templates,
            // reports, filters and views.
            return new Simple.Policy(Id, ToSimpleAttributes(), Template, policymembers, InUse);
        }

        /// <summary>
        /// Updates the access.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="access">The access level.</param>
        public void UpdateAccess(IGroup group, AccessType access)
        {
            if (group == null)
            {
                throw new ArgumentException("A valid group must be specified.");
            }
            else if (group.Id == 1)
            {
                // Setting full access for the administrator group changes nothing; any other
                // access level for it throws.
                if (access != AccessType.ReadWriteAddDelete)
                {
                    throw new ModifyAdministratorGroupAccessException(Name);
                }
                else
                {
                    return;
                }
            }

            // Access None means removing the member; any other value adds the group or updates its
            // access.
            if (access != AccessType.None)
            {
                if (IsMember(group))
                {
                    PolicyMember policyMember;

                    if (_members.TryGetValue(group.Id, out policyMember))
                    {
                        policyMember.Access = access;
                    }
                }
                else
                {
                    AddMember(group, access);
                }
            }
            else
            {
                if (IsMember(group))
                {
                    RemoveMember(group);
                }
            }
        }

        /// <summary>
        /// Updates the access.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="access">The access level.</param>
        public void UpdateAccess(object group, AccessType access)
        {
            UpdateAccess(Database.Groups.Lookup(group), access);
        }

        /// <summary>
        /// Validates the policy.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            var policyValidation = new PolicyValidation(this);

            policyValidation.Validate();
        }

        internal override void ValidateAttribute(string name, object value, bool changing)
        {
            base.ValidateAttribute(name, value, changing);

            if (name.ToLower() == "name")
            {
                var validator = new PolicyValidation(this);
                // A null name is checked as an empty string.
                validator.ValidateName(value != null ? value.ToString() : string.Empty);
            }
        }
    }
}
