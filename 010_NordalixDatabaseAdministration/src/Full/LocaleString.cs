/*
 * Represents a localized string of a category. The text for each language is stored as an
 * attribute named by its language code, next to color, inactive, key, stringorder and timestamp.
 * An instance is either created as New with an id, taken from IdProvider when none is given, or
 * loaded from an XML element as Undefined. GetString and SetString fall back to the database
 * default language when given a blank language code. For a batch save, State, CollectBatchItems,
 * FinalizeUpdateXml and GetBatchXml together decide whether the string is sent, and they wrap its
 * XML in a category element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    public class LocaleString : AttributedItem, ILocaleString, ISimpleConverter
    {
        /// <summary>
        /// Without an explicit id, the next id comes from IdProvider.GetNextId.
        /// </summary>
        internal LocaleString(Database database, LocaleStringCollection localeStrings)
            : this(database, localeStrings, IdProvider.GetNextId())
        {
        }

        internal LocaleString(Database database, LocaleStringCollection localeStrings, int idnew)
            : base(database, localeStrings)
        {
            if (localeStrings == null)
            {
                throw new ArgumentException("localeStrings must be specified.");
            }

            LocaleStrings = localeStrings;
            Id = idnew;
            State = ItemState.New;
        }

        /// <summary>
        /// The string is loaded from its element with state Undefined. A missing idstring attribute
        /// gives Id 0.
        /// </summary>
        internal LocaleString(Database database, LocaleStringCollection localeStrings, XElement element)
            : base(database, localeStrings)
        {
            if (localeStrings == null)
            {
                throw new ArgumentException("localeStrings must be specified.");
            }
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            LocaleStrings = localeStrings;
            OwnerElement = element;
            Id = element.GetAttributeValueInt("idstring", 0);
            State = ItemState.Undefined;
        }

        public Category Category
        {
            get
            {
                return LocaleStrings.Category;
            }
        }

        public int CategoryId
        {
            get
            {
                return LocaleStrings.Category.Id;
            }
        }

        /// <summary>
        /// The stored attribute is parsed from its text, so text that is not an integer makes
        /// Int32.Parse throw. The value is null when the attribute is unset.
        /// </summary>
        public int? Color
        {
            get
            {
                Object value = GetAttribute("color", null);
                if (value != null)
                {
                    return Int32.Parse(value.ToString());
                }
                return null;
            }
            set
            {
                SetAttribute("color", value);
            }
        }

        /// <summary>
        /// This goes through GetString, so it throws LanguageNotSupportedException when the default
        /// language has no attribute.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return GetString(Database.DefaultLanguage);
            }
        }

        public bool Inactive
        {
            get
            {
                return GetAttribute("inactive", false);
            }
            set
            {
                SetAttribute("inactive", value);
            }
        }

        /// <summary>
        /// True only when every active language's text is null or whitespace, and also when there
        /// are no active languages.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                foreach (Language language in Database.Languages.ActiveLanguages)
                {
                    if (!String.IsNullOrWhiteSpace(GetAttribute(language.Code)))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public string Key
        {
            get
            {
                return GetAttribute("key");
            }
            set
            {
                SetAttribute("key", value);
            }
        }

        public LocaleStringCollection LocaleStrings { get; private set; }

        public override string Owner
        {
            get { return "string"; }
        }

        /// <summary>
        /// A New string in a non-system category is reported as Modified once any table field holds
        /// this string as its defaultvalue. The idcategory attribute holds a Category object, which
        /// FinalizeLoadedAttribute puts there when loading.
        /// </summary>
        public override ItemState State
        {
            get
            {
                ItemState state = base.State;
                if (state == ItemState.New)
                {
                    Category category = GetAttribute("idcategory", null) as Category;
                    if ((category != null) && (!category.IsSystem))
                    {
                        if (Database.Tables.Fields.FirstOrDefault(f => Equals(f.GetAttribute("defaultvalue", null) as LocaleString)) != null)
                        {
                            state = ItemState.Modified;
                        }
                    }
                }
                return state;
            }
            internal set
            {
                base.State = value;
            }
        }

        public int StringOrder
        {
            get
            {
                // An unset order reads as 999.
                return GetAttribute("stringorder", 999);
            }
            set
            {
                SetAttribute("stringorder", value);
            }
        }

        public string Timestamp
        {
            get
            {
                return GetAttribute("timestamp");
            }
        }

        /// <summary>
        /// Adds one attribute for each active language. GetString throws if an active language has
        /// no attribute on this string.
        /// </summary>
        public override XElement Xml
        {
            get
            {
                XElement xml = new XElement("string");
                xml.Add(new XAttribute("idstring", GetAttribute("idstring")));
                xml.Add(new XAttribute("timestamp", GetAttribute("timestamp")));
                xml.Add(new XAttribute("idcategory", Category.Id));
                xml.Add(new XAttribute("stringorder", GetAttribute("stringorder")));
                xml.Add(new XAttribute("color", GetAttribute("color")));
                xml.Add(new XAttribute("inactive", GetAttribute("inactive")));
                xml.Add(new XAttribute("key", GetAttribute("key")));
                foreach (Language language in Database.Languages.ActiveLanguages)
                {
                    xml.Add(new XAttribute(language.Code, GetString(language.Code)));
                }
                return xml;
            }
        }

        /// <summary>
        /// Only a StringTemplate is accepted. A null template and any other template type both
        /// throw.
        /// </summary>
        internal override void ApplyTemplate(Template template)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }
            StringTemplate stringTemplate = template as StringTemplate;
            if (stringTemplate == null)
            {
                throw new InvalidTemplateTypeException(template, typeof(StringTemplate));
            }
            AttachTemplate(stringTemplate);
        }

        /// <summary>
        /// A New string in a system category is skipped when all its active texts are blank, or
        /// when any parent attribute belongs to an item that is no longer New. Undefined strings
        /// are never collected.
        /// </summary>
        public override void CollectBatchItems(Batch batch)
        {
            switch (State)
            {
                case ItemState.Undefined:
                    break;
                default:
                    if ((State == ItemState.New) && Category.IsSystem)
                    {
                        if (IsEmpty)
                        {
                            return;
                        }
                        foreach (Core.Attribute parent in ParentAttributes)
                        {
                            if ((parent.AttributedItem != null)
                                && (parent.AttributedItem.State != ItemState.New))
                            {
                                return;
                            }
                        }
                    }
                    base.CollectBatchItems(batch);
                    break;
            }

        }

        /// <summary>
        /// Compares whole texts ignoring case, not substrings: "Yes" matches a stored "yes" but not
        /// "Yes please". The check covers active languages only.
        /// </summary>
        public bool ContainsString(string value)
        {
            if ((Database.Languages == null) || (Database.Languages.ActiveLanguages == null))
            {
                return false;
            }
            return ContainsString(Database.Languages.ActiveLanguages.Select(l => l.Code).ToArray(), value);
        }

        public bool ContainsString(Language[] languages, string value)
        {
            if (languages == null)
            {
                return false;
            }
            return ContainsString(languages.Select(l => l.Code).ToArray(), value);
        }

        /// <summary>
        /// Returns false for a null or empty language list without looking at value.
        /// </summary>
        public bool ContainsString(string[] languages, string value)
        {
            if ((languages == null) || (languages.Length == 0))
            {
                return false;
            }
            foreach (string language in languages)
            {
                if (String.Compare(value, GetAttribute(language), true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Detaches only a StringTemplate, and only when the category is not shared. If the
        /// category's template lists this string template, the category is detached as well. The
        /// StringTemplate is returned even when nothing was detached, and null is returned when the
        /// template is of another type.
        /// </summary>
        public override Template DetachTemplate()
        {
            StringTemplate template = Template as StringTemplate;
            if ((template != null) && (!Category.IsShared))
            {
                base.DetachTemplate();
                CategoryTemplate categoryTemplate = Category.Template as CategoryTemplate;
                if ((categoryTemplate != null) && categoryTemplate.StringTemplates.Contains(template))
                {
                    Category.DetachTemplate();
                }
            }
            return template;
        }

        /// <summary>
        /// Replaces the loaded idcategory value with the owning Category object, which the State
        /// getter relies on when it reads that attribute.
        /// </summary>
        protected override bool FinalizeLoadedAttribute(Core.Attribute attribute)
        {
            bool result = base.FinalizeLoadedAttribute(attribute);
            if (result)
            {
                if (String.Compare(attribute.Metadata.Name, "idcategory", true) == 0)
                {
                    attribute.SetValue(Category, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns false, so nothing is sent, when a string with Id above 0 has an update element
        /// with no attributes and no children. Otherwise the element is stamped with idstring and
        /// idcategory.
        /// </summary>
        protected override bool FinalizeUpdateXml(XElement element)
        {
            if ((Id > 0) && (element.Attributes().Count() == 0) && (element.Elements().Count() == 0))
            {
                return false;
            }
            element.Add(new XAttribute("idstring", Id));
            element.Add(new XAttribute("idcategory", Category.Id));
            return true;
        }

        /// <summary>
        /// Null and empty texts are dropped, so the array can be shorter than the active language
        /// list and its positions do not map to languages.
        /// </summary>
        public string[] GetActiveStrings(Core.LanguageCollection languages)
        {
            List<string> strings = new List<string>();
            if ((languages != null) && (languages.ActiveLanguages != null))
            {
                foreach (Language language in languages.ActiveLanguages)
                {
                    string value = GetAttribute(language.Code);
                    if (!String.IsNullOrEmpty(value))
                    {
                        strings.Add(value);
                    }
                }
            }
            return strings.ToArray();
        }

        /// <summary>
        /// Wraps the base batch XML in a category element carrying idcategory. The result is null
        /// for Undefined strings or when the base returns null.
        /// </summary>
        protected override XElement GetBatchXml(List<XElement> batch)
        {
            if (State != ItemState.Undefined)
            {
                XElement xml = base.GetBatchXml(batch);
                if (xml != null)
                {
                    return new XElement("category",
                        new XAttribute("idcategory", Category.Id), xml);
                }
            }
            return null;
        }

        public string GetString()
        {
            return GetString(String.Empty);
        }

        /// <summary>
        /// A blank language means the default language. A language with no attribute throws, while
        /// an attribute whose value is null returns null.
        /// </summary>
        public string GetString(string language)
        {
            if (String.IsNullOrWhiteSpace(language))
            {
                language = Database.DefaultLanguage;
            }
            Core.Attribute attribute = Attribute(language);
            if (attribute != null)
            {
                return (string)attribute.Value;
            }
            throw new LanguageNotSupportedException(
                String.Format("The localized string {0} does not support language '{1}'.", 
                    Id, language));
        }

        public string[] GetStrings()
        {
            // Covers every database language, active or not, unlike GetActiveStrings.
            return GetStrings(Database.Languages.ToArray());
        }

        public string[] GetStrings(Language[] languages)
        {
            List<string> strings = new List<string>();
            if (languages != null)
            {
                foreach (Language language in languages)
                {
                    string value = GetAttribute(language.Code);
                    if (!String.IsNullOrEmpty(value))
                    {
                        strings.Add(value);
                    }
                }
            }
            return strings.ToArray();
        }

        /// <summary>
        /// The array must not be null, because, unlike the other overloads, it is enumerated
        /// without a check.
        /// </summary>
        public string[] GetStrings(string[] languages)
        {
            List<string> strings = new List<string>();
            foreach (string language in languages)
            {
                string value = GetAttribute(language);
                if (!String.IsNullOrEmpty(value))
                {
                    strings.Add(value);
                }
            }
            return strings.ToArray();
        }

        /// <summary>
        /// Writes the same value to each active language. Nothing happens when the collection or
        /// its active list is null.
        /// </summary>
        public void SetActiveStrings(Core.LanguageCollection languages, string value)
        {
            if ((languages != null) && (languages.ActiveLanguages != null))
            {
                SetStrings(languages.ActiveLanguages.Select(l => l.Code).ToArray(), value);
            }
        }

        /// <summary>
        /// A blank language code writes to the default language.
        /// </summary>
        public void SetString(string language, string value)
        {
            if (String.IsNullOrWhiteSpace(language))
            {
                language = Database.DefaultLanguage;
            }
            SetAttribute(language, value);
        }

        /// <summary>
        /// Writes the same value to every database language, including inactive ones.
        /// </summary>
        public void SetStrings(string value)
        {
            SetStrings(Database.Languages.ToArray(), value);
        }

        public void SetStrings(Language[] languages, string value)
        {
            if (languages != null)
            {
                foreach (Language language in languages)
                {
                    SetString(language.Code, value);
                }
            }
        }

        public void SetStrings(string[] languages, string value)
        {
            if (languages != null)
            {
                foreach (string language in languages)
                {
                    SetString(language, value);
                }
            }
        }

        public SimpleItem ToSimple()
        {
            return new Administration.Simple.LocaleString(Id, ToSimpleAttributes(), Template);
        }

        /// <summary>
        /// Built from Id and the OwnerElement set by the XML-loading constructor.
        /// </summary>
        internal Core.SystemLocaleString ToSystem()
        {
            return new Core.SystemLocaleString(Id, OwnerElement);
        }
    }
}
