/*
 * Wraps an LDE.ReportContext created in the constructor and forwards class, file, name and printer
 * settings to it. ChartFileName and PrintRange are stored as named properties through GetProperty
 * and SetProperty. The Range setter dispatches on the value's runtime type to a SetRange overload.
 * That overload turns single records, explorer items and integer ids into an LDE.Pool and stores
 * the result in m_pRange with a matching m_nRangeType; for explorers, items and records it also
 * sets Class from the source.
 */
using System;
using System.Runtime.InteropServices;

using Lime;
using LDE;

using WeltaNex.Utils;

namespace WeltaNex.Data
{
	/// <summary>
	/// This class wraps the LDE ReportContext, to create an addin aware
	/// ReportContext.
	/// </summary>
	[Guid("3698F320-27BB-4997-9CC2-7EA016751584")]
	[ProgId("WeltaNex.ReportContext")]
	public class ReportContext : IReportContext
	{
		internal LDE.ReportContext m_pContext = null;
		internal LDE.Filter m_pExplorerRangeFilter = null;
		internal ExplorerRangeTypeEnum m_nExplorerRangeType = ExplorerRangeTypeEnum.None;
		/// <summary>
		/// The stored range may differ from what was assigned: an ExplorerItem, Record or int
		/// becomes a Pool, and the Range getter returns that Pool.
		/// </summary>
		internal object m_pRange = null;
		internal RangeTypeEnum m_nRangeType = RangeTypeEnum.None;

		public ReportContext()
		{
			m_pContext = (LDE.ReportContext)LimeInterop.CreateObjectNV("LDE.ReportContext");
		}

		public string ChartFileName
		{
			get 
			{
				return GetProperty("sysprop__chartfilename", "").ToString();
			}
			set 
			{
				SetProperty("sysprop__chartfilename", value);
			}
		}

		public virtual Class Class
		{
			get 
			{ 
				return LimeInterop.Cache.AddRef(m_pContext.Class) as Class;
			}
			set 
			{ 
				m_pContext.Class = LimeInterop.Cache.AddRef(value) as Class;
			}
		}

		public string FileName
		{
			get 
			{ 
				return m_pContext.FileName;
			}
			set 
			{ 
				m_pContext.FileName = value;
			}
		}

		public string Name
		{
			get 
			{ 
				return m_pContext.Name;
			}
			set 
			{ 
				m_pContext.Name = value;
			}
		}

		public string PrinterName
		{
			get 
			{
				return m_pContext.PrinterName;
			}
			set 
			{
				m_pContext.PrinterName = value;
			}
		}

		public PrintRangeEnum PrintRange
		{
			get 
			{
				// The default 1 applies when nothing is stored; the value is cast without a range
				// check, so 7 becomes (PrintRangeEnum)7.
				object pOption = GetProperty("sysprop__printrange", 1);
				try 
				{
					return (PrintRangeEnum)Convert.ToInt32(pOption);
				}
				catch 
				{
					// A stored value that Convert.ToInt32 cannot handle, such as a non-numeric
					// string, reads as Pivot.
					return PrintRangeEnum.Pivot;
				}
			}
			set 
			{
				SetProperty("sysprop__printrange",(int)value);
			}
		}

		public object Range
		{
			get { return m_pRange; }
			set 
			{
				if (value != null)
				{
					// The first matching type wins; ints and int arrays must match exactly, so a
					// long or a short throws AddinException.
					if (value is Explorer)
					{
						SetRange(value as Explorer);
						return;
					}
					else if (value is LDE.Filter)
					{
						SetRange(value as LDE.Filter);
						return;
					}
					else if (value is LDE.Pool)
					{
						SetRange(value as LDE.Pool);
						return;
					}
					else if (value is ExplorerItem)
					{
						SetRange(value as ExplorerItem);
						return;
					}
					else if (value is ExplorerItems)
					{
						SetRange(value as ExplorerItems);
						return;
					}
					else if (value is LDE.Record)
					{
						SetRange(value as LDE.Record);
						return;
					}
					else if (value is LDE.Records)
					{
						SetRange(value as LDE.Records);
						return;
					}
					else if (value.GetType() == typeof(int) || value.GetType() == typeof(int[]))
					{
						SetRange(value);
						return;
					}
					else
						throw new AddinException("Invalid arg.");
				}
				// A null value clears m_pRange but leaves m_nRangeType and Class unchanged.
				m_pRange = null;
			}
		}

