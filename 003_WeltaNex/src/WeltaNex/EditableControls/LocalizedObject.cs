/*
 * Gives grid-editable objects localized property descriptors and a change notification that climbs
 * a parent chain. GetProperties wraps the type's own properties in LocalizedPropertyDescriptor,
 * optionally tagged with a section, and caches the result. FirePropertyValueChanged forwards to
 * the parent until it reaches the root, which alone raises PropertyValueChanged.
 * LocalizedPropertyAttribute carries a name plus optional description and table strings for a
 * property.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
	internal class LocalizedPropertyChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Tells PropertyValueChanged subscribers what the property change requires.
		/// </summary>
		private PropertyChangeRequiresEnum m_nRequires;

		public LocalizedPropertyChangedEventArgs(PropertyChangeRequiresEnum nRequires)
		{
			m_nRequires = nRequires;
		}

		public PropertyChangeRequiresEnum Requires
		{
			get
			{
				return m_nRequires;
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	[SuppressMessage("Microsoft.Performance", "CA1812:Too complicated for microsoft's standards.")]
	internal class LocalizedObject : ICustomTypeDescriptor, IDisposable
	{
		/// <summary>
		/// Invoked only on the root object of a parent chain; handlers attached to an object that
		/// has a parent never run.
		/// </summary>
		public LocalizedObjectPropertyChangedEventHandler PropertyValueChanged;

		protected LocalizedObject m_pParent;

		private PropertyDescriptorCollection m_pLocalizeProps = null;
		private string m_sSection = "";
 		private bool m_bDisposed = false;
		private bool m_bSuspendEvents = false;

		public LocalizedObject()
		{
		}

		public LocalizedObject(string sSection)
		{
			m_sSection = sSection;
		}

		public LocalizedObject(LocalizedObject pParent)
		{
			m_pParent = pParent;
		}

		public LocalizedObject(LocalizedObject pParent, string sSection)
		{
			m_pParent = pParent;
			m_sSection = sSection;
		}

		/// <summary>
		/// The finalizer and Dispose both route to Dispose(bool), which only marks the object as
		/// disposed; Dispose also stops the finalizer from running.
		/// </summary>
		~LocalizedObject()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!m_bDisposed)
			{
				m_bDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[Browsable(false)]
		public virtual object OwnerObject
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Each object on the way up checks its own suspend flag, so suspending any object in the
		/// chain stops the event.
		/// </summary>
		public void FirePropertyValueChanged(PropertyChangeRequiresEnum nRequires)
		{
			if (!m_bSuspendEvents)
			{
				if (m_pParent != null)
				{
					m_pParent.FirePropertyValueChanged(nRequires);
				}
				else
				{
					if (PropertyValueChanged != null)
					{
						PropertyValueChanged(this, new LocalizedPropertyChangedEventArgs(nRequires));
					}
				}
			}
		}

		/// <summary>
		/// A plain flag, not a count: two SuspendEvents calls are undone by a single ResumeEvents.
		/// </summary>
		public void SuspendEvents()
		{
			m_bSuspendEvents = true;
		}

		public void ResumeEvents()
		{
			m_bSuspendEvents = false;
		}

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

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The collection is built once on the first call and reused; attributes passed on
			// later calls do not change the cached collection.
			if(m_pLocalizeProps == null)
			{
				// Passing true skips this object's custom descriptor, so TypeDescriptor reflects
				// the real properties instead of calling back into this method.
				PropertyDescriptorCollection pProps = TypeDescriptor.GetProperties(this, attributes, true);
				m_pLocalizeProps = new PropertyDescriptorCollection(null);
				foreach (PropertyDescriptor pProp in pProps)
				{
					if (m_sSection.Length > 0)
					{
						m_pLocalizeProps.Add(new LocalizedPropertyDescriptor(pProp, m_sSection));
					}
					else
					{
						m_pLocalizeProps.Add(new LocalizedPropertyDescriptor(pProp));
					}
				}
			}
			return m_pLocalizeProps;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			// No attributes means no filter, and both overloads share one cached collection.
			return GetProperties(null);
		}

		/// <summary>
		/// Every property descriptor targets this object itself.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
	}

	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class LocalizedPropertyAttribute : Attribute
	{
		private string m_sResourceName = "";
		private string m_sResourceDescription = "";
		private string m_sResourceTable = "";

		/// <summary>
		/// The name is required; Description and Table default to empty strings and are set as
		/// named arguments.
		/// </summary>
		public LocalizedPropertyAttribute(string sName)
		{
			m_sResourceName = sName;
		}

		public string Name
		{
			get
			{
				return m_sResourceName;
			}
			set
			{
				m_sResourceName = value;
			}
		}

		public string Description
		{
			get
			{
				return m_sResourceDescription;
			}
			set
			{
				m_sResourceDescription = value;
			}
		}

		public string Table
		{
			get
			{
				return m_sResourceTable;
			}
			set
			{
				m_sResourceTable = value;
			}
		}
	}
}
