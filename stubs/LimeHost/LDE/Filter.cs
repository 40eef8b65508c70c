// Stand-in for the host's filter objects (LDE.Filter, Filters, Pool, FilterPolicyEnum). A filter is
// a list in postfix order: AddCondition pushes a condition, AddOperator(And/Or) joins the last two
// entries and AddOperator(Not) negates the last one; entries still apart at the end are joined with
// And. Count is the number of entries still apart. The filter counts hits against the records of
// the stand-in database and keeps itself as XML:
//   <filter name=".." guid=".." type="1" policy="0">
//     <condition field="employees" op="5" type="0" decorator="0" valuetype="Int32">50</condition>
//     <operator op="9" />
//   </filter>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace LDE
{
	public enum FilterPolicyEnum
	{
		lkFilterPolicyNone = 0,
		lkFilterPolicyAdministrator = 1,
		lkFilterPolicyUserPrivate = 2,
		lkFilterPolicyAll = 3
	}

	[System.Reflection.DefaultMember("Item")]
	public class Filter : IFilter
	{
		abstract class Node
		{
			public abstract bool Matches(Record record);
			public abstract XElement ToXml();
		}

		class ConditionNode : Node
		{
			public string Field;
			public OperatorEnum Op;
			public object Value;
			public ConditionTypeEnum Type;
			public FilterDecoratorEnum Decorator;

			public override bool Matches(Record record)
			{
				if (Value is Pool pool)
					return Negate(pool.Exists(Convert.ToInt32(record.GetValue(Field))));
				if (Value is Filter filter)
				{
					var key = Convert.ToInt32(record.GetValue(Field));
					var target = record.Class.ResolvePath(Field).Last();
					var targetClass = target.Type == FieldTypeEnum.lkFieldTypeLink ? target.TargetClass : record.Class;
					var hit = targetClass.FindRecord(key);
					return Negate(hit != null && filter.Matches(hit));
				}
				var value = Decorate(record.GetValue(Field));
				switch (Op)
				{
					case OperatorEnum.lkOpIsNull:
						return IsEmpty(value);
					case OperatorEnum.lkOpNotIsNull:
						return !IsEmpty(value);
					case OperatorEnum.lkOpIn:
					case OperatorEnum.lkOpNotIn:
						var list = (Value as IEnumerable)?.Cast<object>() ?? new[] { Value };
						bool found = !IsEmpty(value) && list.Any(v => Compare(value, v) == 0);
						return Op == OperatorEnum.lkOpIn ? found : !found;
				}
				if (Value == null || (Value is string s && s.Length == 0))
				{
					// Comparing with nothing asks whether the field is empty.
					if (Op == OperatorEnum.lkOpEqual)
						return IsEmpty(value);
					if (Op == OperatorEnum.lkOpNotEqual)
						return !IsEmpty(value);
				}
				if (IsEmpty(value))
					return false;
				string text = Convert.ToString(value, CultureInfo.InvariantCulture);
				string pattern = Convert.ToString(Value, CultureInfo.InvariantCulture);
				switch (Op)
				{
					case OperatorEnum.lkOpEqual: return Compare(value, Value) == 0;
					case OperatorEnum.lkOpNotEqual: return Compare(value, Value) != 0;
					case OperatorEnum.lkOpLess: return Compare(value, Value) < 0;
					case OperatorEnum.lkOpLessOrEqual: return Compare(value, Value) <= 0;
					case OperatorEnum.lkOpGreater: return Compare(value, Value) > 0;
					case OperatorEnum.lkOpGreaterOrEqual: return Compare(value, Value) >= 0;
					case OperatorEnum.lkOpLike: return Like(text, pattern);
					case OperatorEnum.lkOpNotLike: return !Like(text, pattern);
					case OperatorEnum.lkOpStartsWith: return text.StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
					case OperatorEnum.lkOpNotStartsWith: return !text.StartsWith(pattern, StringComparison.OrdinalIgnoreCase);
					case OperatorEnum.lkOpEndsWith: return text.EndsWith(pattern, StringComparison.OrdinalIgnoreCase);
					case OperatorEnum.lkOpNotEndsWith: return !text.EndsWith(pattern, StringComparison.OrdinalIgnoreCase);
					default: throw new NotSupportedException("Operator " + Op + " in a condition");
				}
			}

			bool Negate(bool value) => Op == OperatorEnum.lkOpNotIn || Op == OperatorEnum.lkOpNotEqual ? !value : value;

			object Decorate(object value)
			{
				if (!(value is DateTime date))
					return value;
				switch ((FilterDecoratorEnum)((int)Decorator & (int)FilterDecoratorEnum.lkFilterDecoratorMask))
				{
					case FilterDecoratorEnum.lkFilterDecoratorYear: return date.Year;
					case FilterDecoratorEnum.lkFilterDecoratorMonth: return date.Month;
					case FilterDecoratorEnum.lkFilterDecoratorWeek: return CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
					case FilterDecoratorEnum.lkFilterDecoratorDay: return date.Day;
					case FilterDecoratorEnum.lkFilterDecoratorHour: return date.Hour;
					case FilterDecoratorEnum.lkFilterDecoratorMinute: return date.Minute;
					default: return value;
				}
			}

			static bool IsEmpty(object value) => value == null || (value is string s && s.Length == 0);

			static bool Like(string text, string pattern)
			{
				var regex = "^" + Regex.Escape(pattern).Replace("%", ".*").Replace("_", ".") + "$";
				return Regex.IsMatch(text, regex, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			}

			static int Compare(object a, object b)
			{
				if (a is DateTime || b is DateTime)
					return Convert.ToDateTime(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDateTime(b, CultureInfo.InvariantCulture));
				if (IsNumber(a) && (IsNumber(b) || double.TryParse(Convert.ToString(b, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out _)))
					return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
				return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
			}

			static bool IsNumber(object v) => v is int || v is long || v is short || v is double || v is float || v is decimal || v is bool;

			public override XElement ToXml()
			{
				var e = new XElement("condition", new XAttribute("field", Field), new XAttribute("op", (int)Op),
					new XAttribute("type", (int)Type), new XAttribute("decorator", (int)Decorator));
				if (Value is Pool pool)
					e.Add(new XAttribute("valuetype", "Pool"), string.Join(",", pool.Ids));
				else if (Value is Filter filter)
					e.Add(new XAttribute("valuetype", "Filter"), filter.ToXml());
				else if (Value is Array array)
					e.Add(new XAttribute("valuetype", "Array"), array.Cast<object>().Select(v => new XElement("value", new XAttribute("valuetype", v?.GetType().Name ?? "Null"), Database.FormatValue(v))));
				else if (Value != null)
					e.Add(new XAttribute("valuetype", Value.GetType().Name), Database.FormatValue(Value));
				return e;
			}

			public static object ParseValue(XElement e, Database database)
			{
				string text = e.Nodes().OfType<XText>().FirstOrDefault()?.Value ?? "";
				switch ((string)e.Attribute("valuetype") ?? "Null")
				{
					case "Null": return null;
					case "Pool":
						var pool = new Pool();
						foreach (var id in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
							pool.Add(int.Parse(id, CultureInfo.InvariantCulture));
						return pool;
					case "Filter":
						var filter = new Filter(database);
						filter.XML = e.Element("filter").ToString();
						return filter;
					case "Array": return e.Elements("value").Select(v => ParseValue(v, database)).ToArray();
					case "Int32": return int.Parse(text, CultureInfo.InvariantCulture);
					case "Int16": return short.Parse(text, CultureInfo.InvariantCulture);
					case "Int64": return long.Parse(text, CultureInfo.InvariantCulture);
					case "Double": return double.Parse(text, CultureInfo.InvariantCulture);
					case "Boolean": return bool.Parse(text);
					case "DateTime": return DateTime.Parse(text, CultureInfo.InvariantCulture);
					default: return text;
				}
			}
		}

		class OperatorNode : Node
		{
			public OperatorEnum Op;
			public List<Node> Operands = new List<Node>();

			public override bool Matches(Record record)
			{
				switch (Op)
				{
					case OperatorEnum.lkOpOr: return Operands.Any(n => n.Matches(record));
					case OperatorEnum.lkOpNot: return !Operands[0].Matches(record);
					default: return Operands.All(n => n.Matches(record));
				}
			}

			public override XElement ToXml() => throw new InvalidOperationException();
		}

		readonly Database m_pDatabase;
		readonly List<Node> m_pNodes = new List<Node>();
		// The postfix list as it was built, kept for the XML form.
		readonly List<XElement> m_pSteps = new List<XElement>();

		public Filter(Database database)
		{
			m_pDatabase = database;
			GUID = Guid.NewGuid().ToString("B").ToUpperInvariant();
			Name = "";
			Type = FilterTypeEnum.lkFilterTypeDynamic;
		}

		public void AddOperator(OperatorEnum Op)
		{
			int take = Op == OperatorEnum.lkOpNot ? 1 : 2;
			if (m_pNodes.Count < take)
				throw new InvalidOperationException("The filter has too few conditions for operator " + Op);
			var node = new OperatorNode { Op = Op };
			node.Operands.AddRange(m_pNodes.Skip(m_pNodes.Count - take));
			m_pNodes.RemoveRange(m_pNodes.Count - take, take);
			m_pNodes.Add(node);
			m_pSteps.Add(new XElement("operator", new XAttribute("op", (int)Op)));
		}

		public void AddCondition(string FieldName, OperatorEnum Op, object Value, ConditionTypeEnum Type = ConditionTypeEnum.lkConditionTypeUnspecified, FilterDecoratorEnum Decorator = FilterDecoratorEnum.lkFilterDecoratorNone)
		{
			var node = new ConditionNode { Field = FieldName, Op = Op, Value = Value, Type = Type, Decorator = Decorator };
			m_pNodes.Add(node);
			m_pSteps.Add(node.ToXml());
		}

		public object Item(int Index) => m_pSteps[Index - 1].ToString();
		public int Policy { get; set; }
		public string Name { get; set; }
		public bool Empty => m_pNodes.Count == 0;
		public int Count => m_pNodes.Count;
		public FilterTypeEnum Type { get; set; }
		public string GUID { get; set; }

		public string XML
		{
			get { return ToXml().ToString(); }
			set
			{
				var e = XElement.Parse(value);
				m_pNodes.Clear();
				m_pSteps.Clear();
				Name = (string)e.Attribute("name") ?? "";
				GUID = (string)e.Attribute("guid") ?? GUID;
				Type = (FilterTypeEnum)((int?)e.Attribute("type") ?? (int)FilterTypeEnum.lkFilterTypeDynamic);
				Policy = (int?)e.Attribute("policy") ?? 0;
				foreach (var step in e.Elements())
				{
					if (step.Name == "operator")
						AddOperator((OperatorEnum)(int)step.Attribute("op"));
					else
						AddCondition((string)step.Attribute("field"), (OperatorEnum)(int)step.Attribute("op"), ConditionNode.ParseValue(step, m_pDatabase),
							(ConditionTypeEnum)(int)step.Attribute("type"), (FilterDecoratorEnum)(int)step.Attribute("decorator"));
				}
			}
		}

		internal XElement ToXml() => new XElement("filter", new XAttribute("name", Name ?? ""), new XAttribute("guid", GUID ?? ""),
			new XAttribute("type", (int)Type), new XAttribute("policy", Policy), m_pSteps);

		internal bool Matches(Record record) => m_pNodes.All(n => n.Matches(record));

		internal List<Record> Apply(Class @class) => @class.RecordList.Where(Matches).ToList();

		public int HitCount(Class Class) => Apply(Class).Count;

		public IEnumerator GetEnumerator() => m_pSteps.Select(s => (object)s.ToString()).GetEnumerator();
	}

	[System.Reflection.DefaultMember("Item")]
	public class Filters : IEnumerable
	{
		readonly List<Filter> m_pList;
		internal Filters(List<Filter> list) { m_pList = list; }
		public int Count => m_pList.Count;
		public Filter Item(object Index) => Index is int i ? m_pList[i - 1] : m_pList.First(f => string.Equals(f.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));
		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	/// <summary>A set of record ids.</summary>
	[System.Reflection.DefaultMember("Item")]
	public class Pool : IEnumerable
	{
		readonly List<int> m_pIds = new List<int>();

		internal IEnumerable<int> Ids => m_pIds;

		/// <summary>Adds an id, an array of ids or the ids of another pool.</summary>
		public void Add(object Ids)
		{
			if (Ids is IEnumerable list && !(Ids is string))
			{
				foreach (var id in list)
					Add(id);
				return;
			}
			int value = Convert.ToInt32(Ids, CultureInfo.InvariantCulture);
			if (!m_pIds.Contains(value))
				m_pIds.Add(value);
		}

		public int Count => m_pIds.Count;
		public int Item(int Index) => m_pIds[Index - 1];
		public bool Exists(int ID) => m_pIds.Contains(ID);

		/// <summary>Keeps only the ids that are also in the other pool.</summary>
		public void Intersect(Pool Pool) => m_pIds.RemoveAll(id => !Pool.Exists(id));

		public IEnumerator GetEnumerator() => m_pIds.GetEnumerator();
	}
}