		public object GetProperty(string sName, object pDefault)
		{
			object pProperty = ((LDE.IReportContext)m_pContext).GetProperty(sName, pDefault);
			// COM objects are passed to LimeInterop.Cache.AddRefNV before they are returned; plain
			// values are returned as they are.
			if (pProperty != null && Marshal.IsComObject(pProperty))
				LimeInterop.Cache.AddRefNV(pProperty);
			return pProperty;
		}

		public void SetProperty(string sName, object pValue)
		{
			m_pContext.SetProperty(sName, pValue);
		}

		protected virtual bool SetRange(Explorer pExplorer)
		{
			// Assigning the explorer already stored returns false and changes nothing; a new
			// explorer resets the explorer range type and filter and takes over its class.
			if (pExplorer != null && (object)pExplorer != m_pRange)
			{
				m_pRange = LimeInterop.Cache.AddRefNV(pExplorer);
				m_nRangeType = RangeTypeEnum.Explorer;
				m_nExplorerRangeType = ExplorerRangeTypeEnum.None;
				m_pExplorerRangeFilter = null;
				this.Class = pExplorer.Class;
				return true;
			}
			return false;
		}

		protected bool SetRange(ExplorerItem pItem)
		{
			LDE.Pool pPool = null; 

			if (pItem != null)
			{
				pPool = LimeInterop.CreateObjectNV("LDE.Pool") as LDE.Pool;
				pPool.Add(pItem.ID);
				this.Class = pItem.Class;
			}
			// A null item gives a null pool, which still goes through SetRange(LDE.Pool) and sets
			// the range type to Pool.
			return SetRange(pPool);
		}

		protected bool SetRange(ExplorerItems pItems)
		{
			LDE.Pool pPool = null;
			ExplorerItem pItem = null;
			if (pItems != null && (pItems.Count) > 0)
			{
				// The items' own Pool is used and the class comes from Item(1); an empty
				// collection gives a null pool.
				pPool = pItems.Pool;
				pItem = LimeInterop.Cache.AddRef(pItems.Item(1)) as ExplorerItem;
				this.Class = pItem.Class;
			}
			return SetRange(pPool);
		}

		protected bool SetRange(LDE.Filter pFilter)
		{
			m_pRange = LimeInterop.Cache.AddRefNV(pFilter);
			m_nRangeType = RangeTypeEnum.Filter;
			return true;
		}

		protected bool SetRange(object pObject)
		{
			LDE.Pool pPool = null;
			System.Type pIntType = null;
			if (pObject != null)
			{
				pIntType = pObject.GetType();
				if (pIntType == typeof(int) || pIntType == typeof(int[]))
				{
					pPool = LimeInterop.CreateObjectNV("LDE.Pool") as LDE.Pool;
					// For example, 42 gives a pool holding 42, and an int[] is passed to Pool.Add
					// whole; Class is not touched here.
					pPool.Add(pObject);
				}
			}
			return SetRange(pPool);
		}

		protected bool SetRange(LDE.Pool pPool)
		{
			m_pRange = LimeInterop.Cache.AddRefNV(pPool);
			m_nRangeType = RangeTypeEnum.Pool;
			return true;
		}

		protected bool SetRange(LDE.Record pRecord)
		{
			LDE.Pool pPool = null;
			if (pRecord != null)
			{
				pPool = LimeInterop.CreateObjectNV("LDE.Pool") as LDE.Pool;
				pPool.Add(pRecord.ID);
				this.Class = pRecord.Class;
			}
			return SetRange(pPool);
		}

		protected bool SetRange(LDE.Records pRecords)
		{
			LDE.Pool pPool = null;
			LDE.Record pRecord = null;
			if (pRecords != null && (pRecords.Count) > 0)
			{
				pPool = pRecords.Pool;
				pRecord = LimeInterop.Cache.AddRef(pRecords.Item(1)) as LDE.Record;
				this.Class = pRecord.Class;
			}
			return SetRange(pPool);
		}
	}
}
