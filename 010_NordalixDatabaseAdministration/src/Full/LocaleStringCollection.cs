namespace Nordalix.Database.Administration.Full
{
    using Nordalix.Database.Administration.Core;
    using Nordalix.Database.Administration.Core.Templates;
    using Nordalix.Database.Administration.Core.Utils;
    using Nordalix.Database.Administration.Simple;
    using log4net;
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a collection of locale strings within a category.
    /// </summary>
    public class LocaleStringCollection : AttributedItemCollection<LocaleString>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocaleStringCollection"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="category">The category of the string collection.</param>
        public LocaleStringCollection(Database database, Category category)
            : base(database)
        {
            // A null category is rejected because every string added here is stamped with
            // Category.Id as its "idcategory" attribute.
            if (category == null)
            {
                throw new ArgumentException("category must be specified.");
            }

            Category = category;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LocaleStringCollection"/> class.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="category">The category of the collection.</param>
        /// <param name="parentElement">The DatabaseStructure element that represents this LocaleStringCollection.</param>
        internal LocaleStringCollection(Database database, Category category, XElement parentElement)
            : base(database)
        {
            if (category == null)
            {
                throw new ArgumentException("categories must be specified.");
            }

            if (parentElement == null)
            {
                throw new ArgumentException("parentElement must be specified.");
            }

            Category = category;
            ParentElement = parentElement;
            // Each "string" child element of the parent element becomes one LocaleString; an
            // element with no such children gives an empty collection.
            Items.AddRange(
                (from s in parentElement.Elements("string")
                select new LocaleString(database, this, s)));
        }

        // Property declarations
        /// <summary>
        /// Gets the Category to which this LocaleStringCollection belongs.
        /// </summary>
        /// <value>The Category.</value>
        public Category Category { get; private set; }

        /// <summary>
        /// Stays null when built without an element, so Refresh then clears the collection instead
        /// of reading from XML.
        /// </summary>
        private XElement ParentElement { get; set; }

        // Method declarations
        /// <summary>
        /// Adds a string using the provided string information.
        /// If no id is specified, one will be generated.
        /// </summary>
        /// <param name="simpleLocaleString">
        /// The locale string to add.
        /// </param>
        /// <returns>
        /// The newly added <see cref="LocaleString"/>.
        /// </returns>
        internal LocaleString Add(Simple.LocaleString simpleLocaleString)
        {
            if (simpleLocaleString == null)
            {
                throw new ArgumentRequiredException("simpleLocaleString");
            }

            // Only new simple strings may be added; existing or deleted ones must go through merge
            // or delete paths instead.
            if (simpleLocaleString.State != ItemState.New)
            {
                throw new ItemStateException("string", simpleLocaleString.Id, simpleLocaleString.State, ItemState.New);
            }

            // Check for this.Id, might have been added when collected via dependency logic
            if (Lookup(simpleLocaleString.Id) != null)
            {
                throw new ItemAlreadyAddedException("string", simpleLocaleString.Id);
            }

            LocaleString string2 = null;
            try
            {
                string2 = new LocaleString(Database, this, simpleLocaleString.Id);
                // The category id is set before the string enters Items, so it is never visible in
                // the collection without a category.
                string2.SetAttribute("idcategory", Category.Id, false);
                // The string joins the collection before the template and merge are applied, so
                // the catch below must Delete it to undo a half-built add.
                Items.Add(string2);
                if (simpleLocaleString.Template != null)
                {
                    string2.ApplyTemplate(simpleLocaleString.Template);
                }
                // The merge runs after the template, so values from the simple string win over
                // template defaults.
                string2.Merge(simpleLocaleString);
            }
            catch (Exception ex)
            {
                if (string2 != null)
                {
                    string2.Delete();
                }
                // Any failure is wrapped in AddItemException after the partial string is deleted,
                // so callers see one exception type for all add failures.
                throw new AddItemException("string", ex);
            }
            return string2;
        }

        /// <summary>
        /// Adds a new locale string.
        /// </summary>
        /// <returns>
        /// A new <see cref="LocaleString"/>.
        /// </returns>
        public LocaleString Add()
        {
            LocaleString str = null;
            try
            {
                str = new LocaleString(Database, this);
                str.SetAttribute("idcategory", Category.Id, false);
                Items.Add(str);
            }
            catch (Exception ex)
            {
                if (str != null)
                {
                    str.Delete();
                }
                throw new AddItemException("string", ex);
            }
            return str;
        }

        /// <summary>
        /// Adds a new locale string based on the supplied template.
        /// </summary>
        /// <param name="template">The template to use as a base.</param>
        /// <returns>The newly added <see cref="LocaleString"/>.</returns>
        public LocaleString Add(StringTemplate template)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            LocaleString str = null;
            try
            {
                str = new LocaleString(Database, this);
                str.SetAttribute("idcategory", Category.Id, false);
                Items.Add(str);
                // The template is applied after the string is in Items; if it throws, the catch
                // deletes the string again.
                str.ApplyTemplate(template);
            }
            catch (Exception ex)
            {
                if (str != null)
                {
                    str.Delete();
                }
                throw new AddItemException("string", ex);
            }
            return str;
        }

        /// <summary>
        /// Applies all properties of a template to a string, if the it does not already exist in this <see cref="LocaleStringCollection"/>,
        /// a new string will be added based on the provided template.
        /// </summary>
        /// <param name="template">The string template to use.</param>
        /// <returns>The <see cref="LocaleString"/> on which the template was applied.</returns>
        public LocaleString ApplyTemplate(StringTemplate template)
        {
            bool stringCreated = false;
            return ApplyTemplate(template, out stringCreated);
        }

        /// <summary>
        /// Returns an existing string matched by the template, or adds one; stringCreated tells the
        /// caller whether a rollback would need to delete it.
        /// </summary>
        protected LocaleString ApplyTemplate(StringTemplate template, out bool stringCreated)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            stringCreated = false;
            LocaleString appliedTo = null;
            // Lookup with the template key finds a string already made from it, which makes
            // repeated calls return the same string instead of a duplicate.
            appliedTo = Lookup(template);
            if (appliedTo != null)
            {
                return appliedTo;
            }

            stringCreated = true;
            appliedTo = this.Add(template);

            return appliedTo;
        }

        /// <summary>
        /// Applies a array of templates to a string collection and makes sure all supplied strings exists.
        /// If a template cannot be applied to any of the existing strings,
        /// and new string based on that template will be added to the string collection.
        /// </summary>
        /// <param name="templates">An array containing the templates that will be applied.</param>
        /// <returns>An array containing all strings in this collection specified through <paramref name="templates"/>.</returns>
        public LocaleString[] ApplyTemplates(StringTemplate[] templates)
        {
            if (templates == null)
            {
                throw new ArgumentRequiredException("templates");
            }

            // Holds every string returned, in template order, while addedStrings holds only those
            // made here, so a failure undoes just those.
            List<LocaleString> collection = new List<LocaleString>();
            List<LocaleString> addedStrings = new List<LocaleString>();

            try
            {
                foreach (StringTemplate template in templates)
                {
                    bool stringCreated;
                    LocaleString appliedTo = ApplyTemplate(template, out stringCreated);
                    collection.Add(appliedTo);
                    if (stringCreated)
                    {
                        addedStrings.Add(appliedTo);
                    }
                }
            }
            catch (Exception)
            {
                // Strings that already existed are left alone; only strings created during this
                // call are deleted before rethrowing.
                foreach (LocaleString addedString in addedStrings)
                {
                    addedString.Delete();
                }
                throw;
            }
            return collection.ToArray();
        }

        /// <summary>
        /// Builds count throwaway strings only to obtain their simple forms; the full strings are
        /// always deleted again, so the collection ends as it began. The idcategory argument is not
        /// read.
        /// </summary>
        public List<Simple.LocaleString> ConstructNewSimpleStrings(int idcategory, int count)
        {
            List<Simple.LocaleString> strings = new List<Simple.LocaleString>();

            // The lock keeps other users of _itemsLock from seeing the temporary strings between
            // their add and their delete.
            lock (_itemsLock)
            {
                List<LocaleString> newStrings = new List<LocaleString>();
                try
                {
                    // A count of zero or less adds nothing and returns an empty list.
                    for (int i = 0; i < count; i++)
                    {
                        newStrings.Add(this.Add());
                    }

                    strings.AddRange((from s in newStrings select s.ToSimple() as Simple.LocaleString));
                }
                finally
                {
                    // The delete runs even on success, because only the simple copies are wanted;
                    // on a failure part way, strings already made are still removed.
                    foreach (var newString in newStrings)
                    {
                        newString.Delete();
                    }
                }
            }
            return strings;
        }

        /// <summary>
        /// Indexing method for the collection.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>A LocaleString object.</returns>
        public override LocaleString Lookup(object key)
        {
            LocaleString item = null;

            if (key != null)
            {
                // A SystemLocaleString is looked up by its Id; any other key goes to the base
                // lookup.
                if (key is SystemLocaleString)
                {
                    return Lookup((key as SystemLocaleString).Id);
                }
                else
                {
                    item = base.Lookup(key);
                }
            }

            return item;
        }

        /// <summary>
        /// Get a new or updated Locale String object based on the supplied <paramref name="element"/>
        /// </summary>
        /// <param name="element">The element containing the updated information.</param>
        /// <returns>A Locale String object.</returns>
        protected override LocaleString ProvideItemFromElement(XElement element)
        {
            // An element with no "idstring" attribute looks up id 0, which normally finds nothing
            // and so yields a new string.
            LocaleString existing = Lookup(element.GetAttributeValueInt("idstring", 0));
            if (existing == null)
            {
                return new LocaleString(Database, this, element);
            }
            else
            {
                // A string that already exists is refreshed in place, so references held by
                // callers stay valid.
                existing.Refresh(element);
                return existing;
            }
        }

        /// <summary>
        /// Refreshes the information in this <see cref="LocaleStringCollection"/>.
        /// </summary>
        public override void Refresh()
        {
            if (ParentElement == null)
            {
                Items.Clear();
                return;
            }

            Refresh(ParentElement.Elements("string"));
        }

        internal void Refresh(XElement parentElement)
        {
            if (parentElement == null)
            {
                throw new ArgumentException("parentElement must be specified.");
            }

            // The new element is stored first so the parameterless Refresh reads from it.
            ParentElement = parentElement;
            Refresh();
        }

        internal Nordalix.Database.Administration.Simple.LocaleString RequestNew()
        {
            LocaleString string2 = null;
            Nordalix.Database.Administration.Simple.LocaleString str2 = null;
            try
            {
                // A real string is created only to get a fresh id and defaults; it is deleted in
                // finally, so only the simple copy survives.
                string2 = this.Add();
                str2 = string2.ToSimple() as Nordalix.Database.Administration.Simple.LocaleString;
                // The copy is marked New so that passing it back to Add(Simple.LocaleString) gets
                // past the state check.
                str2.State = ItemState.New;
            }
            finally
            {
                if (string2 != null)
                {
                    string2.Delete();
                }
            }
            return str2;
        }

        internal SimpleItemCollection<Simple.LocaleString> ToSimple()
        {
            SimpleItemCollection<Simple.LocaleString> items = new SimpleItemCollection<Simple.LocaleString>();
            // ToArray takes a snapshot, so changes to the collection during conversion do not
            // break the loop.
            foreach (LocaleString string2 in this.ToArray())
            {
                items.Add(string2.ToSimple() as Nordalix.Database.Administration.Simple.LocaleString);
            }
            return items;
        }

    }
}
