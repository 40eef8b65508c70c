/*
 * Holds a list of LocaleStrings as the value of one attribute. Input is normalised to an array and
 * compared to the current list by Id. A real change replaces the list and marks the attribute
 * dirty. The list is written out as a string of Ids separated by semicolons.
 */
using System.Runtime.Serialization;
using System.Linq;
using Nordalix.Database.Administration.Core;

namespace Nordalix.Database.Administration.Simple
{
	[KnownType(typeof(System.Collections.Generic.List<LocaleString>))]
	[DataContract(IsReference = true)]
	public class AttributeLocaleStringArray : Attribute
	{
		internal AttributeLocaleStringArray(AttributeMetadata metadata, LocaleString[] strings)
			: base(metadata)
		{
			// The strings are copied into a new list that this attribute owns, so later changes to
			// the caller's array do not affect it.
			_value = new System.Collections.Generic.List<LocaleString>();
			if (strings != null && strings.Length > 0)
			{
				(_value as System.Collections.Generic.List<LocaleString>).AddRange(strings);
			}
		}

		public override object Value
		{
			get
			{
				// Readers get a fresh array copy, and changing that copy does not change the
				// attribute.
				return (_value as System.Collections.Generic.List<LocaleString>).ToArray();
			}
			set
			{
				// A single LocaleString becomes a one-element array. Null or blank input becomes
				// null, so assigning null clears the list.
				LocaleString[] array = CreateLocaleStringArray(value);
				if (!AreArraysEqual(array, (_value as System.Collections.Generic.List<LocaleString>).ToArray()))
				{
					_value = new System.Collections.Generic.List<LocaleString>();
					if (array != null)
					{
						(_value as System.Collections.Generic.List<LocaleString>).AddRange(array);
					}
					IsDirty = true;
				}
			}
		}

		private bool AreArraysEqual(LocaleString[] a, LocaleString[] b)
		{
			if (a == null && b == null) return true;
			if (a == null || b == null) return false;
			if (a.Count() != b.Count()) return false;
			// The comparison ignores order: Ids {1,2} and {2,1} count as equal, while Ids {1,2}
			// and {1,3} differ.
			return !a.Any(aa => false == b.Any(bb => aa.Id == bb.Id));
		}

		private LocaleString[] CreateLocaleStringArray(object value)
		{
			// A null value and a value whose text is blank are both treated as "no strings".
			if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
			{
				return null;
			}
			else if (value is LocaleString)
			{
				return new LocaleString[] { value as LocaleString };
			}
			else if (value is LocaleString[])
			{
				return value as LocaleString[];
			}
			else
			{
				throw new System.ArgumentException("value must be null, a LocaleString or an array of LocaleString.");
			}
		}

		public override string ToString()
		{
			LocaleString[] array = (_value as System.Collections.Generic.List<LocaleString>).ToArray();
			if (array == null || array.Length == 0)
			{
				return "";
			}
			string[] values = array.Select(s => s.Id.ToString()).ToArray();
			// Each Id is wrapped in semicolons, so Ids 4 and 7 give ";4;7;". An empty list gives
			// "".
			return string.Format(";{0};", string.Join(";", values));
		}
	}
}
