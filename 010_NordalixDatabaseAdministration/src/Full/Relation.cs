/*
 * Models a relation as an attributed item whose "idfield1" and "idfield2" attributes hold
 * RelationField objects, not raw ids. New relations take an id and start New. Loading and Refresh
 * both go through LoadFields, which resolves the two stored field ids through the database's
 * tables. Deleting a relation also deletes both fields, and conversion to the simple model carries
 * both fields along.
 */
using System;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Interfaces;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// A pair of relation fields (&lt;relation idrelation idfield1 idfield2&gt;).
    /// </summary>
    public class Relation : AttributedItem, ISimpleConverter
    {
        /// <summary>
        /// Draws the next id from IdProvider.
        /// </summary>
        internal Relation(Database database, RelationCollection relations)
            : this(database, relations, IdProvider.GetNextId())
        {
        }

        internal Relation(Database database, RelationCollection relations, int id)
            : base(database, relations)
        {
            Relations = relations;
            Id = id;
            State = ItemState.New;
        }

        internal Relation(Database database, RelationCollection relations, XElement element)
            : base(database, relations)
        {
            if (element == null)
            {
                throw new ArgumentException("element must be specified.");
            }

            Relations = relations;
            // LoadFields sets the owner element, the id and both field attributes.
            LoadFields(element);
            State = ItemState.Undefined;
        }

        public RelationField Field1
        {
            get { return GetAttribute("idfield1", null) as RelationField; }
            // Field1 and Field2 store the objects themselves, so the getters return them through a
            // cast.
            set { SetAttribute("idfield1", value, false); }
        }

        public RelationField Field2
        {
            get { return GetAttribute("idfield2", null) as RelationField; }
            set { SetAttribute("idfield2", value, false); }
        }

        public RelationCollection Relations { get; private set; }

        /// <summary>
        /// Deleting a relation deletes both its fields.
        /// </summary>
        public override void Delete()
        {
            // Both fields are read before base.Delete, so the fields deleted afterwards are the
            // ones the relation held when Delete was called.
            RelationField field1 = Field1;
            RelationField field2 = Field2;
            base.Delete();
            if (field1 != null)
            {
                field1.Delete();
            }
            if (field2 != null)
            {
                field2.Delete();
            }
        }

        internal override void Refresh(XElement element)
        {
            base.Refresh(element);
            LoadFields(element);
            // After reloading, the relation counts as unchanged again.
            State = ItemState.Undefined;
        }

        public SimpleItem ToSimple()
        {
            return new Simple.Relation(Id, ToSimpleAttributes(),
                Field1.ToSimple() as Simple.RelationField,
                Field2.ToSimple() as Simple.RelationField);
        }

        /// <summary>
        /// The ids of the two fields become the fields themselves.
        /// </summary>
        private void LoadFields(XElement element)
        {
            OwnerElement = element;
            Id = element.GetAttributeValueInt("idrelation", 0);
            // A missing field id looks up 0; whatever LookupField returns then is stored as the
            // field.
            SetAttribute("idfield1", Database.Tables.LookupField(element.GetAttributeValueInt("idfield1", 0)), false);
            SetAttribute("idfield2", Database.Tables.LookupField(element.GetAttributeValueInt("idfield2", 0)), false);
        }
    }
}
