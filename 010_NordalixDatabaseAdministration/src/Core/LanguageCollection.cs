/*
 * Keeps the database's languages in one list and tracks which are active and which is the default
 * through flags on each Language. Languages are found by code, ignoring case. Add skips nulls and
 * codes already present. The ActiveLanguages and DefaultLanguage setters clear the flag on every
 * language first and then set it on the matching entries, so flags from an earlier call never
 * linger. The collection serializes as a data contract and can export each language's XML.
 */
namespace Nordalix.Database.Administration.Core
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// Represents a collection of values of type <see cref="Language"/>.
    /// </summary>
    [DataContract(IsReference = true)]
    public class LanguageCollection : IEnumerable<Language>
    {
        #region Fields

        /// <summary>
        /// List of languages added.
        /// </summary>
        /// <remarks>
        /// Do not expose this member outside this class, for example by
        /// defining it as property or that a reference variable (a
        /// pointer) will point to it, because it violates encapsulation.
        /// In this case the Database object can fully control the collection.
        /// </remarks>
        [DataMember]
        internal List<Language> _languages = new List<Language>();

        #endregion Fields

        #region Constructors

        internal LanguageCollection()
        {
        }
        /// <summary>
        /// Adds a new Language built from each source entry, so Add's duplicate and default rules
        /// still apply. A null source throws when the foreach starts.
        /// </summary>
        internal LanguageCollection(LanguageCollection languages)
        {
            foreach (var lang in languages)
            {
                Add(new Language(lang));
            }
        }

        #endregion Constructors

        #region Properties
        public Language[] ActiveLanguages
        {
            get
            {
                return _languages
                    .Where(l => l.IsActive)
                    .ToArray();
            }

            // Clears IsActive on every language first, so a null value leaves none active. Each
            // given language must match a stored code. If one does not, a general Exception is
            // thrown, and entries activated before it stay active.
            internal set
            {
                _languages.ForEach(l => l.IsActive = false);
                if (value != null)
                {
                    foreach (var language in value)
                    {
                        var internalLanguage = this.Lookup(language.Code);
                        if (internalLanguage == null)
                        {
                            throw new System.Exception(string.Format("The specified language '{0}' is not supported.", language));
                        }
                        internalLanguage.IsActive = true;
                    }
                }
            }
        }
        public int Count
        {
            get { return _languages.Count; }
        }
        public Language DefaultLanguage
        {
            get
            {
                return _languages.FirstOrDefault(l => l.IsDefault);
            }
            // Rejects null and unknown codes before any flag is cleared, so a failed call leaves
            // the current default in place. The flag is then set on the stored entry found by
            // code, not on the passed object.
            set
            {
                if (value == null)
                {
                    throw new System.Exception("A language must be specified.");
                }
                if (Lookup(value.Code) == null)
                {
                    throw new System.Exception(string.Format("The specified language '{0}' is not supported.", value.Code));
                }
                this._languages.ForEach(l => l.IsDefault = false);
                this.Lookup(value.Code).IsDefault = true;
            }
        }
        /// <summary>
        /// Returns codes only, whereas ActiveLanguages returns the Language objects themselves.
        /// </summary>
        public string[] InactiveLanguages
        {
            get
            {
                return _languages
                    .Where(l => !l.IsActive)
                    .Select(l => l.Code)
                    .ToArray();
            }
        }
        /// <summary>
        /// Produces one element per language, in list order, taken from each Language's Xml
        /// property.
        /// </summary>
        public XElement[] Xml
        {
            get
            {
                var xmlCollection = new List<XElement>();
                foreach (var language in _languages)
                {
                    xmlCollection.Add(language.Xml);
                }

                return xmlCollection.ToArray();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Silently ignores null and codes already stored. If the new language claims default while
        /// a different default (by Equals) exists, its IsDefault is cleared on the passed object
        /// before storing. For example, with "en" as default, adding "de" marked default stores
        /// "de" with IsDefault false.
        /// </summary>
        internal void Add(Language language)
        {
            if (language != null && this.Lookup(language.Code) == null)
            {
                if (language.IsDefault && DefaultLanguage != null && !DefaultLanguage.Equals(language))
                {
                    language.IsDefault = false;
                }

                _languages.Add(language);
            }
        }

        public IEnumerator<Language> GetEnumerator()
        {
            return this._languages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this._languages.GetEnumerator();
        }

        /// <summary>
        /// A Language key matches by its Code; any other key matches by ToString(). The comparison
        /// is invariant and ignores case, so "EN" finds "en", and a null key returns null.
        /// SingleOrDefault throws if two stored codes match, which Add does not allow.
        /// </summary>
        public Language Lookup(object key)
        {
            Language language = null;

            if (key != null)
            {
                var name = key.ToString();
                if (key is Language)
                {
                    name = (key as Language).Code;
                }
                language = this._languages
                    .SingleOrDefault(l => string.Compare(l.Code, name, System.StringComparison.InvariantCultureIgnoreCase) == 0);
            }

            return language;
        }
        /// <summary>
        /// The check runs one way only: every language in the argument must exist here with equal
        /// IsActive and IsDefault. Extra languages here are ignored, so {en, de} matches {en} when
        /// en's flags agree. A null argument throws.
        /// </summary>
        public bool Matches(LanguageCollection languages)
        {
            foreach (var language in languages)
            {
                var found = this.Lookup(language);
                if (found == null)
                {
                    return false;
                }
                if (found.IsActive != language.IsActive)
                {
                    return false;
                }
                if (found.IsDefault != language.IsDefault)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Returns a new array each call, holding the same Language objects as the list.
        /// </summary>
        public Language[] ToArray()
        {
            return this._languages.ToArray();
        }

        #endregion Methods
    }
}
