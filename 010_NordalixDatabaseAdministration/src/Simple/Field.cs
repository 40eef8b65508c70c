using System.Runtime.Serialization;
using System.Collections.Generic;
using Nordalix.Database.Administration.Core.Meta;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// RelationField is declared so derived fields serialize through the Field contract.
	/// </summary>
	[KnownType(typeof(RelationField))]
	[DataContract(IsReference = true)]
	public class Field : AttributedItem
	{
		/// <summary>
		/// Unlike the other items, this constructor is public. A negative id means New.
		/// </summary>
		public Field(int id, FieldType fieldType, Dictionary<string, Core.Attribute> attributes, Core.Templates.Template template) : base(attributes, template)
		{
			Id = id;
			FieldType = fieldType;
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		/// <summary>
		/// Gets the display name of the field.
		/// </summary>
		public LocaleString DisplayName
		{
			get { return GetAttribute("localname", (object)null) as LocaleString; }
		}

		/// <summary>
		/// Gets or sets the order of the field.
		/// </summary>
		public int FieldOrder
		{
			// When no "fieldorder" attribute exists, 1 is returned.
			get { return GetAttribute("fieldorder", 1); }
			set { SetAttribute("fieldorder", value); }
		}

		/// <summary>
		/// The field type.
		/// </summary>
		[DataMember]
		public FieldType FieldType { get; internal set; }

		/// <summary>
		/// Gets or sets the label of the field.
		/// </summary>
		public AttributeMetadataOption Label
		{
			get { return GetAttribute("label", (object)null) as AttributeMetadataOption; }
			set { SetAttribute("label", value); }
		}

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		public virtual string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}

		/// <summary>
		/// Gets the owner.
		/// </summary>
		public override string Owner
		{
			// Identifies this item kind as "field" to the attribute layer.
			get { return "field"; }
		}

		/// <summary>
		/// Gets or sets connected policy of the field.
		/// </summary>
		public Policy Policy
		{
			get { return GetAttribute("idpolicy", (object)null) as Policy; }
			set { SetAttribute("idpolicy", value); }
		}

		/// <summary>
		/// Gets the Table ID this field belongs to.
		/// </summary>
		public int Table
		{
			// Read-only here; 0 is returned when no "idtable" is stored.
			get { return GetAttribute("idtable", 0); }
		}
	}
}
