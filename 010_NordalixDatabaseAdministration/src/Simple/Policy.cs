using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
    /// <summary>
    /// Access policy: maps group ids to their access and keeps the ids of groups removed since
    /// loading, so the update can delete those memberships too.
    /// </summary>
    [DataContract( IsReference = true )]
    public class Policy : AttributedItem, IPolicy
    {
        /// <summary>
        /// A negative id marks a policy not yet stored, so it starts as New; otherwise it starts as
        /// Normal.
        /// </summary>
        internal Policy(int id,
                        Dictionary<string, Core.Attribute> attributes,
                        Core.Templates.Template template,
                        Dictionary<int, AccessType> members,
                        bool inUse)
            : base( attributes, template )
        {
            Id = id;
            State = id < 0 ? ItemState.New : ItemState.Normal;

            InUse = inUse;

            // A null members argument keeps the empty dictionary from the initializer. A non-null
            // one is kept as the same object, so later changes the caller makes to it show up
            // here.
            if (members != null)
            {
                _members = members;
            }
        }
        #region Content

        #region Members

        /// <summary>
        /// Gets a collection with id's of members that has been deleted.
        /// </summary>
        /// <remarks>
        /// This property is used when updating the administration to know if 
        /// a member has been deleted and if so delete it also in the 
        /// administration system.
        /// </remarks>
        public int[] DeletedMembers
        {
            get
            {
                // Returns a copy, so callers cannot change the tracked deletions.
                return _deletedMembers.ToArray();
            }
        }

        [DataMember]
        internal List<int> _deletedMembers = new List<int>();

        /// <summary>
        /// Gets the id's of the members.
        /// </summary>
        public int[] Members
        {
            get
            {
                // A snapshot of the keys; later membership changes do not alter the returned
                // array.
                return _members.Keys.ToList().ToArray();
            }
        }

        [DataMember]
        internal Dictionary<int, AccessType> _members = new Dictionary<int, AccessType>();

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return GetAttribute( "description" );
            }

            set
            {
                SetAttribute( "description", value );
            }
        }

        /// <summary>
        /// Gets the localized displayname.
        /// </summary>
        /// <value>
        /// The displayname.
        /// </value>
        public LocaleString DisplayName
        {
            get
            {
                return GetAttribute( "localname", null ) as LocaleString;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in use.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in use; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool InUse { get; internal set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get
            {
                return GetAttribute( "name" );
            }

            set
            {
                SetAttribute( "name", value );
            }
        }

        /// <summary>
        /// Gets or sets the type of the policy.
        /// </summary>
        public PolicyType Type
        {
            get
            {
                var attribute = Attribute( "type" );

                // A policy without a "type" attribute reads as PolicyType.All.
                if (attribute == null)
                {
                    return PolicyType.All;
                }

                // The stored value is an AttributeMetadataOption holding the enum number, or the
                // plain int the setter below stores when the attribute has no options.
                var option = attribute.Value as AttributeMetadataOption;
                return option != null ? (PolicyType)option.Value : (PolicyType)Convert.ToInt32( attribute.Value );
            }

            set
            {
                SetAttribute( "type", (int)value );
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Adds a member to the dictionary.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="access">The access.</param>
        public void AddMember( IGroup group, AccessType access )
        {
            if (group == null)
            {
                throw new ArgumentException( "A valid group must be specified." );
            }

            // Group id 1 always gets ReadWriteAddDelete here, whatever access is passed.
            if (group.Id == 1)
            {
                access = AccessType.ReadWriteAddDelete;
            }

            // Adding a group that is already a member keeps its current access and leaves State
            // unchanged; UpdateAccess changes access.
            if (!_members.ContainsKey( group.Id ))
            {
                _members.Add( group.Id, access );
                State = ItemState.Modified;
            }

            // Re-adding a group removed earlier takes it off the deleted list, so the update will
            // not delete that membership.
            if (_deletedMembers.Contains( group.Id ))
            {
                _deletedMembers.Remove( group.Id );
                State = ItemState.Modified;
            }
        }

        /// <summary>
        /// Gets the access of the specified group.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>
        /// The access of the group, or <c>AccessType.None</c> if the group is not a member.
        /// </returns>
        public AccessType GetAccess( IGroup group )
        {
            if (group != null && _members.ContainsKey( group.Id ))
            {
                return _members[group.Id];
            }

            return AccessType.None;
        }

        /// <summary>
        /// Checks if specified attribute can be written.
        /// </summary>
        /// <returns><see langword="true"/> if the attribute can be written; otherwise, <see langword="false"/>.</returns>
        internal override bool IsAttributeWriteable( string name )
        {
            if (!base.IsAttributeWriteable( name ))
            {
                return false;
            }

            // For system policies, "name" and "type" are read-only. The check ignores case, so
            // "Name" is blocked too.
            if (IsSystem)
            {
                string lName = name.ToLower();

                if (lName == "name" || lName == "type")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified group is member.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <returns>
        /// 	<c>true</c> if the specified group is member; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMember( IGroup group )
        {
            if (group == null)
            {
                return false;
            }

            return _members.ContainsKey( group.Id );
        }

        /// <summary>
        /// Removes a member.
        /// </summary>
        /// <param name="group">The group to remove.</param>
        public void RemoveMember( IGroup group )
        {
            // A null group or a non-member is a no-op and leaves State alone. Group 1 cannot be
            // removed while it is a member.
            if (group != null && _members.ContainsKey( group.Id ))
            {
                if (group.Id == 1)
                {
                    throw new RemoveAdministratorGroupAccessException( Name );
                }

                _members.Remove( group.Id );

                // Each id is recorded only once, however often it is removed and re-added.
                if (!_deletedMembers.Contains( group.Id ))
                {
                    _deletedMembers.Add( group.Id );
                }
                State = ItemState.Modified;
            }
        }

        /// <summary>
        /// Updates the access for a specified group.
        /// </summary>
        /// <param name="group">The group to update the access for.</param>
        /// <param name="access">The access.</param>
        public void UpdateAccess( IGroup group, AccessType access )
        {
            if (group == null)
            {
                throw new ArgumentException( "A valid group must be specified." );
            }

            // Group 1 accepts only ReadWriteAddDelete. Asking for that returns without changes;
            // any other access throws.
            if (group.Id == 1)
            {
                if (access == AccessType.ReadWriteAddDelete)
                {
                    return;
                }

                throw new ModifyAdministratorGroupAccessException( Name );
            }

            // AccessType.None removes the membership; any other value adds it or changes it.
            if (access != AccessType.None)
            {
                // Check if it's the first time
                if (!IsMember( group ))
                {
                    AddMember( group, access );
                }
                else
                {
                    _members[group.Id] = access;
                    // State becomes Modified even when the new access equals the old one.
                    State = ItemState.Modified;
                }
            }
            else
            {
                if (IsMember( group ))
                {
                    RemoveMember( group );
                }
            }
        }
        #endregion
    }
}
