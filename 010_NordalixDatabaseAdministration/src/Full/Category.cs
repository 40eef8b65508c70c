/*
 * Wraps one category element and the string items under it as a single attributed item. A category
 * is built either on the client, with an id from IdProvider and state New, or from a server
 * element, taking its id from "idcategory" and state Undefined. Saving adds the category's own
 * batch items and then one set per string, and refreshing updates the attributes and then the
 * strings from the same element. Conversion to a simple copy carries the id, attributes, template
 * and shared flag.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// An option list or string category (&lt;category idcategory&gt; with its &lt;string&gt;
    /// children).
    /// </summary>
    public class Category : AttributedItem, ISimpleConverter
    {
        /// <summary>
        /// Used for a category created on the client, which has no server id yet.
        /// </summary>
        internal Category(Database database, CategoryCollection categories)
            : this(database, categories, IdProvider.GetNextId())
        {
        }

        internal Category(Database database, CategoryCollection categories, int idnew)
            : base(database, categories)
        {
            Categories = categories;
            Id = idnew;
            LocaleStrings = new LocaleStringCollection(database, this);
            // Marked New, where an element-built category starts as Undefined.
            State = ItemState.New;
        }

        internal Category(Database database, CategoryCollection categories, XElement element)
            : base(database, categories)
        {
            // A null element throws ArgumentException, not ArgumentNullException.
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Categories = categories;
            OwnerElement = element;
            // A missing "idcategory" attribute gives id 0.
            Id = element.GetAttributeValueInt("idcategory", 0);
            LocaleStrings = new LocaleStringCollection(database, this, element);
            State = ItemState.Undefined;
        }

        public CategoryCollection Categories { get; private set; }

        /// <summary>
        /// A shared category is used by more than one field.
        /// </summary>
        public bool IsShared
        {
            // False when the element has no "shared" attribute.
            get { return GetAttribute("shared", false); }
        }

        public LocaleStringCollection LocaleStrings { get; private set; }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public override void CollectBatchItems(Batch batch)
        {
            base.CollectBatchItems(batch);
            // The category's own items go into the batch before its strings; a deleted category
            // adds none of its strings.
            if (State != ItemState.Deleted)
            {
                // Iterates an array taken from the string collection rather than the collection
                // itself.
                foreach (LocaleString localeString in LocaleStrings.ToArray())
                {
                    localeString.CollectBatchItems(batch);
                }
            }
        }

        internal override void Refresh(XElement element)
        {
            // Attributes are refreshed before the strings, both from the same element.
            base.Refresh(element);
            LocaleStrings.Refresh(element);
        }

        public SimpleItem ToSimple()
        {
            return new Simple.Category(Id, ToSimpleAttributes(), Template) { IsShared = IsShared };
        }

        public override void Validate()
        {
            base.Validate();
            // The option checks run only after the base validation has passed without throwing.
            new OptionValidation(this).Validate();
        }

        /// <summary>
        /// A new string in the system category, which holds the display names of tables and
        /// fields; null when the database has no system category.
        /// </summary>
        internal static LocaleString AddSystemString(Database database)
        {
            // If more than one category has IsSystem set, the first in collection order is used.
            Category category = database.Categories.ToArray().FirstOrDefault(c => c.IsSystem);
            return category != null ? category.LocaleStrings.Add() : null;
        }
    }
}
