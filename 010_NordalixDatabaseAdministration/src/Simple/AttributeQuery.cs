/*
 * Keeps two values. The constructor stores the file id in _value, while Value reads and writes
 * only the query text in _query.
 */
using System;
using System.Runtime.Serialization;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class AttributeQuery : Core.Attribute
	{
		[DataMember]
		internal string _query = string.Empty;

		internal AttributeQuery(AttributeMetadata metadata, int? idfile, string query)
			: base(metadata)
		{
			_value = idfile;
			_query = query;
		}

		public override object Value
		{
			get { return _query; }
			set
			{
				if (value != null && !(value is string))
				{
					throw new ArgumentException("value must be null or of type string.");

				}

				// Null is stored as an empty string, so later comparisons never see a null query
				// from this setter.
				string val = value != null ? value.ToString() : string.Empty;

				// The attribute is marked dirty only when the text actually changes. A
				// notification follows in every case.
				if (!_query.Equals(val))
				{
					_query = val;
					IsDirty = true;
				}
				NotifyPropertyChanged("Value");
			}
		}
	}
}
