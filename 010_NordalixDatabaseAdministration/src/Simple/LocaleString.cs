/*
 * Holds the text of a string item for each language, as attributes keyed by language code, beside
 * settings such as color, key, order and inactive flag. The text helpers turn Language objects
 * into codes and then read or write through GetAttribute and SetAttribute. Reads skip empty texts,
 * and writes put the same text into every language given.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using Nordalix.Database.Administration.Core;
using Nordalix.Database.Administration.Core.Templates;

namespace Nordalix.Database.Administration.Simple
{
	[DataContract(IsReference = true)]
	public class LocaleString : AttributedItem, ILocaleString
	{
		/// <summary>
		/// LocaleString constructor. For internal use only.
		/// </summary>
		/// <param name="id">The ID.</param>
		/// <param name="attributes">The Attributes.</param>
		internal LocaleString(int id, Dictionary<string, Core.Attribute> attributes, Template template)
			: base(attributes, template)
		{
			Id = id;
			State = id < 0 ? ItemState.New : ItemState.Refreshed;
		}

		/// <summary>
		/// Unlike GetString, the indexer gives "" for a language code with no attribute instead of
		/// throwing.
		/// </summary>
		public string this[string key]
		{
			get
			{
				return Attribute(key) == null ? "" : (string)Attribute(key).Value;
			}
			set
			{
				SetAttribute(key, value);
			}
		}

		/// <summary>
		/// The Category ID this LocaleString belongs to.
		/// </summary>
		public int CategoryId
		{
			// A missing category attribute reads as 0.
			get { return GetAttribute("idcategory", 0); }
		}

		/// <summary>
		/// Gets or sets the RGB color of the catebox as an integer.
		/// </summary>
		public int? Color
		{
			get
			{
				try
				{
					// The stored color text is parsed as an integer, and empty text gives null.
					// Any exception on the way, such as non-numeric text, also gives null, so the
					// getter never throws.
					object sColor = GetAttribute("color", (object)null);
					return sColor.ToString() != ""
						? new int?(int.Parse(sColor.ToString()))
						: null;
				}
				catch
				{
					return null;
				}
			}
			set { SetAttribute("color", value); }
		}

		/// <summary>
		/// Gets or sets the boolean if the catebox is selectable or not.
		/// </summary>
		public bool Inactive
		{
			get { return GetAttribute("inactive", false); }
			set { SetAttribute("inactive", value); }
		}

		/// <summary>
		/// Gets or sets the key of the catebox.
		/// </summary>
		public string Key
		{
			get { return GetAttribute("key"); }
			set { SetAttribute("key", value); }
		}

		public override string Owner
		{
			get { return "string"; }
		}

		/// <summary>
		/// Gets or sets the sorting order of the catebox.
		/// </summary>
		public int StringOrder
		{
			// When no order is stored, the string sorts with 999.
			get { return GetAttribute("stringorder", 999); }
			set { SetAttribute("stringorder", value); }
		}

		/// <summary>
		/// Gets the timestamp of the catebox from the database.
		/// </summary>
		public string Timestamp
		{
			get { return GetAttribute("timestamp"); }
		}

		public bool ContainsString(Language[] languages, string value)
		{
			// Language objects are reduced to their codes. A null array gives false.
			return languages != null ? ContainsString(languages.Select(l => l.Code).ToArray(), value) : false;
		}

		public bool ContainsString(string[] languages, string value)
		{
			if (languages != null && languages.Length > 0)
			{
				foreach (string lang in languages)
				{
					// The comparison ignores case, and the first language that matches ends the
					// search. For example, "RED" matches a stored "red".
					if (string.Compare(GetAttribute(lang), value, true) == 0)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only active languages are read, and empty texts are skipped, so the result can be
		/// shorter than the language list. A position in it does not identify a language.
		/// </summary>
		public string[] GetActiveStrings(LanguageCollection languages)
		{
			List<string> value = new List<string>();
			if (languages != null && languages.ActiveLanguages != null)
			{
				foreach (Language lang in languages.ActiveLanguages)
				{
					string tmp = GetAttribute(lang.Code);
					if (string.IsNullOrEmpty(tmp) == false)
					{
						value.Add(tmp);
					}
				}

			}
			return value.ToArray();
		}

		public string GetString(string language)
		{
			Core.Attribute attr = this.Attribute(language);
			if (attr != null)
			{
				return (string)attr.Value;
			}
			// A missing attribute for the code is reported as an unsupported language.
			throw new LanguageNotSupportedException(language);
		}

		/// <summary>
		/// Empty texts are dropped here as well, so the result holds only the languages that have
		/// text.
		/// </summary>
		public string[] GetStrings(Language[] languages)
		{
			List<string> value = new List<string>();
			if (languages != null)
			{
				foreach (Language lang in languages)
				{
					string tmp = GetAttribute(lang.Code);
					if (string.IsNullOrEmpty(tmp) == false)
					{
						value.Add(tmp);
					}
				}
			}
			return value.ToArray();
		}

		public string[] GetStrings(string[] languages)
		{
			List<string> value = new List<string>();
			foreach (string lang in languages)
			{
				string tmp = GetAttribute(lang);
				if (string.IsNullOrEmpty(tmp) == false)
				{
					value.Add(tmp);
				}
			}
			return value.ToArray();
		}

		/// <summary>
		/// The same text is written to every active language. A null collection, or one with no
		/// active list, writes nothing.
		/// </summary>
		public void SetActiveStrings(LanguageCollection languages, string value)
		{
			if (languages != null && languages.ActiveLanguages != null)
			{
				SetStrings(languages.ActiveLanguages.Select(l => l.Code).ToArray(), value);
			}
		}

		public void SetString(string language, string value)
		{
			SetAttribute(language, value);
		}

		public void SetStrings(Language[] languages, string value)
		{
			if (languages != null)
			{
				SetStrings(languages.Select(l => l.Code).ToArray(), value);
			}
		}

		/// <summary>
		/// Each language receives the same value through SetString, which in turn calls
		/// SetAttribute.
		/// </summary>
		public void SetStrings(string[] languages, string value)
		{
			if (languages != null)
			{
				foreach (string lang in languages)
				{
					this.SetString(lang, value);
				}
			}
		}
	}
}
