// Stand-in for the host's database engine objects (LDE.Database, Class(es), Field(s), Option(s),
// Record(s), User(s), Log). The data comes from a small XML database file:
//   <database locale="en-us">
//     <user id="1" name="Anna Berg" username="anna" />
//     <class name="company" localname="Company" descriptive="name">
//       <field name="name" localname="Name" type="text" label="1" />
//       <field name="category" type="option"><option value="1" text="Customer" /></field>
//       <field name="person" type="link" class="person" />
//       <filter>...Filter.XML...</filter>
//       <record id="1001" name="Acme" category="1" />
//     </class>
//   </database>
// Field types: text, integer, decimal, currency, percent, date, datetime, time, yesno, option,
// link, user (the FieldTypeEnum names without the lkFieldType prefix). Dates are ISO text. The
// primary key of class X is the field "idX". Settings and saved files are written back to the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace LDE
{
	public class Database : IDatabase
	{
		readonly object m_pLock = new object();
		internal readonly List<Class> ClassList = new List<Class>();
		internal readonly List<User> UserList = new List<User>();
		internal readonly SettingsStore Store;
		internal readonly List<XElement> FileElements = new List<XElement>();
		XDocument m_pDocument;

		public Database(object application, string fileName)
		{
			Application = application;
			FileName = Path.GetFullPath(fileName);
			m_pDocument = XDocument.Load(FileName);
			var root = m_pDocument.Root;
			Locale = (string)root.Attribute("locale") ?? "en-us";
			AuditingEnabled = (bool?)root.Attribute("auditing") ?? false;
			foreach (var e in root.Elements("user"))
				UserList.Add(new User(this, (int)e.Attribute("id"), (string)e.Attribute("name") ?? "", (string)e.Attribute("username") ?? ""));
			foreach (var e in root.Elements("class"))
				ClassList.Add(new Class(this, e));
			foreach (var c in ClassList)
				c.LoadRecords();
			foreach (var c in ClassList)
				c.LoadFilters();
			Store = new SettingsStore(this, root.Element("settings"));
			FileElements.AddRange(root.Elements("file"));
			Log = new Log(AuditingEnabled);
		}

		/// <summary>The host application that opened this database (Lime.Application).</summary>
		public object Application { get; }
		public string FileName { get; }
		public string Locale { get; }
		public bool AuditingEnabled { get; }
		public Classes Classes => new Classes(ClassList);
		public Users Users => new Users(UserList);
		public Log Log { get; }

		public object GetSetting(string Section, string Key, object Default = null)
		{
			return Store.Read("Database\\" + Section, Key, Default);
		}

		public string WorkingFolder => Path.GetDirectoryName(FileName);

		public Class FindClass(string name) => ClassList.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

		/// <summary>Writes settings and saved files back to the database file.</summary>
		internal void Save()
		{
			lock (m_pLock)
			{
				var root = m_pDocument.Root;
				root.Elements("settings").Remove();
				root.Elements("file").Remove();
				root.Add(Store.ToXml());
				foreach (var f in FileElements)
					root.Add(f);
				m_pDocument.Save(FileName);
			}
		}

		internal static object ParseValue(string text, DataTypeEnum type)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			switch (type)
			{
				case DataTypeEnum.lkDataTypeLong:
				case DataTypeEnum.lkDataTypeBoolean:
					return int.Parse(text, CultureInfo.InvariantCulture);
				case DataTypeEnum.lkDataTypeDouble:
				case DataTypeEnum.lkDataTypeCurrency:
					return double.Parse(text, CultureInfo.InvariantCulture);
				case DataTypeEnum.lkDataTypeDateTime:
					return DateTime.Parse(text, CultureInfo.InvariantCulture);
				default:
					return text;
			}
		}

		internal static string FormatValue(object value)
		{
			if (value == null)
				return null;
			if (value is DateTime d)
				return d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			if (value is double n)
				return n.ToString("R", CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	public class Class
	{
		internal readonly Database Owner;
		readonly XElement m_pElement;
		internal readonly List<Field> FieldList = new List<Field>();
		internal readonly List<Record> RecordList = new List<Record>();
		internal readonly List<Filter> FilterList = new List<Filter>();

		internal Class(Database database, XElement element)
		{
			Owner = database;
			m_pElement = element;
			Name = (string)element.Attribute("name");
			LocalName = (string)element.Attribute("localname") ?? Name;
			FieldList.Add(new Field(this, PrimaryKeyName, PrimaryKeyName, FieldTypeEnum.lkFieldTypePrimaryKey, true, null));
			foreach (var e in element.Elements("field"))
			{
				var type = ParseFieldType((string)e.Attribute("type") ?? "text");
				FieldList.Add(new Field(this, (string)e.Attribute("name"), (string)e.Attribute("localname"), type, false, e));
			}
		}

		internal void LoadRecords()
		{
			foreach (var e in m_pElement.Elements("record"))
			{
				var record = new Record(this, (int)e.Attribute("id"));
				foreach (var field in FieldList.Where(f => !f.BuiltIn))
					record.Values[field.Name] = Database.ParseValue((string)e.Attribute(field.Name), field.DataType);
				RecordList.Add(record);
			}
		}

		internal void LoadFilters()
		{
			foreach (var e in m_pElement.Elements("filter"))
			{
				var filter = new Filter(Owner);
				filter.XML = e.ToString();
				FilterList.Add(filter);
			}
		}

		static FieldTypeEnum ParseFieldType(string name)
		{
			FieldTypeEnum type;
			if (!Enum.TryParse("lkFieldType" + name, true, out type))
				throw new FormatException("Unknown field type: " + name);
			return type;
		}

		public Fields Fields => new Fields(this);
		public Filters Filters => new Filters(FilterList);
		public string Name { get; }
		public string LocalName { get; }
		public string PrimaryKeyName => "id" + Name;

		/// <summary>The field whose text stands for a record of this class (links show it).</summary>
		internal Field DescriptiveField
		{
			get
			{
				var name = (string)m_pElement.Attribute("descriptive");
				return FieldList.FirstOrDefault(f => name != null ? f.Name == name : f.Type == FieldTypeEnum.lkFieldTypeText) ?? FieldList[0];
			}
		}

		internal Record FindRecord(int id) => RecordList.FirstOrDefault(r => r.ID == id);

		internal Field FindField(string name) =>
			FieldList.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));

		/// <summary>Resolves a field path such as "person.name" to the fields passed through.</summary>
		internal List<Field> ResolvePath(string path)
		{
			var result = new List<Field>();
			var current = this;
			foreach (var part in path.Split('.'))
			{
				var field = current?.FindField(part);
				if (field == null)
					return null;
				result.Add(field);
				current = field.Type == FieldTypeEnum.lkFieldTypeLink ? field.TargetClass : null;
			}
			return result;
		}

		public override string ToString() => Name;
	}

	[System.Reflection.DefaultMember("Item")]
	public class Classes : IEnumerable
	{
		readonly List<Class> m_pList;
		internal Classes(List<Class> list) { m_pList = list; }
		public int Count => m_pList.Count;

		public bool Exists(object Index) => Find(Index) != null;

		public Class Item(object Index)
		{
			var result = Find(Index);
			if (result == null)
				throw new ArgumentException("No such class: " + Index);
			return result;
		}

		Class Find(object index)
		{
			if (index is int i)
				return i >= 1 && i <= m_pList.Count ? m_pList[i - 1] : null;
			return m_pList.FirstOrDefault(c => string.Equals(c.Name, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
		}

		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	public class Field : IField
	{
		readonly Class m_pClass;
		readonly XElement m_pElement;
		readonly List<Option> m_pOptions = new List<Option>();

		internal Field(Class owner, string name, string localName, FieldTypeEnum type, bool builtIn, XElement element)
		{
			m_pClass = owner;
			m_pElement = element;
			Name = name;
			LocalName = localName ?? name;
			Type = type;
			BuiltIn = builtIn;
			if (element != null)
			{
				foreach (var e in element.Elements("option"))
					m_pOptions.Add(new Option((string)e.Attribute("text"), (int)e.Attribute("value")));
				Label = (FieldLabelEnum)((int?)element.Attribute("label") ?? 0);
				Invisible = (FieldInvisibleEnum)((int?)element.Attribute("invisible") ?? 0);
			}
			switch (type)
			{
				case FieldTypeEnum.lkFieldTypeText:
				case FieldTypeEnum.lkFieldTypePhone:
				case FieldTypeEnum.lkFieldTypeEMail:
				case FieldTypeEnum.lkFieldTypeMemo:
				case FieldTypeEnum.lkFieldTypeURL:
					DataType = DataTypeEnum.lkDataTypeText;
					break;
				case FieldTypeEnum.lkFieldTypeDecimal:
				case FieldTypeEnum.lkFieldTypePercent:
					DataType = DataTypeEnum.lkDataTypeDouble;
					break;
				case FieldTypeEnum.lkFieldTypeCurrency:
					DataType = DataTypeEnum.lkDataTypeCurrency;
					break;
				case FieldTypeEnum.lkFieldTypeDate:
				case FieldTypeEnum.lkFieldTypeDateTime:
				case FieldTypeEnum.lkFieldTypeTime:
					DataType = DataTypeEnum.lkDataTypeDateTime;
					break;
				case FieldTypeEnum.lkFieldTypeYesNo:
					DataType = DataTypeEnum.lkDataTypeBoolean;
					break;
				default:
					DataType = DataTypeEnum.lkDataTypeLong;
					break;
			}
		}

		public string Name { get; }
		public string LocalName { get; }
		public FieldTypeEnum Type { get; }
		public DataTypeEnum DataType { get; }
		public bool BuiltIn { get; }
		public FieldInvisibleEnum Invisible { get; }
		internal FieldLabelEnum Label { get; }

		[System.Runtime.CompilerServices.IndexerName("Options")]
		public Options this[FieldOptionsEnum Type] => new Options(m_pOptions);

		public Class Class => m_pClass;

		internal Class TargetClass => m_pClass.Owner.FindClass((string)m_pElement?.Attribute("class") ?? "");

		/// <summary>The field on the other side of a link (the linked class's key when none is named).</summary>
		public Field LinkedField
		{
			get
			{
				var target = TargetClass;
				if (target == null)
					return null;
				var name = (string)m_pElement.Attribute("linkedfield");
				return (name != null ? target.FindField(name) : null) ?? target.FieldList[0];
			}
		}

		internal string OptionText(int value) => m_pOptions.FirstOrDefault(o => (int)o.Value == value)?.Text;
	}

	[System.Reflection.DefaultMember("Item")]
	public class Fields : IFields
	{
		readonly Class m_pClass;
		internal Fields(Class owner) { m_pClass = owner; }

		public Field Item(object Index)
		{
			if (Index is int i)
				return m_pClass.FieldList[i - 1];
			return m_pClass.FindField(Convert.ToString(Index)) ?? throw new ArgumentException("No such field: " + Index);
		}

		public int Count => m_pClass.FieldList.Count;

		public Field Lookup(object Index, LookupFieldEnum Type = LookupFieldEnum.lkLookupFieldUnspecified)
		{
			switch (Type)
			{
				case LookupFieldEnum.lkLookupFieldByIndex:
					return m_pClass.FieldList[Convert.ToInt32(Index) - 1];
				case LookupFieldEnum.lkLookupFieldByLocalName:
					return m_pClass.FieldList.FirstOrDefault(f => string.Equals(f.LocalName, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));
				case LookupFieldEnum.lkLookupFieldByLabel:
					return m_pClass.FieldList.FirstOrDefault(f => f.Label == (FieldLabelEnum)Convert.ToInt32(Index));
				case LookupFieldEnum.lkLookupFieldByType:
					return m_pClass.FieldList.FirstOrDefault(f => f.Type == (FieldTypeEnum)Convert.ToInt32(Index));
				case LookupFieldEnum.lkLookupFieldByPath:
				case LookupFieldEnum.lkLookupFieldByNamePath:
					return m_pClass.ResolvePath(Convert.ToString(Index))?.Last();
				default:
					if (Index is FieldLabelEnum label)
						return m_pClass.FieldList.FirstOrDefault(f => f.Label == label);
					if (Index is int i)
						return m_pClass.FieldList[i - 1];
					return m_pClass.FindField(Convert.ToString(Index));
			}
		}

		/// <summary>Turns a field path into names or local names, e.g. "person.name" to "Person.Name".</summary>
		public string Resolve(string FieldName, ResolveTypeEnum Type)
		{
			var path = m_pClass.ResolvePath(FieldName);
			if (path == null)
				throw new ArgumentException("No such field: " + FieldName);
			return string.Join(".", path.Select(f => Type == ResolveTypeEnum.lkResolveToLocalName ? f.LocalName : f.Name));
		}

		public IEnumerator GetEnumerator() => m_pClass.FieldList.GetEnumerator();
	}

	public class Option
	{
		internal Option(string text, int value) { Text = text; Value = value; }
		public string Text { get; }
		public object Value { get; }
	}

	[System.Reflection.DefaultMember("Item")]
	public class Options : IEnumerable
	{
		readonly List<Option> m_pList;
		internal Options(List<Option> list) { m_pList = list; }
		public int Count => m_pList.Count;
		public Option Item(object Index) => m_pList[Convert.ToInt32(Index) - 1];
		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	public class Record
	{
		internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		internal Record(Class owner, int id)
		{
			Class = owner;
			ID = id;
		}

		public Class Class { get; }
		public Fields Fields => Class.Fields;
		public int ID { get; }

		/// <summary>The field's value as text (option text, link description); "" when empty.</summary>
		public string this[string field] => Convert.ToString(GetDisplayValue(field), CultureInfo.CurrentCulture) ?? "";

		/// <summary>The stored value of a field or field path ("person.name"); null when empty.</summary>
		internal object GetValue(string path)
		{
			Record current = this;
			var fields = Class.ResolvePath(path);
			if (fields == null)
				throw new ArgumentException("No such field: " + path);
			object value = null;
			for (int i = 0; i < fields.Count && current != null; i++)
			{
				var field = fields[i];
				value = field.Type == FieldTypeEnum.lkFieldTypePrimaryKey ? current.ID : (current.Values.TryGetValue(field.Name, out var v) ? v : null);
				if (i < fields.Count - 1)
					current = value == null ? null : field.TargetClass.FindRecord(Convert.ToInt32(value));
			}
			return current == null ? null : value;
		}

		internal object GetDisplayValue(string path)
		{
			var value = GetValue(path);
			var field = Class.ResolvePath(path).Last();
			if (value == null)
				return null;
			switch (field.Type)
			{
				case FieldTypeEnum.lkFieldTypeOption:
					return field.OptionText(Convert.ToInt32(value));
				case FieldTypeEnum.lkFieldTypeLink:
					return field.TargetClass?.FindRecord(Convert.ToInt32(value))?.Descriptive;
				case FieldTypeEnum.lkFieldTypeUser:
					return Class.Owner.UserList.FirstOrDefault(u => u.ID == Convert.ToInt32(value))?.Name;
				default:
					return value;
			}
		}

		internal string Descriptive => Convert.ToString(GetDisplayValue(Class.DescriptiveField.Name), CultureInfo.InvariantCulture);
	}

	[System.Reflection.DefaultMember("Item")]
	public class Records : IRecords
	{
		readonly List<Record> m_pList;

		internal Records(List<Record> list, Filter source)
		{
			m_pList = list;
			Source = source;
		}

		public int Count => m_pList.Count;
		public Record Item(object Index = null) => m_pList[Convert.ToInt32(Index ?? 1) - 1];

		public Pool Pool
		{
			get
			{
				var pool = new Pool();
				foreach (var r in m_pList)
					pool.Add(r.ID);
				return pool;
			}
		}

		public Filter Source { get; set; }
		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	public class User
	{
		readonly Database m_pDatabase;

		internal User(Database database, int id, string name, string userName)
		{
			m_pDatabase = database;
			ID = id;
			Name = name;
			UserName = userName;
		}

		public int ID { get; }
		public string Name { get; }
		public string UserName { get; }

		/// <summary>The user's record in the class "coworker", when the database has one.</summary>
		public Record Record => m_pDatabase.FindClass("coworker")?.FindRecord(ID);
	}

	[System.Reflection.DefaultMember("Item")]
	public class Users : IEnumerable
	{
		readonly List<User> m_pList;
		internal Users(List<User> list) { m_pList = list; }
		public int Count => m_pList.Count;
		public User Item(object Index) => Index is int i ? m_pList[i - 1] : m_pList.First(u => string.Equals(u.UserName, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));
		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	/// <summary>The host's information log: entries are kept and written to the trace.</summary>
	public class Log
	{
		internal Log(bool auditingEnabled) { AuditingEnabled = auditingEnabled; }

		public List<string> Entries { get; } = new List<string>();
		public bool AuditingEnabled { get; }
		public bool Supported => true;

		public void Add(LogTypeEnum Type, string Source, string Location, string Number, string Message)
		{
			Write(string.Format("{0} {1} {2} {3}: {4}", Type, Source, Location, Number, Message));
		}

		public void AddAudit(bool Success, string Source, string Location, string Number, string Message)
		{
			Write(string.Format("{0} {1} {2} {3}: {4}", Success ? LogTypeEnum.lkLogTypeAuditSuccess : LogTypeEnum.lkLogTypeAuditFailure, Source, Location, Number, Message));
		}

		void Write(string line)
		{
			lock (Entries)
				Entries.Add(line);
			System.Diagnostics.Trace.WriteLine(line);
		}
	}
}
