using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Simple
{
	/// <summary>
	/// A simple item whose values are attributes by name (ignoring case). Setting a value marks a
	/// stored item Modified.
	/// </summary>
	[KnownType(typeof(PlainAttribute))]
	[KnownType(typeof(AttributeCategory))]
	[KnownType(typeof(AttributeLocaleString))]
	[KnownType(typeof(AttributeLocaleStringArray))]
	[KnownType(typeof(AttributePolicy))]
	[KnownType(typeof(AttributeQuery))]
	[KnownType(typeof(AttributeUser))]
	[KnownType(typeof(AttributeWithOptions))]
	[DataContract(IsReference = true)]
	public abstract class AttributedItem : SimpleItem
	{
		[DataMember]
		internal Dictionary<string, Core.Attribute> _attributes;

		/// <summary>
		/// A null dictionary gives an item without attributes.
		/// </summary>
		internal AttributedItem(Dictionary<string, Core.Attribute> attributes, Template template)
		{
			_attributes = attributes ?? new Dictionary<string, Core.Attribute>();
			Template = template;
		}

		/// <summary>
		/// True for the items the system owns: ids 1 to 1000, as on the full item.
		/// </summary>
		public bool IsSystem
		{
			get { return Id > 0 && Id <= 1000; }
		}

		/// <summary>
		/// The type name in lower case ("table", "policy"...), unless a subclass says otherwise.
		/// </summary>
		public override string Owner
		{
			get { return GetType().Name.ToLowerInvariant(); }
		}

		[DataMember]
		public Template Template { get; internal set; }

		/// <summary>
		/// The attribute with the given name, or null when the item has none or it is not readable.
		/// </summary>
		public Core.Attribute Attribute(string name)
		{
			if (string.IsNullOrEmpty(name) || !IsAttributeReadable(name))
			{
				return null;
			}

			return FindAttribute(name);
		}

		private Core.Attribute FindAttribute(string name)
		{
			return _attributes
				.Where(a => string.Compare(a.Key, name, true, CultureInfo.InvariantCulture) == 0)
				.Select(a => a.Value)
				.FirstOrDefault();
		}

		/// <summary>
		/// The value as text, or null when there is no such attribute.
		/// </summary>
		public string GetAttribute(string name)
		{
			Core.Attribute attribute = Attribute(name);
			if (attribute == null)
			{
				return null;
			}
			return attribute.Value as string ?? attribute.ToString();
		}

		public int GetAttribute(string name, int defaultValue)
		{
			Core.Attribute attribute = Attribute(name);
			if (attribute == null || attribute.Value == null)
			{
				return defaultValue;
			}
			if (attribute.Value is int)
			{
				return (int)attribute.Value;
			}
			if (attribute.Value is AttributeMetadataOption)
			{
				return (attribute.Value as AttributeMetadataOption).Value;
			}
			int value;
			return int.TryParse(attribute.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public bool GetAttribute(string name, bool defaultValue)
		{
			Core.Attribute attribute = Attribute(name);
			if (attribute == null || attribute.Value == null)
			{
				return defaultValue;
			}
			if (attribute.Value is bool)
			{
				return (bool)attribute.Value;
			}
			string text = attribute.ToString().Trim();
			int number;
			if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				return number != 0;
			}
			bool flag;
			return bool.TryParse(text, out flag) ? flag : defaultValue;
		}

		/// <summary>
		/// The value object (a LocaleString, Policy, option...), or defaultValue when it is null.
		/// </summary>
		public object GetAttribute(string name, object defaultValue)
		{
			Core.Attribute attribute = Attribute(name);
			return attribute == null || attribute.Value == null ? defaultValue : attribute.Value;
		}

		/// <summary>
		/// Sets a value through the attribute's own rules. An attribute the item lacks is added as a
		/// plain value. A real change marks a stored item Modified.
		/// </summary>
		public void SetAttribute(string name, object value)
		{
			if (!IsAttributeWriteable(name))
			{
				throw new AttributeNotWriteableException(name, Owner, Id);
			}

			Core.Attribute attribute = FindAttribute(name);
			if (attribute == null)
			{
				attribute = new PlainAttribute(null, null);
				_attributes.Add(name, attribute);
			}

			// The attribute's setter raises the flag only on a real change.
			bool wasDirty = attribute.IsDirty;
			attribute.IsDirty = false;
			attribute.Value = value;

			if (attribute.IsDirty)
			{
				if (State != ItemState.New)
				{
					State = ItemState.Modified;
				}
			}
			else if (wasDirty)
			{
				attribute.IsDirty = true;
			}
		}

		internal virtual bool IsAttributeReadable(string name)
		{
			return true;
		}

		/// <summary>
		/// Every attribute can be written unless a subclass says otherwise.
		/// </summary>
		internal virtual bool IsAttributeWriteable(string name)
		{
			return true;
		}
	}
}
