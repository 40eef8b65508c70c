/*
 * Presents a list of LocalizedObject items to a property grid as if each item were a property of
 * one object. EditableCollection implements ICustomTypeDescriptor, and GetProperties builds one
 * EditableCollectionItemDescriptor per item, named by its index. The grid then asks each
 * descriptor for the item's value, display name and description. Every other descriptor request is
 * answered from the default TypeDescriptor data for the collection itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using WeltaNex.Utils;
using Nordalix.Translation;

namespace WeltaNex.EditableControls
{
	internal class EditableCollection : CollectionBase, ICustomTypeDescriptor
	{
		public LocalizedObject this[int nIndex]
		{
			get
			{
				return (LocalizedObject)List[nIndex];
			}
		}

		public void Add(LocalizedObject pItem)
		{
			// The is-test is also false for null, so this refuses both null and items that lack
			// IEditableCollectionItem. The descriptors later depend on the cast to that interface
			// succeeding.
			if (!(pItem is IEditableCollectionItem))
			{
				throw new AddinException("Invalid arg. pItem is null or not does not implement IEditableCollectionItem.");
			}
			List.Add(pItem);
		}

		public void Remove(LocalizedObject pItem)
		{
			List.Remove(pItem);
		}

		#region ICustomTypeDescriptor Members

		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// The attribute filter is ignored, so every item is listed whatever attributes are asked
		/// for.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return GetProperties();
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// With three items this yields descriptors named #0, #1 and #2, in list order.
			PropertyDescriptorCollection pc = new PropertyDescriptorCollection(null);
			for (int i = 0; i < this.List.Count; i++)
			{
				pc.Add(new EditableCollectionItemDescriptor(this, i));
			}
			return pc;
		}
		#endregion

		/// <summary>
		/// Returns an empty string rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return "";
		}

	}

	/// <summary>
	/// Exposes one collection item as a read-only property. It stores the index, not the item, so
	/// every read looks up whatever item sits at that index at that moment. After Remove, a
	/// descriptor built earlier may point at a different item or past the end of the list.
	/// </summary>
	class EditableCollectionItemDescriptor : PropertyDescriptor
	{
		private EditableCollection m_pCollection;
		private int m_nIndex = -1;

		public EditableCollectionItemDescriptor(EditableCollection pCollection, int nIndex)
			: base("#" + nIndex.ToString(), null)
		{
			m_pCollection = pCollection;
			m_nIndex = nIndex;
		}

		#region PropertyDescriptor Members

		public override AttributeCollection Attributes
		{
			get
			{
				return new AttributeCollection(null);
			}
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get
			{
				return m_pCollection.GetType();
			}
		}

		public override string DisplayName
		{
			get
			{
				IEditableCollectionItem pItem = m_pCollection[m_nIndex] as IEditableCollectionItem;
				return pItem.ItemDisplayName;
			}
		}

		public override string Description
		{
			get
			{
				IEditableCollectionItem pItem = m_pCollection[m_nIndex] as IEditableCollectionItem;
				return pItem.ItemDescription;
			}
		}

		/// <summary>
		/// The component argument is ignored, and the value always comes from the collection held
		/// by this descriptor.
		/// </summary>
		public override object GetValue(object component)
		{
			return m_pCollection[m_nIndex];
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override string Name
		{
			get
			{
				return "#" + m_nIndex.ToString();
			}
		}

		public override Type PropertyType
		{
			get
			{
				return m_pCollection[m_nIndex].GetType();
			}
		}

		/// <summary>
		/// ResetValue and SetValue are empty, so no change made through this descriptor reaches the
		/// collection.
		/// </summary>
		public override void ResetValue(object component)
		{
		}

		public override bool ShouldSerializeValue(object component)
		{
			return true;
		}

		public override void SetValue(object component, object value)
		{
		}

		#endregion
	}
}
