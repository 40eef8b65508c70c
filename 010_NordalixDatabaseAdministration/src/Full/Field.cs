/*
 * Models one table field as an attributed item whose attribute metadata is keyed by its field
 * type. New fields take an id, record the field type's id and get a fresh system-category display
 * string; loaded fields read their id and field type from the stored element and start Undefined.
 * The public constructors chain into the protected one, which fixes the owning collection first.
 * Setting the name can fill an empty display name. Template application, validation and conversion
 * to the simple model build on the base item.
 */
using System;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;
using Nordalix.Database.Administration.Full.Meta;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A field of a table (&lt;field idfield fieldtype&gt;); its attribute metadata is that of its
    /// field type.
    /// </summary>
    public class Field : AttributedItem, ISimpleConverter
    {
        /// <summary>
        /// Draws the next id from IdProvider, so each new field gets its own id without the caller
        /// supplying one.
        /// </summary>
        internal Field(Database database, FieldCollection fields, FieldType fieldType)
            : this(database, fields, fieldType, IdProvider.GetNextId())
        {
        }

        /// <summary>
        /// A new field; its display name is a new string of the system category.
        /// </summary>
        internal Field(Database database, FieldCollection fields, FieldType fieldType, int id)
            : this(database, fields)
        {
            // This check runs after the chained protected constructor, so the collection has
            // already been set when a missing field type throws.
            if (fieldType == null)
            {
                throw new ArgumentRequiredException("fieldType");
            }

            FieldType = fieldType;
            Id = id;
            State = ItemState.New;
            // The attribute stores only the type's id, while the FieldType property keeps the
            // object that MetadataKey uses.
            SetAttribute("fieldtype", fieldType.Id, false);
            // The stored display name is a newly added string, which is what DisplayName later
            // reads back as a LocaleString.
            SetAttribute("localname", Category.AddSystemString(database), false);
        }

        internal Field(Database database, FieldCollection fields, XElement element)
            : this(database, fields)
        {
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            OwnerElement = element;
            // A missing idfield gives 0.
            Id = element.GetAttributeValueInt("idfield", 0);
            // A missing fieldtype attribute looks up id 0; whatever Lookup returns then becomes
            // the key for this field's metadata.
            FieldType = database.FieldTypes.Lookup(element.GetAttributeValueInt("fieldtype", 0));
            State = ItemState.Undefined;
        }

        protected Field(Database database, FieldCollection fields)
            : base(database, fields)
        {
            if (fields == null)
            {
                throw new ArgumentException("fields must be specified.");
            }

            // Table is reached only through this collection, so every field must belong to one.
            Fields = fields;
        }

        public LocaleString DisplayName
        {
            get { return GetAttribute("localname", null) as LocaleString; }
        }

        public int FieldOrder
        {
            // An absent fieldorder reads as 1.
            get { return GetAttribute("fieldorder", 1); }
            set { SetAttribute("fieldorder", value); }
        }

        public FieldCollection Fields { get; private set; }

        public FieldType FieldType { get; private set; }

        public override AttributeMetadataKey MetadataKey
        {
            // Pairing "field" with the field type gives fields of different types different
            // attribute metadata.
            get { return new AttributeMetadataKey("field", FieldType); }
        }

        /// <summary>
        /// Setting the name of a field whose display name is still empty gives the display name
        /// the same text in every language.
        /// </summary>
        public string Name
        {
            get { return GetAttribute("name"); }
            set
            {
                SetAttribute("name", value);
                // The null check covers a localname that is absent or not a LocaleString.
                if (DisplayName != null && DisplayName.IsEmpty)
                {
                    DisplayName.SetStrings(value);
                }
            }
        }

        public override string Owner
        {
            get { return "field"; }
        }

        public Policy Policy
        {
            get { return GetAttribute("idpolicy", null) as Policy; }
            set { SetAttribute("idpolicy", value); }
        }

        public Table Table
        {
            get { return Fields.Table; }
        }

        /// <summary>
        /// Applies the template's attributes ("name" through <see cref="Name"/>).
        /// </summary>
        internal override void ApplyTemplate(Template template)
        {
            base.ApplyTemplate(template);
            foreach (string name in template.AttributeNames)
            {
                // The match ignores case, so a template attribute "NAME" also goes through Name
                // and can fill an empty display name.
                if (String.Compare(name, "name", true) == 0)
                {
                    Name = template.GetAttribute(name, String.Empty);
                }
                else
                {
                    // Every other template attribute is copied as is; one with no value is written
                    // as an empty string.
                    SetAttribute(name, template.GetAttribute(name, String.Empty));
                }
            }
        }

        public virtual SimpleItem ToSimple()
        {
            return new Simple.Field(Id, FieldType, ToSimpleAttributes(), Template);
        }

        public override void Validate()
        {
            base.Validate();
            new FieldValidation(this).Validate();
        }

        internal override void ValidateAttribute(string name, object value, bool changing)
        {
            base.ValidateAttribute(name, value, changing);
            if (String.Compare(name, "name", true) == 0)
            {
                // A null value is passed on as null, not as an empty string.
                new FieldValidation(this).ValidateName(value != null ? value.ToString() : null);
            }
        }
    }
}
