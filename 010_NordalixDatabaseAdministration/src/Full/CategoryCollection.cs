/*
 * Holds the Category items of one database, built from the "category" elements of its structure
 * when constructed and rebuilt from them by Refresh. Categories are added by id, from a simple
 * category in New state, or as a blank item. Each add path deletes the partly built category and
 * wraps the error in AddItemException if construction, insertion or merging throws. LookupString
 * searches locale strings across categories. RequestNew builds a New simple template from a
 * temporary category.
 */
using System;
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
    public class CategoryCollection : AttributedItemCollection<Category>
    {

        #region Internal constructors

        /// <summary>
        /// The base constructor runs before this check, so it receives the null database first.
        /// </summary>
        internal CategoryCollection(Database database) : base(database)
        {
            if (database == null)
            {
                throw new ArgumentException("database must be specified.");
            }

            // Each existing category element becomes a Category bound to this collection.
            Items.AddRange(
                from x in database.DatabaseStructure.Elements("category")
                select new Category(database, this, x)
                );
        }

        #endregion Internal constructors

        #region Internal methods

        /// <summary>
        /// Internal variant that does no state check, no duplicate check and no logging.
        /// </summary>
        internal Category Add(int idcategory)
        {
            Category result = null;
            try
            {
                result = new Category(Database, this, idcategory);
                Items.Add(result);
            }
            catch (Exception e)
            {
                // remove the failed category
                if (result != null)
                {
                    // result is non-null only once the constructor has succeeded, so Delete runs
                    // only when adding it to Items failed.
                    result.Delete();
                }

                throw new AddItemException("category", e);
            }

            return result;
        }

        #endregion Internal methods

        #region Public methods

        public Category Add(Nordalix.Database.Administration.Simple.Category simpleCategory)
        {
            if (simpleCategory == null)
            {
                throw new ArgumentRequiredException("simpleCategory");
            }

            // Only simple categories still in New state are accepted; any other state raises
            // ItemStateException with the expected state New.
            if (simpleCategory.State != ItemState.New)
            {
                throw new ItemStateException(
                    "category",
                    simpleCategory.Id,
                    simpleCategory.State,
                    ItemState.New);
            }

            // Duplicate ids are rejected before anything is created, so no cleanup is needed here.
            if (Lookup(simpleCategory.Id) != null)
            {
                throw new ItemAlreadyAddedException("category", simpleCategory.Id);
            }

            Category result = null;
            try
            {
                result = new Category(Database, this, simpleCategory.Id);
                Items.Add(result);

                // Merge runs after the category is in Items, so a failed merge also reaches the
                // delete-and-wrap path.
                result.Merge(simpleCategory);
                _log.Info("Added category");
            }
            catch (Exception e)
            {
                // remove the failed category
                if (result != null)
                {
                    result.Delete();
                }

                throw new AddItemException("category", e);
            }

            return result;
        }

        public Category Add()
        {
            Category result = null;
            try
            {
                result = new Category(Database, this);
                Items.Add(result);
                _log.Info("Added category");
            }
            catch (Exception e)
            {
                // remove the failed category
                if (result != null)
                {
                    result.Delete();
                }

                throw new AddItemException("category", e);
            }

            return result;
        }

        public LocaleString LookupString(object key)
        {
            // A null key, or one whose text is empty or whitespace, returns null.
            if (key != null && !String.IsNullOrWhiteSpace(key.ToString()))
            {
                if (key is LocaleString)
                {
                    LocaleString localestring = key as LocaleString;
                    // A LocaleString tied to a category is searched only in that category, and a
                    // miss there returns null without scanning the others.
                    if (localestring.Category != null)
                    {
                        return localestring.Category.LocaleStrings.Lookup(key);
                    }
                }

                // Categories are scanned in collection order, and the first match wins.
                foreach (var item in this)
                {
                    LocaleString result = item.LocaleStrings.Lookup(key);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        #endregion Public methods

        #region Protected methods

        protected override Category ProvideItemFromElement(System.Xml.Linq.XElement element)
        {
            // A missing idcategory attribute is read as 0, and a known category is refreshed in
            // place rather than replaced.
            Category item = Lookup(
                element.GetAttributeValueInt("idcategory", 0));

            if (item != null)
            {
                item.Refresh(element);
            }
            else
            {
                item = new Category(Database, this, element);
            }

            return item;
        }

        #endregion Protected methods

        #region Public methods

        public override void Refresh()
        {
            Refresh(
                Database.DatabaseStructure.Elements("category"));
        }

        #endregion Public methods

        #region Public methods

        public Nordalix.Database.Administration.Simple.Category RequestNew()
        {
            Category formSet = null;            
            Nordalix.Database.Administration.Simple.Category result = null;

            try
            {
                formSet = new Category(Database, this);
                result = formSet.ToSimple() as Nordalix.Database.Administration.Simple.Category;

                result.State = ItemState.New;
            }
            finally
            {
                // The temporary category is deleted whether conversion succeeds or throws. Only
                // its simple copy is returned, marked New so that Add(simpleCategory) accepts it.
                if (formSet != null)
                {
                    formSet.Delete();
                }
            }

            return result;
        }

        #endregion Public methods

    }
}
