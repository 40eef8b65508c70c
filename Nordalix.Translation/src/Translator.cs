using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Nordalix.Translation
{
	/// <summary>
	/// Reads translation files from BaseDirectory. The file for ("WeltaNex", "sv-se") is the first
	/// of WeltaNex.sv-se.xml, WeltaNex.sv.xml and WeltaNex.xml that exists; it holds
	/// <c>&lt;translation&gt;&lt;string key="Section.Id"&gt;Text&lt;/string&gt;...&lt;/translation&gt;</c>.
	/// A key the file does not hold (or every key, without a file) is given back unchanged.
	/// </summary>
	public class Translator : ITranslator
	{
		private readonly Dictionary<string, string> _strings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Folder that holds the translation files.
		/// </summary>
		public string BaseDirectory { get; set; }

		/// <summary>
		/// The file that Load read, or null when none was found.
		/// </summary>
		public string FileName { get; private set; }

		public void Load(string name, string locale)
		{
			_strings.Clear();
			FileName = null;
			var candidates = new List<string>();
			if (!string.IsNullOrEmpty(locale))
			{
				candidates.Add(name + "." + locale + ".xml");
				var dash = locale.IndexOf('-');
				if (dash > 0)
					candidates.Add(name + "." + locale.Substring(0, dash) + ".xml");
			}
			candidates.Add(name + ".xml");

			foreach (var candidate in candidates)
			{
				var path = Path.Combine(BaseDirectory ?? "", candidate);
				if (!File.Exists(path))
					continue;
				foreach (var element in XDocument.Load(path).Root.Elements("string"))
					_strings[(string)element.Attribute("key")] = element.Value;
				FileName = path;
				return;
			}
		}

		public string GetString(string key)
		{
			string text;
			return key != null && _strings.TryGetValue(key, out text) ? text : key;
		}
	}
}
