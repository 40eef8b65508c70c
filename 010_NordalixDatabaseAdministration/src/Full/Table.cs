/*
 * Models a table of the database description as an attributed item that owns a FieldCollection. A
 * new table gets an id, New state and a display-name string created in the system category. A
 * loaded table takes its id from idtable and its fields from the element, and starts as Undefined.
 * Template application, batch collection, refresh and validation each handle the table through the
 * base class first and then pass on to the fields.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A table of the database (&lt;table idtable&gt; with its &lt;field&gt; children).
    /// </summary>
    public class Table : AttributedItem, ISimpleConverter
    {
        internal Table(Database database, TableCollection tables)
            : this(database, tables, IdProvider.GetNextId())
        {
        }

        /// <summary>
        /// A new table; its display name is a new string of the system category.
        /// </summary>
        internal Table(Database database, TableCollection tables, int id)
            : base(database, tables)
        {
            // The base constructor has already received the collection by the time this check
            // runs.
            if (tables == null)
            {
                throw new ArgumentException("tables must be specified.");
            }

            Tables = tables;
            Id = id;
            State = ItemState.New;
            Fields = new FieldCollection(database, this);
            // The display name is a new string of the system category, which the Name setter fills
            // while it is still empty.
            SetAttribute("localname", Category.AddSystemString(database), false);
        }

        internal Table(Database database, TableCollection tables, XElement element)
            : base(database, tables)
        {
            if (tables == null)
            {
                throw new ArgumentException("tables must be specified.");
            }
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Tables = tables;
            OwnerElement = element;
            // A missing idtable attribute gives id 0.
            Id = element.GetAttributeValueInt("idtable", 0);
            Fields = new FieldCollection(database, this, element);
            // A loaded table starts as Undefined, while a created one starts as New.
            State = ItemState.Undefined;
        }

        public LocaleString DisplayName
        {
            get { return GetAttribute("localname", null) as LocaleString; }
        }

        public FieldCollection Fields { get; private set; }

        /// <summary>
        /// Setting the name of a table whose display name is still empty gives the display name
        /// the same text in every language.
        /// </summary>
        public string Name
        {
            get { return GetAttribute("name"); }
            set
            {
                SetAttribute("name", value);
                // The display name is filled only while empty. For example, naming a new table
                // "person" sets every language to "person", but renaming it later to "people"
                // leaves the display name as "person".
                if (DisplayName != null && DisplayName.IsEmpty)
                {
                    DisplayName.SetStrings(value);
                }
            }
        }

        public Policy Policy
        {
            get { return GetAttribute("idpolicy", null) as Policy; }
            set { SetAttribute("idpolicy", value); }
        }

        public int TableOrder
        {
            // A table without a tableorder attribute reports 999.
            get { return GetAttribute("tableorder", 999); }
            set { SetAttribute("tableorder", value); }
        }

        public TableCollection Tables { get; private set; }

        /// <summary>
        /// Applies the template's attributes, then its field templates.
        /// </summary>
        internal override void ApplyTemplate(Template template)
        {
            TableTemplate tableTemplate = template as TableTemplate;
            if (tableTemplate == null)
            {
                // Any template other than a TableTemplate throws before the table is changed.
                throw new InvalidTemplateTypeException(template, typeof(TableTemplate));
            }

            base.ApplyTemplate(template);
            foreach (string name in template.AttributeNames)
            {
                // "name" is matched ignoring case, so the template's name goes through the Name
                // setter and can fill the display name. Every other attribute is set directly, and
                // a missing value becomes an empty string.
                if (String.Compare(name, "name", true) == 0)
                {
                    Name = template.GetAttribute(name, String.Empty);
                }
                else
                {
                    SetAttribute(name, template.GetAttribute(name, String.Empty));
                }
            }
            // Field templates are applied only after the table's own attributes, and only when
            // there is at least one.
            if (tableTemplate.FieldTemplates != null && tableTemplate.FieldTemplates.Length > 0)
            {
                Fields.ApplyTemplates(tableTemplate.FieldTemplates, false);
            }
        }

        public override void CollectBatchItems(Batch batch)
        {
            base.CollectBatchItems(batch);
            // For a deleted table only the base contributes to the batch; its fields are not
            // collected.
            if (State != ItemState.Deleted)
            {
                foreach (Field field in Fields.ToArray())
                {
                    field.CollectBatchItems(batch);
                }
            }
        }

        /// <summary>
        /// True when every condition names an attribute whose value it equals (ignoring case).
        /// </summary>
        public bool Matches(AttributeCondition[] conditions)
        {
            // A null or empty array matches every table. A missing attribute or a null value
            // compares as an empty string, so a condition with value "" matches a table that lacks
            // the attribute. For example, a condition name="Person" matches a table named
            // "person".
            return conditions == null
                || conditions.All(c => String.Compare(GetAttribute(c.Name) ?? String.Empty, c.Value ?? String.Empty, true) == 0);
        }

        internal override void Refresh(XElement element)
        {
            base.Refresh(element);
            // The fields refresh from the same element after the table's own attributes.
            Fields.Refresh(element);
        }

        public SimpleItem ToSimple()
        {
            return new Simple.Table(Id, ToSimpleAttributes(), Template);
        }

        public override void Validate()
        {
            base.Validate();
            // Table rules run after the base checks, and then each field validates itself.
            new TableValidation(this).Validate();
            foreach (Field field in Fields.ToArray())
            {
                field.Validate();
            }
        }

        internal override void ValidateAttribute(string name, object value, bool changing)
        {
            base.ValidateAttribute(name, value, changing);
            // Only the name attribute gets the extra TableValidation check here, and a null value
            // is passed on as null.
            if (String.Compare(name, "name", true) == 0)
            {
                new TableValidation(this).ValidateName(value != null ? value.ToString() : null);
            }
        }
    }
}
