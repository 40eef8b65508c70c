// Stand-in for the host's settings (LDE.Settings): a tree of named groups holding values that keep
// their type (an int stays an int). Application.GetSetting/SaveSetting, Database.GetSetting,
// Explorer.Settings and Application.Settings all read and write this store, which is saved in the
// database file under <settings>.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace LDE
{
	[System.Reflection.DefaultMember("Item")]
	public class Settings : ISettings
	{
		readonly SettingsStore m_pStore;
		readonly string m_sPath;

		internal Settings(SettingsStore store, string path)
		{
			m_pStore = store;
			m_sPath = path;
		}

		public object Read(string Name, object Default = null) => m_pStore.Read(m_sPath, Name, Default);

		public void Write(string Name, object Value) => m_pStore.Write(m_sPath, Name, Value);

		public Settings Item(string Name) => new Settings(m_pStore, m_sPath + "\\" + Name);
	}

	internal class SettingsStore
	{
		readonly Database m_pDatabase;
		readonly Dictionary<string, object> m_pValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public SettingsStore(Database database, XElement element)
		{
			m_pDatabase = database;
			if (element == null)
				return;
			foreach (var e in element.Elements("setting"))
				m_pValues[(string)e.Attribute("path") + "|" + (string)e.Attribute("key")] = Parse((string)e.Attribute("type"), e.Value);
		}

		public object Read(string path, string key, object def)
		{
			lock (m_pValues)
				return m_pValues.TryGetValue(path + "|" + key, out var value) ? value : def;
		}

		public void Write(string path, string key, object value)
		{
			lock (m_pValues)
				m_pValues[path + "|" + key] = value;
			m_pDatabase.Save();
		}

		public XElement ToXml()
		{
			lock (m_pValues)
				return new XElement("settings", m_pValues.Where(p => p.Value != null).Select(p =>
				{
					int bar = p.Key.LastIndexOf('|');
					return new XElement("setting", new XAttribute("path", p.Key.Substring(0, bar)), new XAttribute("key", p.Key.Substring(bar + 1)),
						new XAttribute("type", p.Value.GetType().Name), Database.FormatValue(p.Value));
				}));
		}

		static object Parse(string type, string text)
		{
			switch (type)
			{
				case "Int32": return int.Parse(text, CultureInfo.InvariantCulture);
				case "Int64": return long.Parse(text, CultureInfo.InvariantCulture);
				case "Int16": return short.Parse(text, CultureInfo.InvariantCulture);
				case "Double": return double.Parse(text, CultureInfo.InvariantCulture);
				case "Boolean": return bool.Parse(text);
				case "DateTime": return DateTime.Parse(text, CultureInfo.InvariantCulture);
				default: return text;
			}
		}
	}
}
