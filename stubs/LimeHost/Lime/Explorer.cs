// Stand-in for the host's explorers and inspectors (Lime.Explorer(s), ExplorerItem(s), Selection,
// RecordCollection, Inspector, Dialog, Attachment(s)). There is one explorer per class of the
// database: its items are the class's records through its active filter, and a host driver selects
// records with Select.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LDE;

namespace Lime
{
	public class Explorer
	{
		readonly List<int> m_pSelected = new List<int>();

		internal Explorer(Class @class)
		{
			Class = @class;
			ActiveFilter = new Filter(@class.Owner);
		}

		public Class Class { get; }
		public string Name => Class.Name;
		public Filter ActiveFilter { get; set; }
		public Filters Filters => Class.Filters;
		public Records Records => new Records(ActiveFilter.Apply(Class), ActiveFilter);
		public RecordCollection Items => new RecordCollection(Records.Pool);
		public Selection Selection => new Selection(m_pSelected.Where(id => Class.FindRecord(id) != null));
		public Settings Settings => new Settings(Class.Owner.Store, "Explorer\\" + Name);

		/// <summary>Selects the records with these ids, as the user does in the list.</summary>
		public void Select(params int[] ids)
		{
			m_pSelected.Clear();
			m_pSelected.AddRange(ids);
		}
	}

	public class Explorers : IEnumerable
	{
		readonly List<Explorer> m_pList = new List<Explorer>();

		internal void Add(Explorer explorer) => m_pList.Add(explorer);
		public int Count => m_pList.Count;

		/// <summary>By 1-based index or class name.</summary>
		public Explorer Item(object Index) => Index is int i ? m_pList[i - 1] : m_pList.First(e => string.Equals(e.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));

		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	public class ExplorerItem
	{
		public ExplorerItem(Class @class, int id)
		{
			Class = @class;
			ID = id;
		}

		public Class Class { get; }
		public int ID { get; }
	}

	public class ExplorerItems : IEnumerable
	{
		readonly List<ExplorerItem> m_pList;

		public ExplorerItems(IEnumerable<ExplorerItem> items) { m_pList = items.ToList(); }
		public int Count => m_pList.Count;
		public ExplorerItem Item(object Index) => m_pList[Convert.ToInt32(Index) - 1];

		public Pool Pool
		{
			get
			{
				var pool = new Pool();
				foreach (var item in m_pList)
					pool.Add(item.ID);
				return pool;
			}
		}

		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}

	public class Selection
	{
		internal Selection(IEnumerable<int> ids)
		{
			Pool = new Pool();
			Pool.Add(ids.ToArray());
		}

		public Pool Pool { get; }
		public int Count => Pool.Count;
	}

	public class RecordCollection
	{
		internal RecordCollection(Pool pool) { Pool = pool; }
		public Pool Pool { get; }
		public int Count => Pool.Count;
	}

	public class Inspector : IInspectorEvents_Event
	{
		internal Inspector(Record record) { Record = record; }

		public Record Record { get; }
		/// <summary>
		/// Nothing in this stub raises AfterShow or AfterClose, whereas the host raises them when
		/// an inspector is shown and closed.
		/// </summary>
		public event IInspectorEvents_AfterShowEventHandler AfterShow;
		public event IInspectorEvents_AfterCloseEventHandler AfterClose;
	}

	/// <summary>A host dialog (such as the filter editor) with its named properties.</summary>
	public class Dialog : IDialog
	{
		readonly Dictionary<string, object> m_pProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		internal Dialog() { }

		[System.Runtime.CompilerServices.IndexerName("Property")]
		public object this[string Name]
		{
			get { return m_pProperties.TryGetValue(Name, out var value) ? value : null; }
			set { m_pProperties[Name] = value; }
		}

		public short Show(DialogTypeEnum Type = DialogTypeEnum.lkDialogUnspecified)
		{
			// Returns OK at once without showing anything, so any properties set on the dialog
			// come back unchanged. The host instead displays the dialog and returns the user's
			// choice.
			return (short)DialogResultEnum.lkDialogOK;
		}
	}

	public class Attachment
	{
		internal Attachment(string fileName, string displayValue)
		{
			FileName = fileName;
			DisplayValue = displayValue;
		}

		public string FileName { get; }
		public string DisplayValue { get; }
	}

	public class Attachments : IAttachments
	{
		readonly List<Attachment> m_pList = new List<Attachment>();

		public Attachment Item(object Index) => m_pList[Convert.ToInt32(Index) - 1];

		public Attachment Add(string FileName, string DisplayValue = "")
		{
			var attachment = new Attachment(FileName, DisplayValue);
			m_pList.Add(attachment);
			return attachment;
		}

		public IEnumerator GetEnumerator() => m_pList.GetEnumerator();
	}
}
