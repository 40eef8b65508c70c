/*
 * Keeps the Full-model groups of a database, built from the "group" elements of the database
 * structure when the collection is created. Refresh syncs with those elements again: a group whose
 * idgroup matches is refreshed in place, and any other element becomes a new Group. The three Add
 * overloads put a new Group into Items before filling it in. If anything then throws, they pass
 * the partly built group to Delete and rethrow it wrapped in AddItemException. Groups are found by
 * id, or by name ignoring case.
 */
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Simple;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.Database.Administration.Full
{
    public class GroupCollection : AttributedItemCollection<Group>
    {
        internal GroupCollection(Database database)
            : base(database)
        {
            Items.AddRange(from i in database.DatabaseStructure.Elements("group")
                           select new Group(database, this, i));
        }

        /// <summary>
        /// Checks run in this order: the argument is not null, its state is New, its id is not
        /// present yet, and its name is not used yet. A blank name skips the name check, so several
        /// unnamed groups can be added. When includeMembers is true, Merge copies the whole Simple
        /// group; otherwise MergeGroup is used.
        /// </summary>
        internal Group Add(Simple.Group simpleGroup, bool includeMembers)
        {
            if (simpleGroup == null)
            {
                throw new ArgumentRequiredException("simpleGroup");
            }
            if (simpleGroup.State != ItemState.New)
            {
                throw new ItemStateException("group",
                    simpleGroup.Id, simpleGroup.State, ItemState.New);
            }
            // A clashing id raises ItemAlreadyAddedException, while a clashing name raises
            // ItemAlreadyExistsException.
            if (Lookup(simpleGroup.Id) != null)
            {
                throw new ItemAlreadyAddedException("group", simpleGroup.Id);
            }
            if (!String.IsNullOrWhiteSpace(simpleGroup.Name))
            {
                if (Lookup(simpleGroup.Name) != null)
                {
                    throw new ItemAlreadyExistsException("group", simpleGroup.Name);
                }
            }
            Group group = null;
            try
            {
                group = new Group(Database, this, simpleGroup.Id);
                // The group joins Items before the merge, which is why the catch block has to
                // Delete it if the merge fails.
                Items.Add(group);
                if (includeMembers)
                {
                    group.Merge(simpleGroup);
                }
                else
                {
                    group.MergeGroup(simpleGroup);
                }
                _log.Info("Added group.");
            }
            catch (Exception e)
            {
                if (group != null)
                {
                    group.Delete();
                }
                throw new AddItemException("group", e);
            }
            return group;
        }

        /// <summary>
        /// Creates an empty group with no name, no merge and no log entry.
        /// </summary>
        internal Group Add()
        {
            Group group = null;
            try
            {
                group = new Group(Database, this);
                Items.Add(group);
            }
            catch (Exception e)
            {
                if (group != null)
                {
                    group.Delete();
                }
                throw new AddItemException("group", e);
            }
            return group;
        }

		public Group Add(string name)
		{
			Group group = null;
			try
			{
				group = new Group(Database, this);
				Items.Add(group);
				// The name is set only after the group is in Items, and no duplicate-name check is
				// made here. If the setter throws, the group is deleted again.
				group.Name = name;
				_log.InfoFormat("Added group. [name={0}]", name);
			}
			catch (Exception e)
			{
				if (group != null)
				{
					group.Delete();
				}
				throw new AddItemException("group", name, e);
			}
			return group;
		}

		public override Group Lookup(string key)
        {
            // SingleOrDefault throws if two groups have names that differ only in case. A null key
            // matches groups whose Name is null.
            return Items.SingleOrDefault(g => String.Compare(g.Name, key, true) == 0);
        }

        protected override Group ProvideItemFromElement(XElement element)
        {
            // An element without idgroup is looked up as id 0.
            Group group = Lookup(element.GetAttributeValueInt("idgroup", 0));
            if (group != null)
            {
                group.Refresh(element);
            }
            else
            {
                group = new Group(Database, this, element);
            }
            return group;
        }

        public override void Refresh()
        {
            Refresh(Database.DatabaseStructure.Elements("group"));
        }

        internal SimpleItemCollection<Administration.Simple.Group> ToSimple()
        {
            SimpleItemCollection<Administration.Simple.Group> groups = new SimpleItemCollection<Administration.Simple.Group>();
            // Works on a snapshot array and keeps the collection's order in the Simple collection.
            Group[] groupArray = ToArray();
            for (int i = 0; i < groupArray.Length; i++)
            {
                groups.Add(groupArray[i].ToSimple() as Administration.Simple.Group);
            }
            return groups;
        }
    }
}
