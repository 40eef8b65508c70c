using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class AttributeLocaleString : Attribute
	{
		internal AttributeLocaleString(AttributeMetadata metadata, LocaleString localeString)
			: base(metadata)
		{
			_value = localeString;
		}

		/// <summary>
		/// A missing string always counts as dirty once flagged; otherwise dirtiness follows the
		/// explicit flag or the held LocaleString's own State, so edits to its text mark this
		/// attribute dirty too.
		/// </summary>
		public override bool IsDirty
		{
			get
			{
				// Null value with no explicit change means nothing to save.
				if (!base.IsDirty && _value == null)
				{
					return false;
				}
				return base.IsDirty || (_value as LocaleString).State != ItemState.Refreshed;
			}
			internal set { base.IsDirty = value; }
		}

		public override object Value
		{
			get
			{
				return _value;
			}
			set
			{
				if (value != null && !(value is LocaleString))
				{
					throw new System.ArgumentException("value must implement 'Nordalix.Database.Administration.Simple.LocaleString'.");
				}
				// The same string is not reassigned, so IsDirty stays as it was.
				if (_value == null || !_value.Equals(value))
				{
					_value = value as LocaleString;
					IsDirty = true;
				}
			}
		}

		public override string ToString()
		{
			if (_value == null)
			{
				return Metadata.DefaultValue.ToString(); ;
			}
			else
			{
				return (_value as LocaleString).Id.ToString();
			}
		}
	}
}
