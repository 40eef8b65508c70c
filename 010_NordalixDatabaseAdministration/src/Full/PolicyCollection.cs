/*
 * Keeps the policies read from the "policy" elements of the database structure. It adds new
 * policies from a simple policy, with no arguments, or with a name, and finds policies by name
 * ignoring case. On refresh it reuses a policy whose idpolicy matches and builds the rest. Each
 * Add puts the new policy into Items before it sets a name or merges anything. If a later step
 * throws, the policy is deleted and the error is wrapped in AddItemException.
 */
namespace Nordalix.Database.Administration.Full
{
    using Nordalix.Database.Administration.Core.Utils;
    using log4net;
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Nordalix.Database.Administration.Core;
    using Nordalix.Database.Administration.Simple;


    /// <summary>
    /// Represents a collection of policies in the database.
    /// </summary>
    public class PolicyCollection : AttributedItemCollection<Policy>
    {
        internal PolicyCollection(Database database)
          : base(database)
        {
            // Each Policy reads its id and its group members from its own element.
            Items.AddRange(
                from i in database.DatabaseStructure.Elements("policy")
                select new Policy(database, this, i));
        }

        /// <summary>
        /// When includeMembers is true, Merge copies the attributes and group access, and also
        /// removes groups the source lists as deleted. When it is false, MergePolicy copies only
        /// the attributes.
        /// </summary>
        internal Policy Add(Simple.Policy simplePolicy, bool includeMembers)
        {
            if (simplePolicy == null)
            {
                throw new ArgumentRequiredException("simplePolicy");
            }

            // Only simple policies in state New can be added; any other state throws.
            if (simplePolicy.State != ItemState.New)
            {
                throw new ItemStateException("policy", simplePolicy.Id, simplePolicy.State, ItemState.New);
            }

            // Check for this.Id, might have been added when collected via dependency logic
            if (Lookup(simplePolicy.Id) != null)
            {
                throw new ItemAlreadyAddedException("policy", simplePolicy.Id);
            }

            // An empty or whitespace-only name skips the duplicate check. Because the name lookup
            // ignores case, "Admins" clashes with an existing "admins".
            if (!string.IsNullOrWhiteSpace(simplePolicy.Name) && Lookup(simplePolicy.Name) != null)
            {
                throw new ItemAlreadyExistsException("policy", simplePolicy.Name);
            }

            Policy item = null;
            try
            {
                // Reuses the simple policy's id, so the full and simple policies share one id. The
                // constructor marks the policy New.
                item = new Policy(this.Database, this, simplePolicy.Id);
                Items.Add(item);
                if (includeMembers)
                {
                    item.Merge(simplePolicy);
                }
                else
                {
                    item.MergePolicy(simplePolicy);
                }
            }
            catch (Exception exception)
            {
                if (item != null)
                {
                    // The policy is already in Items at this point, so it is deleted before the
                    // error is rethrown.
                    item.Delete();
                }
                throw new AddItemException("policy", exception);
            }
            return item;
        }

        internal Policy Add()
        {
            Policy item = null;
            try
            {
                // The two-argument constructor takes its id from IdProvider.GetNextId.
                item = new Policy(base.Database, this);
                Items.Add(item);
                _log.Info("Added policy.");
            }
            catch (Exception exception)
            {
                if (item != null)
                {
                    item.Delete();
                }
                throw new AddItemException("policy", exception);
            }
            return item;
        }

        /// <summary>
        /// Create a new policy, with its work name.
        /// </summary>
        /// <param name="name">The name of the policy.</param>
        /// <returns>The new policy.</returns>
        public Policy Add(string name)
        {
            Policy item = null;
            try
            {
                item = new Policy(base.Database, this);
                Items.Add(item);
                // Setting Name runs PolicyValidation.ValidateName. An invalid name therefore
                // throws here and triggers the delete below.
                item.Name = name;
                _log.InfoFormat("Added policy. [name={0}]", name);
            }
            catch (Exception exception)
            {
                if (item != null)
                {
                    item.Delete();
                }
                throw new AddItemException("policy", name, exception);
            }
            return item;
        }

        /// <summary>
        /// Indexing method for the collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>A Policy object.</returns>
        public override Policy Lookup(string key)
        {
            // SingleOrDefault throws if two policies have names that differ only in case.
            return (from p in Items where string.Compare(p.Name, key, true) == 0 select p).SingleOrDefault();
        }

        /// <summary>
        /// Get a new or updated Policy based on the supplied <paramref name="element"/>
        /// </summary>
        /// <param name="element">The element containing the updated information.</param>
        /// <returns>A Policy.</returns>
        protected override Policy ProvideItemFromElement(XElement element)
        {
            // A missing idpolicy reads as 0. A matching policy is refreshed in place, which
            // reloads its members and resets its state to Undefined.
            var their = this.Lookup(element.GetAttributeValueInt("idpolicy", 0));
            if (their == null)
            {
                return new Policy(this.Database, this, element);
            }

            their.Refresh(element);
            return their;
        }

        /// <summary>
        /// Refreshes the information in this collection.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh(Database.DatabaseStructure.Elements("policy"));
        }

        internal SimpleItemCollection<Simple.Policy> ToSimple()
        {
            SimpleItemCollection<Simple.Policy> items = new SimpleItemCollection<Simple.Policy>();
            // Works on a snapshot of the items. Each policy's ToSimple also computes InUse, which
            // scans tables, fields, templates, reports, filters and views.
            foreach (Policy policy in this.ToArray())
            {
                items.Add(policy.ToSimple() as Simple.Policy);
            }
            return items;
        }
    }
}
