using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Simple;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
	/// <summary>
	/// Represents a collection of relations.
	/// </summary>
	public class RelationCollection : AttributedItemCollection<Relation>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RelationCollection"/> class from the relations in the database structure.
		/// </summary>
		internal RelationCollection(Database database) : base(database)
		{
			this.Items.AddRange(database.DatabaseStructure.Elements("relation").Select(i => new Relation(database, this, i)));
		}

		#region Methods
		/// <summary>
		/// Adds a new one-to-many relation based on a simple relation model. 
		/// </summary>
		internal Relation Add(Nordalix.Database.Administration.Simple.Relation simpleRelation)
		{
			// Every check runs before anything is created, so an invalid model leaves the database
			// unchanged.
			if (simpleRelation == null)
			{
				throw new ArgumentRequiredException("simpleRelation");
			}

			if (simpleRelation.State != ItemState.New)
			{
				throw new ItemStateException("relation", simpleRelation.Id, simpleRelation.State, ItemState.New);
			}

			Table field1Table = this.Database.Tables.Lookup(simpleRelation.Field1.Table);
			if (field1Table == null)
			{
				throw new TableDoesNotExistException(simpleRelation.Field1.Table.ToString());
			}

			Table field2Table = this.Database.Tables.Lookup(simpleRelation.Field2.Table);
			if (field2Table == null)
			{
				throw new RelatedTableDoesNotExistException(simpleRelation.Field2.Table.ToString());
			}

			if (this.Lookup(simpleRelation.Id) != null)
			{
				throw new ItemAlreadyAddedException("relation", simpleRelation.Id);
			}

			// A blank name skips the clash check; only a named field must be new to its table.
			if (!String.IsNullOrWhiteSpace(simpleRelation.Field1.Name) &&
				field1Table.Fields.Lookup(simpleRelation.Field1.Name) != null)
			{
				throw new FieldNameAlreadyExistsException(simpleRelation.Field1.Name);
			}

			if (!String.IsNullOrWhiteSpace(simpleRelation.Field2.Name) &&
				field2Table.Fields.Lookup(simpleRelation.Field2.Name) != null)
			{
				throw new FieldNameAlreadyExistsException(simpleRelation.Field2.Name);
			}

			Relation relation = null;
			RelationField relationField1 = null;
			RelationField relationField2 = null;
			try
			{
				relationField1 = new RelationField(Database, field1Table.Fields, simpleRelation.Field1.Id);
				relationField1.Fields.Insert(relationField1);
				// idtable is set before Merge so the field is already bound to its table when the
				// simple model's properties are copied onto it.
				relationField1.SetAttribute("idtable", field1Table.Id, false);
				// The field is inserted before its order is read, so the new field takes the last
				// position, e.g. a table with 4 fields gives the new one order 5.
				relationField1.FieldOrder = relationField1.Fields.Count;
				relationField1.Merge(simpleRelation.Field1);

				relationField2 = new RelationField(Database, field2Table.Fields, simpleRelation.Field2.Id);
				relationField2.Fields.Insert(relationField2);
				relationField2.SetAttribute("idtable", field2Table.Id, false);
				relationField2.FieldOrder = relationField2.Fields.Count;
				relationField2.Merge(simpleRelation.Field2);

				// The relation uses the model's own id here, which is why
				// Lookup(simpleRelation.Id) is checked for duplicates before anything is created.
				relation = new Relation(Database, this, simpleRelation.Id);
				this.Items.Add(relation);
				relation.Field1 = relationField1;
				relation.Field2 = relationField2;
			}
			catch (Exception e)
			{
				// Once the relation exists, deleting it is left to remove both fields too;
				// otherwise each field created so far is deleted on its own so a failed add leaves
				// no orphan field in either table.
				if (relation != null)
				{
					relation.Delete();
				}
				else
				{
					if (relationField1 != null)
					{
						relationField1.Delete();
					}
					if (relationField2 != null)
					{
						relationField2.Delete();
					}
				}

				// Every failure, including one raised by the rollback itself, surfaces as
				// AddRelationException with the original error inside.
				throw new AddRelationException(e);
			}

			return relation;
		}

		/// <summary>
		/// Adds a new relation to the collection.
		/// (Used by the Full database api creation routines.)
		/// </summary>
		/// <param name="table"><see cref="Table"/> where one of the new relation's fields are added</param>
		/// <param name="fieldAsField">Marks what is the relation type on the <see cref="Table"/>'s side, true => one-to-many, false => many-to-many</param>
		/// <param name="relatedTable"><see cref="Table"/> where the other of the new relation's fields are added</param>
		/// <param name="relatedFieldAsField">Marks what is the relation type on the the related <see cref="Table"/>'s side</param>
		/// <returns>New <see cref="Relation"/>.</returns>
		internal Relation Add(object table, bool fieldAsField, object relatedTable, bool relatedFieldAsField)
		{
			#region Parameter control
			if (table == null)
			{
				throw new ArgumentRequiredException("table");
			}

			if (relatedTable == null)
			{
				throw new ArgumentRequiredException("relatedTable");
			}
			#endregion Parameter control
			Table tableInstance = Database.Tables.Lookup(table);
			if (tableInstance == null)
			{
				throw new TableDoesNotExistException(table.ToString());
			}
			Table relatedTableInstance = Database.Tables.Lookup(relatedTable);
			if (relatedTableInstance == null)
			{
				throw new TableDoesNotExistException(relatedTable.ToString());
			}

			Relation relation = null;
			RelationField relationField1 = null;
			RelationField relationField2 = null;
			try
			{
				relationField1 = CreateRelationField(1, tableInstance, fieldAsField, relatedTableInstance, relatedFieldAsField);
				// Side 2 swaps the arguments, so each field records the other table as its related
				// table and the other side's type as its max count.
				relationField2 = CreateRelationField(2, relatedTableInstance, relatedFieldAsField, tableInstance, fieldAsField);
				relation = new Relation(this.Database, this);
				this.Items.Add(relation);
				relation.Field1 = relationField1;
				relation.Field2 = relationField2;
			}
			catch (Exception exception)
			{
				if (relation != null)
				{
					relation.Delete();
				}
				else
				{
					if (relationField1 != null)
					{
						relationField1.Delete();
					}
					if (relationField2 != null)
					{
						relationField2.Delete();
					}
				}

				throw new AddRelationException(exception);
			}

			return relation;
		}
		public Relation Add(object table, string field, bool fieldAsField, object relatedTable, string relatedField, bool relatedFieldAsField)
		{
			if (table == null)
				throw new ArgumentRequiredException("table");

			if (relatedTable == null)
				throw new ArgumentRequiredException("relatedTable");

			if (String.IsNullOrWhiteSpace(field))
				throw new ArgumentRequiredException("field");

			if (String.IsNullOrWhiteSpace(relatedField))
				throw new ArgumentRequiredException("relatedField");

			Table tableInstance = Database.Tables.Lookup(table);
			if (tableInstance == null)
				throw new TableDoesNotExistException(table.ToString());

			Table relatedTableInstance = Database.Tables.Lookup(relatedTable);
			if (relatedTableInstance == null)
				throw new TableDoesNotExistException(relatedTable.ToString());

			// Assure that it is not trying to create a recursive relation with the same field names.
			if ((tableInstance.Id == relatedTableInstance.Id) && 
			    String.Compare(field, relatedField, true) == 0)
				throw new ArgumentException("field and relatedField can not have the same value for a recursive relation.");

			Relation relation = null;
			RelationField relationField1 = null;
			RelationField relationField2 = null;
			try
			{
				relationField1 = CreateRelationField(1, tableInstance, fieldAsField, relatedTableInstance, relatedFieldAsField);
				// The name is set right after creation, so a failing rename is rolled back along
				// with the field.
				relationField1.Name = field;
				relationField2 = CreateRelationField(2, relatedTableInstance, relatedFieldAsField, tableInstance, fieldAsField);
				relationField2.Name = relatedField;
				relation = new Relation(this.Database, this);
				this.Items.Add(relation);
				relation.Field1 = relationField1;
				relation.Field2 = relationField2;
			}
			catch (Exception exception)
			{
				if (relation != null)
				{
					relation.Delete();
				}
				else
				{
					if (relationField1 != null)
					{
						relationField1.Delete();
					}
					if (relationField2 != null)
					{
						relationField2.Delete();
					}
				}

				throw new AddRelationException(exception);
			}

			return relation;
		}

		/// <summary>
		/// Adds a new relation using the specified template. 
		/// </summary>
		/// <param name="template">Template used to apply relation properties.</param>
		/// <returns>New <see cref="Relation"/> reflecting the applied template properties.</returns>
		public Relation Add(RelationTemplate template)
		{
			if (template == null)
			{
				throw new ArgumentRequiredException("template");
			}

			// The first table whose conditions match is used; when several tables match, which one
			// is chosen follows the collection's order.
			Table field1Table = this.Database.Tables.ToArray().FirstOrDefault(t => t.Matches(template.Field1Template.TableConditions));
			if (field1Table == null)
			{
				throw new TableDoesNotExistException();
			}
			Table field2Table = this.Database.Tables.ToArray().FirstOrDefault(t => t.Matches(template.Field2Template.TableConditions));
			if (field2Table == null)
			{
				throw new RelatedTableDoesNotExistException();
			}

			Relation relation = null;
			RelationField relationField1 = null;
			RelationField relationField2 = null;
			try
			{
				// The sides cross over: field 1 is single when the template for field 2 allows at
				// most one, and the reverse. A missing attribute reads as 0, which gives
				// many-to-many.
				bool field1AsField = (template.Field2Template.GetAttribute("relationmaxcount", 0) == 1);
				bool field2AsField = (template.Field1Template.GetAttribute("relationmaxcount", 0) == 1);

				relationField1 = CreateRelationField(1, field1Table, field1AsField, field2Table, field2AsField);
				relationField1.ApplyTemplate(template.Field1Template);
				relationField2 = CreateRelationField(2, field2Table, field2AsField, field1Table, field1AsField);
				relationField2.ApplyTemplate(template.Field2Template);

				relation = new Relation(this.Database, this);
				this.Items.Add(relation);
				relation.Field1 = relationField1;
				relation.Field2 = relationField2;
			}
			catch (Exception exception)
			{
				if (relation != null)
				{
					relation.Delete();
				}
				else
				{
					if (relationField1 != null)
					{
						relationField1.Delete();
					}
					if (relationField2 != null)
					{
						relationField2.Delete();
					}
				}

				throw new AddRelationException(exception);
			}

			return relation;
		}

		/// <summary>
		/// Creates a new <see cref="RelationField"/> instance with the specified properties set.
		/// </summary>
		/// <param name="side">Specifies what <see cref="RelationField"/> is represented (1 or 2).</param>
		/// <param name="table">Table containing the relation field.</param>
		/// <param name="fieldAsField">Marks what is the relation type (single or multiple) on the <see cref="Table"/>'s side.</param>
		/// <param name="relatedTable">The related table.
		/// The table that will be referenced from the relation field.</param>
		/// <param name="relatedFieldAsField">The field as field.</param>
		/// <returns>New relation field instance.</returns>
		private RelationField CreateRelationField(int side, Table table, bool fieldAsField, Table relatedTable, bool relatedFieldAsField)
		{
			// Any failure after the field is inserted deletes it again, so the table never keeps a
			// half-set relation field.
			RelationField relationField = null;
			try
			{
				relationField = new RelationField(Database, table.Fields);
				// Insert comes before FieldOrder so that Count already includes this field.
				relationField.Fields.Insert(relationField);
				relationField.FieldOrder = relationField.Fields.Count;
				relationField.SetAttribute("idtable", table.Id, false);
				relationField.SetAttribute("relationside", side, false);
				// An empty string rather than "0" marks the "many" side; "1" marks the single
				// side.
				relationField.SetAttribute("relationmaxcount", relatedFieldAsField ? "1" : String.Empty, false);
				relationField.SetAttribute("relationsingle", fieldAsField, false);
				relationField.SetAttribute("relatedtable", relatedTable.Name, false);
			}
			catch (Exception exception)
			{
				if (relationField != null)
				{
					relationField.Delete();
				}

				throw new AddFieldException(exception);
			}

			return relationField;
		}

		/// <summary>
		/// Ensures that the specified element is instantiated into a <see cref="ItemBase"/>.
		/// </summary>
		/// <param name="element">The element to check and implement.</param>
		/// <returns>Instance of <see cref="ItemBase"/> based on the specified element.</returns>
		protected override Relation ProvideItemFromElement(XElement element)
		{
			// An element whose id matches an existing relation refreshes that relation in place,
			// so references held elsewhere stay valid. A missing id reads as 0.
			Relation item = Lookup(element.GetAttributeValueInt("idrelation", 0));
			if (item != null)
			{
				item.Refresh(element);
			}
			else
			{
				item = new Relation(Database, this, element);
			}

			return item;
		}

		/// <summary>
		/// Refreshes the current instance of <see cref="Relation"/> in <see cref="RelationCollection"/>.
		/// </summary>
		public override void Refresh()
		{
			// Re-reads only the relation elements of the current database structure.
			Refresh(this.Database.DatabaseStructure.Elements("relation"));
		}
		#endregion Methods
	}
}
