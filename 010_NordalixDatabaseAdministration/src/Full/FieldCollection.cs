using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core.Templates;
using Nordalix.Database.Administration.Core.Utils;
using Nordalix.Database.Administration.Full.Meta;
using Nordalix.Database.Administration.Simple;
using SimpleField = Nordalix.Database.Administration.Simple.Field;

namespace Nordalix.Database.Administration.Full
{
    /// <summary>
    /// Collection of attributes.
    /// </summary>
    public class FieldCollection : AttributedItemCollection<Field>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldCollection"/>
        /// to be used in a new <paramref name="table" />.
        /// </summary>
        /// <param name="database">Database.</param>
        /// <param name="table">Table.</param>
        internal FieldCollection(Database database, Table table)
            : base(database)
        {
            if (table == null)
            {
                throw new ArgumentException("table must be specified.");
            }

            this.Table = table;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldCollection"/> class
        /// from an existing XML definition
        /// in the <paramref name="parentElement" />.
        /// </summary>
        /// <param name="database">Database.</param>
        /// <param name="table">Table.</param>
        /// <param name="parentElement">XML element containing the collection's definition.</param>
        internal FieldCollection(Database database, Table table, XElement parentElement)
            : base(database)
        {
            if (table == null)
            {
                throw new ArgumentException("table must be specified.");
            }

            if (parentElement == null)
            {
                throw new ArgumentException("parentElement must be specified.");
            }

            this.Table = table;
            this.ParentElement = parentElement;

            // Loop though all field elements and load them.
            foreach (XElement fieldElement in 
                this.ParentElement.Elements(XName.Get("field")))
            {
                var field = this.LoadField(fieldElement);
                if (field != null)
                {
                    this.Items.Add(field);
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent element containing the collection.
        /// </summary>
        /// <value>
        /// The parent element containing the collection.
        /// </value>
        private XElement ParentElement { get; set; }

        /// <summary>
        /// Gets the table that this field collection is created with.
        /// </summary>
        /// <value>The table that this <see cref="FieldCollection"/>
        /// was created for.</value>
        public Table Table { get; private set; }

        /// <summary>
        /// Adds the specified simple field.
        /// </summary>
        /// <exception cref="ItemAlreadyAddedException">if
        /// field with specified id or name is already included in the collection.</exception>
        /// <exception cref="ItemStateException"><paramref name="simpleField"/> must be new.
        /// </exception>
        /// <exception cref="FieldNameAlreadyExistsException">if
        /// field with specified name already exists in the collection.</exception>
        /// <exception cref="AddFieldException">if any error occur during the add.</exception>
        /// <param name="simpleField">Simple field to add</param>
        /// <returns>A field added from the specified simple field</returns>
        internal Field Add(SimpleField simpleField)
        {
            if (simpleField == null)
            {
                throw new ArgumentRequiredException("simpleField");
            }

            // Only simple fields that have not yet been persisted may be added. Fields already in
            // any other state are rejected before anything is created.
            if (simpleField.State != ItemState.New)
            {
                throw new ItemStateException(
                    "field", simpleField.Id, simpleField.State, ItemState.New);
            }

            // The id check comes before the name check. A simple field that collides on both id
            // and name therefore reports ItemAlreadyAddedException, not
            // FieldNameAlreadyExistsException.
            if (this.Lookup(simpleField.Id) != null)
            {
                throw new ItemAlreadyAddedException("field", simpleField.Id);
            }

            // An empty or whitespace name skips the name check, so several unnamed new fields may
            // be added. Names are compared case-insensitively by Lookup(string).
            if (!string.IsNullOrWhiteSpace(simpleField.Name)
                && this.Lookup(simpleField.Name) != null)
            {
                throw new FieldNameAlreadyExistsException(simpleField.Name);
            }

            Field field = null;
            try
            {
                // Passing the simple field's id makes the new field keep the identity the caller
                // already assigned, instead of taking a fresh one from the id provider.
                field = CreateField(simpleField.FieldType, simpleField.Id);
                // Merge runs after CreateField has already put the field into Items. If it throws,
                // the field stays in the collection, marked deleted by the catch below, and the
                // caller receives AddFieldException with the cause inside.
                field.Merge(simpleField);
                // The merge sets the name directly; as the Name setter does, it fills an empty
                // display name, which would otherwise not be sent.
                if (field.DisplayName != null && field.DisplayName.IsEmpty)
                {
                    field.DisplayName.SetStrings(field.Name);
                }
                _log.InfoFormat("Added field. [name={0}]", field.Name);
            }
            catch (Exception ex)
            {
                // try to get rid of the orphan field
                if (field != null)
                {
                    field.Delete();
                }

                throw new AddFieldException(ex);
            }

            return field;
        }

        /// <summary>
        /// Creates an unnamed field of the given type. The new field is added to Items before this
        /// returns, so a failure after creation would leave an orphan. The catch deletes it in that
        /// case.
        /// </summary>
        internal Field Add(FieldType fieldType)
        {
            Field field = null;
            try
            {
                field = this.CreateField(fieldType, null);
            }
            catch (Exception ex)
            {
                // try to get rid of the orphan field
                if (field != null)
                {
                    field.Delete();
                }
                throw new AddFieldException(ex);
            }

            return field;
        }

        /// <summary>
        /// Adds a field with the specified definition.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The class or datatype.</param>
        /// <exception cref="FieldNameAlreadyExistsException">if the new field name already exists in the collection.</exception>
        /// <exception cref="AddFieldException">if any error occur during the add.</exception>
        /// <returns>The field that was added to the collection.</returns>
        public Field Add(string name, object type)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentRequiredException("name");
            }

            // The duplicate-name check runs before creation, so a name clash never leaves a
            // half-built field behind.
            if (this.Lookup(name) != null)
            {
                throw new FieldNameAlreadyExistsException(name);
            }

            Field field = null;
            try
            {
                field = this.CreateField(type, null);
                // The name is set after the field is already in Items. If assigning it throws, the
                // catch deletes the field and wraps the error with the requested name for context.
                field.Name = name;
                _log.InfoFormat("Added field. [table={0}, name={1}, type={2}]", this.Table.Name, name, field.FieldType.Name);
            }
            catch (Exception ex)
            {
                // try to get rid of the orphan field
                if (field != null)
                {
                    field.Delete();
                }

                throw new AddFieldException(name, ex);
            }

            return field;
        }

        /// <summary>
        /// Adds a new field with the specified template.
        /// </summary>
        /// <param name="template">The template.</param>
        /// <returns>The field that was added to the collection.</returns>
        /// <exception cref="TemplateDoesNotApplyToTableException">
        /// if the template does not apply to the field's collection
        /// </exception>
        /// <exception cref="FieldNameAlreadyExistsException">
        /// if the new field name already exists in the collection.
        /// </exception>
        /// <exception cref="AddFieldException">if any error occur during the add.</exception>
        public Field Add(FieldTemplate template)
        {
            return this.Add(template, true);
        }

        /// <summary>
        /// Adds a new field with the template.
        /// </summary>
        /// <param name="template">Template.</param>
        /// <param name="validateTable">if set to <c>true</c>, the template is validated against the table.</param>
        /// <returns>The field that was added to the collection.</returns>
        /// <exception cref="ArgumentRequiredException">if <paramref name="template"/> is not specified.</exception>
        /// <exception cref="FieldNameAlreadyExistsException">if the new field name already exists in the collection.</exception>
        /// <exception cref="TemplateDoesNotApplyToTableException">if the template does not apply to the field's collection</exception>
        /// <exception cref="AddFieldException">if any error occur during the add.</exception>
        internal Field Add(FieldTemplate template, bool validateTable)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            // Package application passes false here because the package as a whole has already
            // been checked against the table.
            if (validateTable && !template.AppliesToTable(this.Table))
            {
                throw new TemplateDoesNotApplyToTableException(template.Name, this.Table.Name);
            }

            // check that the name is not already in use
            var newName = template.GetAttribute("name", string.Empty);
            if (!string.IsNullOrWhiteSpace(newName) && 
                this.Lookup(newName) != null)
            {
                throw new FieldNameAlreadyExistsException(newName);
            }

            Field field = null;
            try
            {
                field = this.CreateField(template.FieldType, null);
                // ApplyTemplate runs on a field that is already in Items. Any failure marks it
                // deleted and surfaces as AddFieldException, whatever the original exception type
                // was.
                field.ApplyTemplate(template);
                _log.InfoFormat(
                    "Added templated field. [table={0}, template={1}, type={2}]", 
                    this.Table.Name, 
                    template.Name, 
                    field.FieldType.Name);
            }
            catch (Exception ex)
            {
                // try to get rid of the orphan field
                if (field != null)
                {
                    field.Delete();
                }

                throw new AddFieldException(ex);
            }

            return field;
        }

        /// <summary>
        /// Applies a field template to this field collection.
        /// If the field to be handled by the template already exists with
        /// the right field type, the template is applied to the field.
        /// If no such field exists, a new field is instead created.
        /// </summary>
        /// <remarks>
        /// If an exception occurs and we "own" the field,
        /// it is deleted (ie. it changes state to <see cref="ItemState.Deleted"/>).
        /// </remarks>
        /// <param name="template">The template to apply to the field's 
        /// collection.</param>
        /// <returns>The field for the template. Either the field was added to the
        /// collection or the template was applied to an existing field</returns>
        /// <exception cref="ArgumentRequiredException">if <paramref name="template"/> is
        /// not specified.</exception>
        /// <exception cref="AddFieldException">in case of any errors occurred during apply
        /// the template to the field or add a new one.</exception>
        /// <exception cref="TemplateDoesNotApplyToTableException">if the template does not
        /// apply to the field's collection</exception>
        /// <exception cref="ApplyTemplateFieldTypeException">if the field type in the template is different
        /// than the one already in the existing field.</exception>
        /// <exception cref="FieldNameAlreadyExistsException">if the name is already in use by an existing field.</exception>
        public Field ApplyTemplate(FieldTemplate template)
        {
            bool fieldCreated;
            return this.ApplyTemplate(template, true, out fieldCreated);
        }

        /// <summary>
        /// Applies a field template to this field collection.
        /// If the field to be handled by the template already exists with
        /// the right field type, the template is applied to the field.
        /// If no such field exists, a new field is instead created.
        /// </summary>
        /// <remarks>
        /// Should not be available to end user since being able 
        /// to validate the fieldtemplate should only be used 
        /// when this method is called from a fieldpackagetemplate.
        /// </remarks>
        /// <param name="template">Template.</param>
        /// <param name="validateTable">if set to <c>true</c>, the template is validated against the table.</param>
        /// <param name="fieldCreated">if set to <c>true</c>, the field was created from the template.</param>
        /// <returns>The field for the template. Either the field was added to the collection or the template was applied to an existing field.
        /// </returns>
        /// <exception cref="ArgumentRequiredException">if <paramref name="template"/> is not specified.</exception>
        /// <exception cref="AddFieldException">in case of any errors occurred during apply the template to the field or add a new one.</exception>
        /// <exception cref="TemplateDoesNotApplyToTableException">if the template does not apply to the field's collection</exception>
        /// <exception cref="ApplyTemplateFieldTypeException">if the field type in the template is different than the one already in the existing field.</exception>
        /// <exception cref="FieldNameAlreadyExistsException">if the name is already in use by an existing field.</exception>
        internal Field ApplyTemplate(FieldTemplate template, bool validateTable, out bool fieldCreated)
        {
            if (template == null)
            {
                throw new ArgumentRequiredException("template");
            }

            if (validateTable && !template.AppliesToTable(this.Table))
            {
                throw new TemplateDoesNotApplyToTableException(template.Name, this.Table.Name);
            }

            fieldCreated = false;
            // The field type is resolved from the template's "fieldtype" property and is used only
            // to compare against an existing field of the same name. A missing property is looked
            // up as 0.
            FieldType fieldType = this.Database.FieldTypes.Lookup(template.GetProperty("fieldtype", 0));

            // first, check whether the template is already applied
            Field field = null;
            // A field already linked to this template is returned unchanged. Applying the same
            // template twice is therefore a no-op and reports fieldCreated as false.
            field = this.Lookup(template);
            if (field != null)
            {
                return field;
            }

            // check whether the field already exists
            if (!string.IsNullOrWhiteSpace(template.GetAttribute("name", string.Empty)))
            {
                // An existing field with the template's name is reused only if its type equals the
                // template's type. Otherwise the call fails rather than replacing the field.
                field = this.Lookup(
                    template.GetAttribute("name", string.Empty));
                if (field != null)
                {
                    // we found an existing field, so check wheter it is the same type as the template wants
                    if (!field.FieldType.Equals(fieldType))
                    {
                        // different field types between template and existing field
                        throw new ApplyTemplateFieldTypeException(
                            template.Name, field.Name, fieldType, field.FieldType);
                    }

                    // then try to apply the template to the field
                    field.ApplyTemplate(template);
                    _log.InfoFormat(
                        "Applied template on existing field. [table={0}, field={1}, template={2}]", 
                        this.Table.Name, field.Name, template.Name);
                    return field;
                }
            }
            
            // no existing field found: create a new one
            fieldCreated = true;
            // Add repeats the table and name checks. The name lookup cannot hit here, since the
            // lookup above already returned null for that name.
            field = this.Add(template, validateTable);

            return field;
        }

        /// <summary>
        /// Applies all specified field templates.
        /// </summary>
        /// <remarks>
        /// <para>
        /// See <see cref="ApplyTemplate(FieldTemplate)"/> for more details.
        /// Should not be available to end user since being able
        /// to validate the fieldtemplate should only be used when this method is called from a fieldpackagetemplate.
        /// </para>
        /// <para>
        /// If a field template fails to apply (for whatever reason), the
        /// operation is halted and the exception is rethrown.
        /// This also goes for multiple templates.
        /// This means that there is no way of knowing which
        /// templates where successfully applied.
        /// </para>
        /// </remarks>
        /// <param name="templates">Tempaltes to apply.</param>
        /// <param name="validateTable">if set to <c>true</c>, the template is validated against the table.</param>
        /// <returns>Fields for the templates. Either added to the collection or the templates were applied to existing fields.</returns>
        /// <exception cref="ArgumentRequiredException">if <paramref name="templates"/> is not specified.</exception>
        /// <exception cref="AddFieldException">in case of any errors occurred during apply the template to the field or add a new one.</exception>
        /// <exception cref="TemplateDoesNotApplyToTableException">if the template does not apply to the field's collection</exception>
        /// <exception cref="ApplyTemplateFieldTypeException">if the field type in the template is different than the one already in the existing field.</exception>
        /// <exception cref="FieldNameAlreadyExistsException">if the name is already in use by an existing field.</exception>
        internal Field[] ApplyTemplates(FieldTemplate[] templates, bool validateTable)
        {
            if (templates == null)
            {
                throw new ArgumentRequiredException("templates");
            }

            // fields keeps every result in template order, while createdFields tracks only new
            // fields. Only the new ones are undone on failure.
            List<Field> fields = new List<Field>();
            List<Field> createdFields = new List<Field>();
            try
            {
                // Loop and add each field template
                foreach (var template in templates)
                {
                    bool f;
                    Field field = this.ApplyTemplate(template, validateTable, out f);
                    fields.Add(field);
                    if (f)
                    {
                        createdFields.Add(field);
                    }                    
                }
            }
            catch (Exception)
            {
                // delete all fields that where created from the templates
                foreach (var field in createdFields)
                {
                    field.Delete();
                }

                // A bare rethrow keeps the original exception type and stack trace, so callers see
                // the specific template failure.
                throw;
            }           

            // An empty template array returns an empty array without touching the collection.
            return fields.ToArray();
        }

        /// <summary>
        /// Applies all templates in a specified field package.
        /// </summary>
        /// <remarks>
        /// See <see cref="ApplyTemplates(FieldTemplate[], bool)"/> for more details.
        /// </remarks>
        /// <param name="packageTemplate">Package template to apply.</param>
        /// <returns>Fields for the templates. Either added to the collection or the templates were applied to existing fields.</returns>
        /// <exception cref="ArgumentRequiredException">if <paramref name="packageTemplate"/> is not specified.</exception>
        /// <exception cref="AddFieldException">in case of any errors occurred during apply the templates to the fields or add a new one.</exception>
        /// <exception cref="TemplateDoesNotApplyToTableException">if one of the templates contained in the package does not apply to the field's collection.</exception>
        /// <exception cref="ApplyTemplateFieldTypeException">if the field type is different than the one already in the existing field.</exception>
        /// <exception cref="FieldNameAlreadyExistsException">if the name is already in use by an existing field.</exception>
        public Field[] ApplyTemplates(FieldPackageTemplate packageTemplate)
        {
            if (packageTemplate == null)
            {
                throw new ArgumentRequiredException("packageTemplate");
            }

            // The package is validated once as a whole. Each contained template is then applied
            // with table validation switched off.
            if (!packageTemplate.AppliesToTable(this.Table))
            {
                throw new TemplateDoesNotApplyToTableException(packageTemplate.Name, this.Table.Name);
            }

            return this.ApplyTemplates(packageTemplate.FieldTemplates, false);
        }

        /// <summary>
        /// Creates a new definition for a field with the specified type.
        /// </summary>
        /// <param name="fieldType">The field type key.</param>
        /// <param name="newid">New id to use.</param>
        /// <exception cref="ArgumentRequiredException">if fieldType is not specified</exception>
        /// <exception cref="InvalidFieldTypeException">if the field type is invalid or not creatable</exception>
        private Field CreateField(object fieldType, int? newid)
        {
            // Both null and a key whose text is empty or whitespace count as "not specified". Any
            // other object is passed on to the field-type lookup.
            if (fieldType == null || String.IsNullOrWhiteSpace(fieldType.ToString()))
            {
                throw new ArgumentRequiredException("fieldType");
            }

            var type = this.Database.FieldTypes.Lookup(fieldType);

            // Make sure the found type exists and can be created
            if (
                type == null || 
                !type.IsCreatable)
            {
                throw new InvalidFieldTypeException(fieldType.ToString());
            }

            // If user field, make sure there is none already
            if (type.Id == 17 &&
                this.ToArray().Any(f => f.FieldType.Id == 17))
            {
                throw new TableAlreadyHasUserFieldException(Table.Name);
            }

            Field field = null;
            try
            {
                // Relation fields cannot be created through this collection. The exception is
                // thrown inside the try, so it reaches the caller wrapped in AddFieldException.
                if (type.Name.ToLower() == "relation")
                {
                    throw new AddRelationFieldOnFieldsException();
                }
                else
                {
                    if (newid != null)
                        field = new Field(this.Database, this, type, (int)newid);
                    else
                        field = new Field(this.Database, this, type);
                }
            }
            catch (Exception ex)
            {
                // try to get rid of the orphan field
                if (field != null)
                {
                    field.Delete();
                }
                throw new AddFieldException(ex);
            }

            // Both attributes are set without the second argument's flag. fieldorder is one past
            // the current item count, so on a table with 3 fields the new field gets 4. Deleted
            // items that are still in Items also count.
            field.SetAttribute("idtable", this.Table.Id, false);
            field.SetAttribute("fieldorder", Items.Count + 1, false);

            // when a new field has been created, add it to the internal list.
            this.Items.Add(field);
            return field;
        }

        /// <summary>
        /// Loads a field from the specified XML element.
        /// </summary>
        /// <param name="element">XML element to load field from.</param>
        /// <returns>The field that was loaded from the specified element.</returns>
        protected Field LoadField(XElement element)
        {
            // Elements whose idfield is 1000 or less, or missing (read as 0), are skipped, and
            // null is returned. Callers must handle null.
            if (element.GetAttributeValueInt("idfield", 0) > 1000)
            {
                // Depending on the field type,
                // return the specific field instance.
                var type = this.Database.FieldTypes.Lookup(element.GetAttributeValueInt("fieldtype", 0));
                if (type == null)
                {
                    throw new InvalidFieldTypeException(element.GetAttributeValueString("fieldtype"));
                }
                // A field whose type is named "relation" (compared case-insensitively) loads as
                // RelationField. All other types load as the plain Field.
                if (type.Name.ToLower() == "relation")
                {
                    return new RelationField(this.Database, this, element);
                }
                else
                {
                    return new Field(this.Database, this, element);
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up a field based on its name.
        /// </summary>
        /// <param name="key">The name of the field.</param>
        /// <returns>The field that matches the key or null if no match was found.</returns>
        public override Field Lookup(string key)
        {
            // Matching is case-insensitive. SingleOrDefault throws if two items share a name, so
            // the collection depends on names staying unique. Unnamed fields have a null name and
            // never match a non-null key.
            return this.Items.SingleOrDefault(f => string.Compare(f.Name, key, true) == 0);
        }

        /// <summary>
        /// Provides the item from the specified XML element.
        /// </summary>
        /// <param name="element">XML element to provide item from.</param>
        /// <returns>The item that was provided from the specified element.</returns>
        protected override Field ProvideItemFromElement(XElement element)
        {
            // Try to find among existing fields.
            if (element.GetAttributeValueInt("idfield", 0) > 1000)
            {
                var field = this.Lookup(element.GetAttributeValueInt("idfield", 0));
                if (field != null)
                {
                    var type = this.Database.FieldTypes.Lookup(element.GetAttributeValueInt("fieldtype", 0));

                    // The field type must match, otherwise the field element is not about the same field!
                    if (field.MetadataKey.Equals(new AttributeMetadataKey("field", type)))
                    {
                        field.Refresh(element);
                    }
                    else
                    {
                        field = null;
                    }
                }

                // Existing field not found - try to load a new field from the element.
                if (field == null)
                {
                    field = this.LoadField(element);
                }

                return field;
            }

            return null;
        }

        public override void Refresh()
        {
            // Only refresh may occur when we have a parent element to load from.
            if (this.ParentElement != null)
            {
                // The base refresh rebuilds the items from the current field elements. Without a
                // parent element there is nothing to load from, so the collection is emptied.
                base.Refresh(this.ParentElement.Elements(XName.Get("field")));
            }
            else
            {
                this.Items.Clear();
            }
        }

        /// <summary>
        /// Refreshes the collection from the XML definition
        /// in the specified parent element.
        /// </summary>
        /// <param name="parentElement">XML element containing the collection's definition.</param>
        internal void Refresh(XElement parentElement)
        {
            if (parentElement == null)
            {
                throw new ArgumentException("parentElement must be specified.");
            }

            // The new parent element replaces the old one before refreshing, so later
            // parameterless Refresh calls also read from it.
            this.ParentElement = parentElement;
            this.Refresh();
        }

        /// <summary>
        /// Converts to a <see cref="SimpleItemCollection{T}"/> of simple fields.
        /// </summary>
        /// <returns>A collection of simple fields.</returns>
        internal SimpleItemCollection<SimpleField> ToSimple()
        {
            var collection = new SimpleItemCollection<SimpleField>();

            // ToArray is used rather than Items, presumably to work on a snapshot. Each field's
            // simple form is cast with "as", so a non-SimpleField result is added as null.
            foreach (var field in this.ToArray())
            {
                collection.Add(field.ToSimple() as SimpleField);
            }

            return collection;
        }
    }
}
