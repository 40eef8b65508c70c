using System;
using System.Linq.Expressions;
using System.Xml.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Utils;

namespace Nordalix.Database.Administration.Full
{
	/// <summary>
	/// Represents a database setting.
	/// </summary>
	public class Setting
	{
		string _value = string.Empty;
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="Setting"/> class.
		/// </summary>
		/// <param name="element">Xml element representing a database setting.</param>
		public Setting(XElement element)
		{
			if (element == null)
			{
				throw new ArgumentRequiredException("element");
			}

			this.Element = element;
			this.Name = element.GetAttributeValueString("name");
			// Only an explicit readonly of 0, or no readonly attribute at all, makes the setting
			// writeable.
			this.IsWriteable = (element.GetAttributeValueInt("readonly", 0) == 0);
			this._value = element.GetAttributeValueString("value");
		}
		#endregion Constructors

		#region Properties
		/// <summary>
		/// Gets the Xml element representing the database setting.
		/// </summary>
		private XElement Element { get; set; }

		/// <summary>
		/// Gets a value indicating whether the database setting has been modified.
		/// </summary>
		public bool IsModified
		{
			get
			{
				// The comparison is case-sensitive against the value still held in the element, so
				// changing only letter case counts as a change, and setting the original value
				// back clears the flag.
				return String.Compare(this.Value, this.Element.GetAttributeValueString("value"), false) != 0;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the database setting can be written.
		/// </summary>
		public bool IsWriteable { get; private set; }

		/// <summary>
		/// Gets the name of the database setting.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets the value of the database setting.
		/// </summary>
		public string Value
		{
			get
			{
				return this._value;
			}

			set
			{
				// Writes to a read-only setting are refused even when the new value equals the
				// current one.
				if (!this.IsWriteable)
				{
					throw new SettingIsNotWriteableException(this.Name);
				}

				this._value = value;
			}
		}

		/// <summary>
		/// Gets the Xml element representing the database setting.
		/// </summary>
		public XElement Xml
		{
			get
			{
				// A new element is built on each call from the current value; the original element
				// is never changed.
				XElement setting = new XElement("setting",
					new XAttribute("name", this.Name),
					new XAttribute("value", this.Value));

				return setting;
			}
		}
		#endregion Properties
	}
}
