/*
 * Base of the full model's items whose values are attributes. The first read of the attributes
 * loads the owner's metadata from the database's AttributeProvider, takes each value from the
 * item's element or the metadata default, turns ids into the strings, categories, policies, users
 * or options they name, and adds the element attributes the metadata does not describe.
 * SetAttribute and Merge change values, mark them dirty and move a stored item to Modified, while
 * LinkParent records on each referenced item the attributes pointing at it. Saving goes through
 * CollectBatchItems and GetBatchXml, which send only what the state calls for, and Refresh drops
 * the attributes so they are read again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Full.Interfaces;
using Nordalix.Database.Administration.Full.Meta;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// An item of the structure whose values are attributes described by the attribute metadata
    /// of its owner ("table", "field", ...). The attributes are read from the item's element on
    /// first use; ids of strings, categories, policies and users become the objects they name.
    /// </summary>
    public abstract class AttributedItem : Item, IBatchItem, IItem
    {
        /// <summary>
        /// Null until first read; the Attributes property fills it, and Refresh sets it back to
        /// null so the next read rebuilds it from the new element.
        /// </summary>
        private Dictionary<string, Core.Attribute> _attributes;
        /// <summary>
        /// Filled by LinkParent on the referenced item; entries stay after the value changes, so
        /// ParentAttributes filters them by the current value.
        /// </summary>
        private List<Core.Attribute> _parentAttributes = new List<Core.Attribute>();

        protected AttributedItem(Database database, object collection)
        {
            // A database is required because loading attributes and resolving ids both go through
            // it.
            if (database == null)
            {
                throw new ArgumentRequiredException("database");
            }

            Database = database;
            Collection = collection;
        }

        #region Properties

        public Database Database { get; private set; }

        public int Id { get; internal set; }

        /// <summary>
        /// True for the items the system owns: ids 1 to 1000, as in the simple model.
        /// </summary>
        public bool IsSystem
        {
            // Zero and negative ids, which Delete treats as unsaved items, are never system.
            get { return Id > 0 && Id <= 1000; }
        }

        /// <summary>
        /// The key of the attribute metadata that describes this item.
        /// </summary>
        public virtual AttributeMetadataKey MetadataKey
        {
            // The provider caches one collection per key id and, when the key's field type parses
            // as a number, builds the collection with it so options are filtered by that type.
            get { return new AttributeMetadataKey(Owner); }
        }

        public virtual string Owner
        {
            // Example: a class named Table gives the owner "table", the element name "table" and
            // the id attribute "idtable".
            get { return GetType().Name.ToLowerInvariant(); }
        }

        public virtual ItemState State { get; internal set; }

        public Template Template { get; private set; }

        public virtual XElement Xml
        {
            get
            {
                // Unlike GetBatchXml, writes every attribute, dirty or not, after the id; item
                // values are written as their ids through ValueToString.
                XElement element = new XElement(Owner, new XAttribute(IdName, Id));
                foreach (var pair in Attributes.Where(a => String.Compare(a.Key, IdName, true) != 0))
                {
                    element.Add(new XAttribute(pair.Key, ValueToString(pair.Value.Value)));
                }
                return element;
            }
        }

        /// <summary>
        /// Held untyped; only Delete uses it, and only when it implements
        /// IAttributedItemCollection.
        /// </summary>
        internal object Collection { get; private set; }

        /// <summary>
        /// The element as the server last gave it; while it is null, loading falls back to the
        /// metadata defaults.
        /// </summary>
        internal XElement OwnerElement { get; set; }

        /// <summary>
        /// The attributes of other items whose value is this item.
        /// </summary>
        protected IEnumerable<Core.Attribute> ParentAttributes
        {
            // A reference compare, so an attribute that has since been set to another value is
            // skipped; the result is a snapshot array.
            get { return _parentAttributes.Where(a => ReferenceEquals(a.Value, this)).ToArray(); }
        }

        private Dictionary<string, Core.Attribute> Attributes
        {
            get
            {
                // Loading waits for the first read, so OwnerElement must be set before any
                // attribute is touched, or the defaults are used instead.
                if (_attributes == null)
                {
                    LoadAttributes();
                }
                return _attributes;
            }
        }

        private string IdName
        {
            // For owner "field" this is "idfield"; it is compared ignoring case, and skipped when
            // extra element attributes are read and when XML is written.
            get { return "id" + Owner; }
        }

        #endregion Properties

        #region Attributes

        public Core.Attribute Attribute(string name)
        {
            Core.Attribute attribute;
            // The dictionary ignores case, so "Name" and "name" find the same attribute; a missing
            // name gives null.
            Attributes.TryGetValue(name, out attribute);
            return attribute;
        }

        /// <summary>
        /// The attribute as text; an item value gives its id, a flag 1 or 0. Null when the item
        /// has no such attribute.
        /// </summary>
        public string GetAttribute(string name)
        {
            Core.Attribute attribute = Attribute(name);
            if (attribute == null)
            {
                // The id is answered from Id even when no attribute holds it, so
                // GetAttribute("idtable") on a table with id 42 gives "42".
                return String.Compare(name, IdName, true) == 0 ? Id.ToString(CultureInfo.InvariantCulture) : null;
            }
            return ValueToString(attribute.Value);
        }

        public int GetAttribute(string name, int defaultValue)
        {
            Core.Attribute attribute = Attribute(name);
            // ToInt takes ints, bools as 1 or 0, items as their ids and parsable text; anything
            // else gives the default.
            return attribute == null ? defaultValue : ToInt(attribute.Value, defaultValue);
        }

        public bool GetAttribute(string name, bool defaultValue)
        {
            Core.Attribute attribute = Attribute(name);
            object value = attribute != null ? attribute.Value : null;
            if (value is bool)
            {
                return (bool)value;
            }
            // A missing attribute or a null value becomes an empty string here and so falls
            // through to the default.
            string text = ValueToString(value).Trim();
            // Any other number, such as "2", is neither true nor false and gives the default.
            if (text == "1" || text == "-1" || String.Compare(text, "true", true) == 0)
            {
                return true;
            }
            if (text == "0" || String.Compare(text, "false", true) == 0)
            {
                return false;
            }
            return defaultValue;
        }

        /// <summary>
        /// The attribute's value as it is held (an object for ids of items); an empty value gives
        /// defaultValue.
        /// </summary>
        public object GetAttribute(string name, object defaultValue)
        {
            Core.Attribute attribute = Attribute(name);
            // An empty string counts as no value, so a cleared attribute returns the default
            // rather than an empty string.
            if (attribute == null || attribute.Value == null || "".Equals(attribute.Value))
            {
                return defaultValue;
            }
            return attribute.Value;
        }

        public DateTime? GetAttributeDate(string name)
        {
            DateTime date;
            // The text comes from ValueToString, so a stored date is read from its invariant form;
            // a missing attribute gives null text and so null.
            if (DateTime.TryParse(GetAttribute(name), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return null;
        }

        public void SetAttribute(string name, object value)
        {
            SetAttribute(name, value, true);
        }

        /// <summary>
        /// Sets an attribute; with validate, a write-protected attribute is refused and the value is
        /// checked first. A change marks a stored item Modified.
        /// </summary>
        internal void SetAttribute(string name, object value, bool validate)
        {
            if (validate)
            {
                // Both checks are hooks that the base lets pass; the unvalidated path used by
                // Merge skips them.
                if (!IsAttributeWriteable(name))
                {
                    throw new AttributeNotWriteableException(name, Owner, Id);
                }
                ValidateAttribute(name, value, true);
            }

            Core.Attribute attribute = Attribute(name);
            if (attribute == null)
            {
                // An unknown name is added with bare metadata built from the name alone, so
                // setting a new attribute does not fail for lack of metadata.
                attribute = CreateAttribute(CreateMetadata(name), null);
                Attributes[name] = attribute;
            }

            // Resolved before comparing, so setting a category's id and setting the category
            // itself compare as the same value.
            value = ResolveValue(attribute.Metadata, value);
            // Equal when both or neither are null and their text forms match: 5 and "5" are the
            // same, but null and an empty string differ because only one is null.
            if ((attribute.Value == null) == (value == null) && ValueToString(attribute.Value) == ValueToString(value))
            {
                // The same stored value: an item given for its id replaces the id without a change.
                if (!ReferenceEquals(attribute.Value, value))
                {
                    // Keeps the dirty flag as it was, so swapping the id 5 for the item with id 5
                    // does not mark the attribute changed.
                    attribute.SetValue(value, attribute.IsDirty);
                    LinkParent(attribute);
                }
                return;
            }

            attribute.SetValue(value, true);
            LinkParent(attribute);
            // New and Deleted are kept, so a new item still saves as an insert and a deleted one
            // as a delete.
            if (State == ItemState.Undefined || State == ItemState.Normal || State == ItemState.Refreshed)
            {
                State = ItemState.Modified;
            }
        }

        /// <summary>
        /// Turns a loaded id into the item it names, and an option value into its option.
        /// </summary>
        protected virtual bool FinalizeLoadedAttribute(Core.Attribute attribute)
        {
            // Returning true keeps the attribute; an override can return false to leave a metadata
            // attribute out of the item.
            object value = ResolveValue(attribute.Metadata, attribute.Value);
            if (!ReferenceEquals(value, attribute.Value))
            {
                // Not dirty: the resolved object stands for the id the element already holds.
                attribute.SetValue(value, false);
                LinkParent(attribute);
            }
            return true;
        }

        internal virtual bool IsAttributeWriteable(string name)
        {
            return true;
        }

        internal virtual void ValidateAttribute(string name, object value, bool changing)
        {
        }

        /// <summary>
        /// Copies the attributes into simple attributes of the matching kind.
        /// </summary>
        internal Dictionary<string, Core.Attribute> ToSimpleAttributes()
        {
            var attributes = new Dictionary<string, Core.Attribute>();
            foreach (var pair in Attributes)
            {
                AttributeMetadata metadata = pair.Value.Metadata;
                object value = pair.Value.Value;
                Core.Attribute simple;
                // The value's own type is checked before the metadata kind, in the order string,
                // category, policy, user; a value of the wrong type for its kind gives the simple
                // attribute a null value.
                if (value is LocaleString || metadata.IsLocaleString)
                {
                    simple = new Simple.AttributeLocaleString(metadata, value is LocaleString ? ((LocaleString)value).ToSimple() as Simple.LocaleString : null);
                }
                else if (value is Category || metadata.IsCategory)
                {
                    simple = new Simple.AttributeCategory(metadata, value is Category ? ((Category)value).ToSimple() as Simple.Category : null);
                }
                else if (value is Policy || metadata.IsPolicy)
                {
                    simple = new Simple.AttributePolicy(metadata, value is Policy ? ((Policy)value).ToSimple() as Simple.Policy : null);
                }
                else if (value is User || metadata.IsUser)
                {
                    simple = new Simple.AttributeUser(metadata, value is User ? ((User)value).ToSimple() as Simple.User : null);
                }
                else if (metadata.HasOptions)
                {
                    // The as cast gives null when the value was not matched to an option.
                    simple = new Simple.AttributeWithOptions(metadata, value as AttributeMetadataOption);
                }
                else
                {
                    simple = new PlainAttribute(metadata, value);
                }
                attributes.Add(pair.Key, simple);
            }
            return attributes;
        }

        /// <summary>
        /// Takes over the changed attributes of a simple item (all it has values for, for a new item).
        /// Simple strings are merged into their full strings; simple items become the full items
        /// with the same id.
        /// </summary>
        internal virtual void Merge(Simple.AttributedItem source)
        {
            if (source == null)
            {
                return;
            }

            // A new item takes every non-null value; a stored one only the values the simple item
            // marked dirty.
            bool all = State == ItemState.New;
            foreach (var pair in source._attributes)
            {
                object value = pair.Value.Value;
                if (all ? value == null : !pair.Value.IsDirty)
                {
                    // A new item keeps its own value where the simple item has none.
                    continue;
                }
                // Strings and simple items are swapped for full objects first; a lookup that finds
                // nothing sets the attribute to null.
                if (value is Simple.LocaleString)
                {
                    value = MergeString((Simple.LocaleString)value);
                }
                else if (value is SimpleItem)
                {
                    value = LookupItem((SimpleItem)value);
                }
                // Without validation, so write protection and value checks do not block a merge.
                SetAttribute(pair.Key, value, false);
            }

            // An item's own template is never replaced by the source's.
            if (source.Template != null && Template == null)
            {
                AttachTemplate(source.Template);
            }
        }

        private void LoadAttributes()
        {
            // Case-insensitive keys match the element's attribute names whatever case the metadata
            // uses.
            _attributes = new Dictionary<string, Core.Attribute>(StringComparer.OrdinalIgnoreCase);

            AttributeMetadataCollection metadata = Database.AttributeProvider.GetAttributeMetadataCollection(MetadataKey);
            if (metadata != null)
            {
                foreach (AttributeMetadata attributeMetadata in metadata)
                {
                    object value = null;
                    // Without an element, only metadata that carries a defaultvalue attribute
                    // gives a starting value.
                    if (OwnerElement == null)
                    {
                        value = attributeMetadata.MetaElement.Attribute("defaultvalue") != null ? attributeMetadata.DefaultValue : null;
                    }
                    else if (OwnerElement.Attribute(attributeMetadata.Name) != null)
                    {
                        // An element that lacks the attribute leaves it null; the default is not
                        // used when an element is present.
                        value = OwnerElement.Attribute(attributeMetadata.Name).Value;
                    }

                    Core.Attribute attribute = CreateAttribute(attributeMetadata, value);
                    if (FinalizeLoadedAttribute(attribute))
                    {
                        _attributes[attributeMetadata.Name] = attribute;
                    }
                }
            }

            // Element attributes the metadata does not name are kept with bare metadata, so they
            // still appear in Xml.
            if (OwnerElement != null)
            {
                foreach (XAttribute xmlAttribute in OwnerElement.Attributes())
                {
                    string name = xmlAttribute.Name.LocalName;
                    if (!_attributes.ContainsKey(name) && String.Compare(name, IdName, true) != 0)
                    {
                        _attributes[name] = CreateAttribute(CreateMetadata(name), xmlAttribute.Value);
                    }
                }
            }
        }

        private Core.Attribute CreateAttribute(AttributeMetadata metadata, object value)
        {
            // Every attribute starts as a plain attribute pointing back to this item; ids are
            // resolved afterwards.
            var attribute = new PlainAttribute(metadata, value);
            attribute.AttributedItem = this;
            return attribute;
        }

        private static AttributeMetadata CreateMetadata(string name)
        {
            return new AttributeMetadata(
                new XElement("attribute", new XAttribute("name", name)),
                null,
                new AttributeMetadataOptionCollection());
        }

        private void LinkParent(Core.Attribute attribute)
        {
            AttributedItem item = attribute.Value as AttributedItem;
            // Contains keeps the same attribute from being recorded twice when it is set to the
            // same item again.
            if (item != null && !item._parentAttributes.Contains(attribute))
            {
                item._parentAttributes.Add(attribute);
            }
        }

        private object ResolveValue(AttributeMetadata metadata, object value)
        {
            // Values that are already objects pass through, so resolving a value twice gives the
            // same object.
            if (value == null || metadata == null || value is AttributedItem || value is AttributeMetadataOption)
            {
                return value;
            }
            if (metadata.HasOptions)
            {
                // A value with no matching option is kept as given.
                return metadata.Options.Lookup(value) ?? value;
            }
            if (!(metadata.IsLocaleString || metadata.IsCategory || metadata.IsPolicy || metadata.IsUser))
            {
                return value;
            }

            // An id of 0, or a value that is not a number, clears the value: "0" and an empty
            // string both become null.
            int id = ToInt(value, 0);
            if (id == 0)
            {
                return null;
            }
            if (metadata.IsLocaleString)
            {
                return Database.Categories.LookupString(id);
            }
            if (metadata.IsCategory)
            {
                return Database.Categories.Lookup(id);
            }
            if (metadata.IsPolicy)
            {
                return Database.Policies.Lookup(id);
            }
            // Reached only for user metadata, the last kind left.
            return Database.Users.Lookup(id);
        }

        private LocaleString MergeString(Simple.LocaleString source)
        {
            LocaleString target = Database.Categories.LookupString(source.Id);
            if (target == null)
            {
                Category category = Database.Categories.Lookup(source.CategoryId);
                // A string missing from the database is added to its category only when it is new;
                // otherwise the attribute becomes null.
                return (category != null && source.State == ItemState.New) ? category.LocaleStrings.Add(source) : null;
            }
            // An existing string is merged only when it is new, modified or has a dirty attribute,
            // so an untouched simple copy leaves it as is.
            if (source.State == ItemState.New || source.State == ItemState.Modified || source._attributes.Values.Any(a => a.IsDirty))
            {
                target.Merge(source);
            }
            return target;
        }

        private object LookupItem(SimpleItem item)
        {
            if (item is Simple.Category)
            {
                return Database.Categories.Lookup(item.Id);
            }
            if (item is Simple.Policy)
            {
                return Database.Policies.Lookup(item.Id);
            }
            if (item is Simple.User)
            {
                return Database.Users.Lookup(item.Id);
            }
            if (item is Simple.Group)
            {
                return Database.Groups.Lookup(item.Id);
            }
            // Other simple kinds have no lookup here and give null.
            return null;
        }

        internal static string ValueToString(object value)
        {
            if (value == null)
            {
                return String.Empty;
            }
            if (value is bool)
            {
                // Flags are written as 1 and 0, a form GetAttribute(name, bool) reads back.
                return (bool)value ? "1" : "0";
            }
            if (value is AttributedItem)
            {
                return ((AttributedItem)value).Id.ToString(CultureInfo.InvariantCulture);
            }
            if (value is AttributeMetadataOption)
            {
                return ((AttributeMetadataOption)value).Value.ToString(CultureInfo.InvariantCulture);
            }
            // Enums are written by number, not by name.
            if (value is Enum)
            {
                return Convert.ToInt32(value).ToString(CultureInfo.InvariantCulture);
            }
            // Invariant culture keeps numbers and dates the same on every machine: 1.5 is always
            // written "1.5", never "1,5".
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        internal static int ToInt(object value, int defaultValue)
        {
            if (value is int)
            {
                return (int)value;
            }
            if (value is bool)
            {
                return (bool)value ? 1 : 0;
            }
            if (value is AttributedItem)
            {
                return ((AttributedItem)value).Id;
            }
            int result;
            // Other values go through ValueToString first, so an option gives its value;
            // NumberStyles.Integer allows spaces around, so " 7 " gives 7.
            if (value != null && Int32.TryParse(ValueToString(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        #endregion Attributes

        #region Templates

        internal void AttachTemplate(Template template)
        {
            // Only records the template; nothing is copied to the attributes here.
            Template = template;
        }

        public virtual Template DetachTemplate()
        {
            Template template = Template;
            Template = null;
            return template;
        }

        internal virtual void ApplyTemplate(Template template)
        {
            // A null template is refused here, while AttachTemplate takes whatever it is given.
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }
            AttachTemplate(template);
        }

        #endregion Templates

        #region Changes

        /// <summary>
        /// A new item leaves its collection at once; a stored item is marked Deleted and removed by
        /// the next save.
        /// </summary>
        public virtual void Delete()
        {
            // System items, ids 1 to 1000, can never be deleted.
            if (IsSystem)
            {
                throw new DeleteSystemItemException(Owner, Id);
            }

            // A non-positive id is handled as unsaved: the item leaves its collection at once, and
            // Undefined keeps it out of the batch.
            if (Id <= 0)
            {
                State = ItemState.Undefined;
                var collection = Collection as IAttributedItemCollection;
                if (collection != null)
                {
                    collection.Remove(this);
                }
            }
            else
            {
                State = ItemState.Deleted;
            }
        }

        /// <summary>
        /// The server has given the item its id.
        /// </summary>
        internal void ApplyNewId(int oldId, int newId)
        {
            // The old id must match: an item with id -3 accepts only oldId -3.
            if (Id != oldId)
            {
                throw new ApplyIdMismatchException(Id, oldId, newId);
            }
            Id = newId;
        }

        /// <summary>
        /// Takes the item's element as the server now has it; the attributes are read again.
        /// </summary>
        internal virtual void Refresh(XElement element)
        {
            OwnerElement = element;
            // The element's id wins when present and numeric; otherwise the current id is kept.
            if (element != null && element.Attribute(IdName) != null)
            {
                Id = ToInt(element.Attribute(IdName).Value, Id);
            }
            // Clearing the dictionary makes the next read reload from the new element, and
            // Undefined lets the next change mark the item Modified.
            _attributes = null;
            State = ItemState.Undefined;
        }

        public virtual void Validate()
        {
        }

        public virtual void CollectBatchItems(Batch batch)
        {
            // Items in any other state add nothing to the batch.
            switch (State)
            {
                case ItemState.New:
                case ItemState.Modified:
                case ItemState.Deleted:
                    batch.AddItem(this);
                    break;
            }
        }

        public void CollectBatchXml(List<XElement> batch)
        {
            XElement element = GetBatchXml(batch);
            // A null element means nothing to send, such as a modified item with no changed
            // attribute.
            if (element != null)
            {
                batch.Add(element);
            }
        }

        /// <summary>
        /// Writes the item as &lt;owner idowner=".." attribute=".."/&gt;: a new item with all its
        /// values, a changed one with the changed values, a deleted one with its id only. Constant
        /// attributes are left to <see cref="FinalizeUpdateXml"/>.
        /// </summary>
        protected virtual XElement GetBatchXml(List<XElement> batch)
        {
            XElement element = new XElement(Owner);
            ItemState state = State;
            if (state == ItemState.Deleted)
            {
                // A delete carries the id only.
                element.Add(new XAttribute(IdName, Id));
                return element;
            }

            foreach (var pair in Attributes)
            {
                Core.Attribute attribute = pair.Value;
                // The id is added last by FinalizeUpdateXml; constant attributes are never sent.
                if (String.Compare(pair.Key, IdName, true) == 0 || attribute.Metadata.Constant)
                {
                    continue;
                }
                // Example: a new item sends every non-null value, while a modified item whose only
                // change is "name" sends just name and then the id.
                if (attribute.IsDirty || (state == ItemState.New && attribute.Value != null))
                {
                    element.Add(new XAttribute(pair.Key, ValueToString(attribute.Value)));
                }
            }
            return FinalizeUpdateXml(element) ? element : null;
        }

        protected virtual bool FinalizeUpdateXml(XElement element)
        {
            // A Modified item with no changed attribute is left out; a New item is sent even when
            // it has no values.
            if (State == ItemState.Modified && !element.HasAttributes)
            {
                return false;
            }
            element.Add(new XAttribute(IdName, Id));
            return true;
        }

        #endregion Changes
    }
}
