// Stand-in for the host's stored files and report context (LDE.File, FileOpenAttributes,
// ReportContext). Files are kept in the database file as <file guid=".." type=".." name=".."
// policy=".." A=".." B="..">base64 contents</file>, found again by their "guid" attribute.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LDE
{
	public class FileOpenAttributes
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public void Add(string Name, object Value) => Values[Name] = Value;
	}

	public class File
	{
		Database m_pDatabase;
		XElement m_pStored;
		FileTypeEnum m_nType;
		readonly Dictionary<string, object> m_pAttributes = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public object Contents { get; set; }
		public string Name { get; set; }
		public int Policy { get; set; }

		public void Open(Database Database, FileTypeEnum Type, OpenFileEnum Mode, FileOpenAttributes Attributes)
		{
			m_pDatabase = Database;
			m_nType = Type;
			m_pAttributes.Clear();
			foreach (var pair in Attributes.Values)
				m_pAttributes[pair.Key] = pair.Value;
			var guid = Convert.ToString(GetAttribute("guid"));
			m_pStored = m_pDatabase.FileElements.FirstOrDefault(f => (int)f.Attribute("type") == (int)Type && string.Equals((string)f.Attribute("guid"), guid, StringComparison.OrdinalIgnoreCase));
			bool exists = m_pStored != null;
			if (exists && (Mode == OpenFileEnum.lkOpenFileCreateNew))
				throw new InvalidOperationException("The file already exists: " + guid);
			if (!exists && Mode == OpenFileEnum.lkOpenFileOpenExisting)
				throw new System.IO.FileNotFoundException("No such file: " + guid);
			if (exists && Mode != OpenFileEnum.lkOpenFileCreateAlways)
				Refresh();
			else
			{
				Contents = new byte[0];
				Name = "";
				Policy = 0;
			}
		}

		public object GetAttribute(string Name) => m_pAttributes.TryGetValue(Name, out var value) ? value : "";

		public void SetAttribute(string Name, object Value) => m_pAttributes[Name] = Value;

		/// <summary>Reads the file again from the database.</summary>
		public void Refresh()
		{
			if (m_pStored == null)
				return;
			Name = (string)m_pStored.Attribute("name") ?? "";
			Policy = (int?)m_pStored.Attribute("policy") ?? 0;
			foreach (var a in m_pStored.Attributes().Where(a => a.Name.LocalName.Length == 1))
				m_pAttributes[a.Name.LocalName] = a.Value;
			Contents = Convert.FromBase64String(m_pStored.Value);
		}

		/// <summary>Writes the file into the database.</summary>
		public void Update()
		{
			var element = new XElement("file", new XAttribute("guid", Convert.ToString(GetAttribute("guid"))), new XAttribute("type", (int)m_nType),
				new XAttribute("name", Name ?? ""), new XAttribute("policy", Policy));
			foreach (var pair in m_pAttributes.Where(p => p.Key.Length == 1))
				element.SetAttributeValue(pair.Key, Convert.ToString(pair.Value));
			element.Value = Convert.ToBase64String((byte[])Contents ?? new byte[0]);
			if (m_pStored != null)
				m_pDatabase.FileElements.Remove(m_pStored);
			m_pDatabase.FileElements.Add(element);
			m_pStored = element;
			m_pDatabase.Save();
		}
	}

	public class ReportContext : IReportContext
	{
		readonly Dictionary<string, object> m_pProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public string Name { get; set; } = "";
		public object Range { get; set; }
		public Class Class { get; set; }
		public string FileName { get; set; } = "";
		public string PrinterName { get; set; } = "";

		public object GetProperty(string Name, object Default = null) => m_pProperties.TryGetValue(Name, out var value) ? value : Default;

		public void SetProperty(string Name, object Value) => m_pProperties[Name] = Value;
	}
}
