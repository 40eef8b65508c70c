// Stand-in for the host's query objects (LDE.View, ViewItem, Query). A view lists fields (or field
// paths) with an optional alias ("name F0" or the Alias argument) and a sort order; a query runs a
// class through a filter and gives the rows as XML text:
//   <data><company idcompany="1001" F0="Acme" F3="5" F3.descriptive="Berg Ltd" /></data>
// Values are invariant-culture text; empty values are left out; links, options and users also
// give "<alias>.descriptive" with their text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LDE
{
	public class ViewItem
	{
		internal ViewItem(string fieldName, string alias, SortOrderEnum sortOrder, bool visible)
		{
			FieldName = fieldName;
			Alias = alias;
			SortOrder = sortOrder;
			Visible = visible;
		}

		public string FieldName { get; }
		public string Alias { get; }
		public SortOrderEnum SortOrder { get; }
		public bool Visible { get; }
	}

	[System.Reflection.DefaultMember("Item")]
	public class View : IView
	{
		internal readonly List<ViewItem> ItemList = new List<ViewItem>();

		public ViewItem Item(object Index) => Index is int i ? ItemList[i - 1] : Find(Convert.ToString(Index)) ?? throw new ArgumentException("No such view item: " + Index);

		public void Add(string FieldName, SortOrderEnum SortOrder = SortOrderEnum.lkSortNone, bool Visible = true, string Alias = "")
		{
			var parts = FieldName.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			var alias = !string.IsNullOrEmpty(Alias) ? Alias : parts.Length > 1 ? parts[1].Trim() : parts[0];
			ItemList.Add(new ViewItem(parts[0], alias, SortOrder, Visible));
		}

		public bool Exists(object Index) => Index is int i ? i >= 1 && i <= ItemList.Count : Find(Convert.ToString(Index)) != null;

		ViewItem Find(string name) => ItemList.FirstOrDefault(v => string.Equals(v.Alias, name, StringComparison.OrdinalIgnoreCase) || string.Equals(v.FieldName, name, StringComparison.OrdinalIgnoreCase));

		public IEnumerator GetEnumerator() => ItemList.GetEnumerator();
	}

	public class Query : IQuery
	{
		public Query() { XMLText = "<data />"; }

		public void Open(Class Class, object Filter = null, object View = null, OpenQueryEnum Flags = OpenQueryEnum.lkOpenQueryDefault, int First = 0, int Count = 0)
		{
			IEnumerable<Record> records = Filter is Filter filter ? filter.Apply(Class) : Class.RecordList;
			var view = View as View;
			var items = view?.ItemList ?? new List<ViewItem> { new ViewItem(Class.PrimaryKeyName, Class.PrimaryKeyName, SortOrderEnum.lkSortNone, true) };
			foreach (var item in items)
				if (Class.ResolvePath(item.FieldName) == null)
					throw new ArgumentException("No such field: " + item.FieldName);

			IOrderedEnumerable<Record> sorted = null;
			foreach (var item in items.Where(v => v.SortOrder == SortOrderEnum.lkSortAscending || v.SortOrder == SortOrderEnum.lkSortDescending))
			{
				Func<Record, object> key = r => r.GetValue(item.FieldName);
				bool descending = item.SortOrder == SortOrderEnum.lkSortDescending;
				sorted = sorted == null
					? (descending ? records.OrderByDescending(key, Comparer<object>.Default) : records.OrderBy(key, Comparer<object>.Default))
					: (descending ? sorted.ThenByDescending(key, Comparer<object>.Default) : sorted.ThenBy(key, Comparer<object>.Default));
			}
			if (sorted != null)
				records = sorted;

			var rows = new List<XElement>();
			var seen = new HashSet<string>();
			foreach (var record in records)
			{
				var row = new XElement(Class.Name);
				foreach (var item in items.Where(v => v.Visible))
				{
					var value = Database.FormatValue(record.GetValue(item.FieldName));
					if (value == null)
						continue;
					row.SetAttributeValue(item.Alias, value);
					var type = Class.ResolvePath(item.FieldName).Last().Type;
					if (type == FieldTypeEnum.lkFieldTypeLink || type == FieldTypeEnum.lkFieldTypeOption || type == FieldTypeEnum.lkFieldTypeUser)
						row.SetAttributeValue(item.Alias + ".descriptive", Database.FormatValue(record.GetDisplayValue(item.FieldName)) ?? "");
				}
				if ((Flags & OpenQueryEnum.lkOpenQueryDistinct) != 0 && !seen.Add(row.ToString()))
					continue;
				rows.Add(row);
			}
			IEnumerable<XElement> page = rows.Skip(First);
			if (Count > 0)
				page = page.Take(Count);
			XMLText = new XElement("data", page).ToString(SaveOptions.DisableFormatting);
		}

		public string XMLText { get; private set; }
	}
}
