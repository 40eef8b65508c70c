/*
 * Feeds the pivot grid a DataTable built from report records. Requery raises BeforeRequery and
 * refreshes the set of data fields. It re-runs the record query only when the fields changed,
 * Force is set, or Full is set after a paged query came back at its limit. It then always rebuilds
 * the table through Refresh and raises AfterRequery. Paging applies only in Show mode when the
 * refresh mode lacks the Full flag.
 */
using DevExpress.XtraPivotGrid;
using LDE;
using WeltaNex.Reports;
using WeltaNex.Utils;
using System;
using System.Windows.Forms;
using System.Xml;

namespace WeltaNex.Data {
	class PivotGridDataSource : PivotGridDataSourceEval {
		public event EventHandler AfterRequery;
		public event EventHandler BeforeRequery;

		/// <summary>
		/// Counts the rows in the last built table, not the records fetched.
		/// </summary>
		protected int m_nCount = 0;
		protected System.Data.DataTable m_pDataTable = null;
		/// <summary>
		/// Set when a paged query came back at its limit, so records may be missing until a Full
		/// refresh.
		/// </summary>
		protected bool m_bNeedsFullRequery = false;
		protected int m_nPageSize = 0;
		protected int m_nPageSizeOnRequery = 0;
		protected PivotGridControl m_pPivotGrid;
		/// <summary>
		/// Bit flags; Force and Full are tested separately.
		/// </summary>
		protected DataRefreshModeEnum m_nRefreshMode = 0;
		protected ReportModeEnum m_nReportMode = ReportModeEnum.Show;

		public PivotGridDataSource(Context pContext, PivotGridControl pPivotGrid, ReportModeEnum nReportMode) : base(pContext) {
			m_pPivotGrid = pPivotGrid;
			m_nReportMode = nReportMode;
		}

		public override int Count {
			get { return (m_nCount); }
		}

		public override System.Data.DataTable DataTable {
			get { return (m_pDataTable); }
		}

		/// <summary>
		/// For explorer ranges without a lock filter, reports the context's hit count for the
		/// explorer range type instead of the number of loaded records.
		/// </summary>
		public override int FullCount {
			get {
				if (m_pContext.HasLockFilter == false && m_pContext.RangeType == RangeTypeEnum.Explorer) {
					return (m_pContext.GetHitCount(m_pContext.ExplorerRangeType));
				} else if(m_pRecords != null) {
					return (m_pRecords.Count);
				}
				return (0);
			}
		}

		public bool NeedsFullRequery {
			get { return (m_bNeedsFullRequery); }
		}

		/// <summary>
		/// Paging applies only in Show mode. Zero or a negative value means no paging.
		/// </summary>
		public int PageSize {
			get { return (m_nPageSize); }
			set {
				if (value > 0) {
					m_nPageSize = value;
				} else {
					m_nPageSize = 0;
				}
			}
		}

		/// <summary>
		/// Builds a new table from m_pRecords. The previous table is cleared first, so DataTable
		/// stays null after an exception. A record becomes a row only if every fetcher returns
		/// true, and the fetcher loop stops at the first false.
		/// </summary>
		protected void Refresh() {
			LDE.Script pScript = null;
			System.Xml.XmlElement pRecord = null;
			System.Data.DataTable pTable = null;
			System.Data.DataRow pRow = null;
			DataFetchers pFetchers = null;

			TimeAudit pTimeAudit = new TimeAudit("PivotGridDataSource.GetDataSource");
			int nCount = 0;
			int nPageSize = 0;
			bool bRetVal = true;

			try {
				m_nCount = 0;
				m_pDataTable = null;
				pTable = new System.Data.DataTable("data");
				pFetchers = new DataFetchers(m_pReport, m_pPivotGrid.Fields, pTable, true);
				pScript = (LDE.Script)CreateObject("LDE.Script");
				// Example: a PageSize of 500 in Show mode without Full stops after 500 kept rows,
				// not after 500 records.
				if (m_nReportMode == ReportModeEnum.Show && (m_nRefreshMode & DataRefreshModeEnum.Full) != DataRefreshModeEnum.Full) {
					nPageSize = this.m_nPageSize;
				}
				for (int index = 0; index < m_pRecords.Count; index++) {
					pRecord = (XmlElement)m_pRecords[index];
					bRetVal = true;
					pRow = pTable.NewRow();
					// Pumping window messages every 100 records keeps the UI responsive while the
					// table is built.
					if (index % 100 == 0) {
						System.Windows.Forms.Application.DoEvents();
					}
					for (int index2 = 0; index2 < pFetchers.Count && bRetVal; index2++) {
						bRetVal = pFetchers[index2].FetchValue(pRow, pRecord, pScript);
					}
					if (bRetVal == true) {
						pTable.Rows.Add(pRow);
						nCount++;
					}
					if (nPageSize > 0 && nCount == nPageSize) {
						break;
					}
				}
				m_pDataTable = pTable;
				m_nCount = m_pDataTable.Rows.Count;
				pTimeAudit.Stop(true, $"Got {m_nCount.ToString("#,0 rows")}");
			} catch (System.Exception e) {
				pTimeAudit.Failed(e);
				throw e;
			}
		}

		/// <summary>
		/// SetLimeFields runs before the mode is stored and may set m_bNeedsRequery. Refresh runs
		/// even when no query is needed, so a changed page size still takes effect.
		/// </summary>
		public void Requery(DataRefreshModeEnum nRefreshMode) {
			bool bRequery = false;
			if (BeforeRequery != null)
				BeforeRequery(this, new System.EventArgs());
			SetLimeFields();
			m_nRefreshMode = nRefreshMode;
			if (m_bNeedsRequery) {
				bRequery = true;
			} else if ((m_nRefreshMode & DataRefreshModeEnum.Force) == DataRefreshModeEnum.Force) {
				bRequery = true;
			} else if (m_bNeedsFullRequery && ((m_nRefreshMode & DataRefreshModeEnum.Full) == DataRefreshModeEnum.Full)) {
				bRequery = true;
			}
			if (bRequery) {
				RequeryXml();
			}
			Refresh();
			if (AfterRequery != null)
				AfterRequery(this, new System.EventArgs());
		}

		protected void RequeryXml() {
			Query pBrickQuery = null;
			TimeAudit pTimeAudit = new TimeAudit("PivotGridDataSource.Requery");
			int nPageSize = 0;
			try {
				if (m_nReportMode == ReportModeEnum.Show && (m_nRefreshMode & DataRefreshModeEnum.Full) != DataRefreshModeEnum.Full) {
					// Pick any records above page size to be able to get any records with same primary key.
					nPageSize = m_nPageSize + 200; // Extra records added to make sure we don't receive all hits.
				}
				// Example: a PageSize of 500 asks for 700 records, and getting 700 back sets
				// m_bNeedsFullRequery; a later Full refresh passes 0 as the limit.
				pBrickQuery = new Query();
				m_pRecords = pBrickQuery.Open(m_pContext, CreateView(false), nPageSize);
				m_bNeedsRequery = false;
				// When the full query limit comes back, the data may be truncated, so the next
				// Full refresh queries again.
				if (nPageSize != 0 && m_pRecords.Count >= nPageSize) {
					// Need requery if page size of records are returned.
					m_bNeedsFullRequery = true;
				} else {
					m_bNeedsFullRequery = false;
				}
				pTimeAudit.Stop(true, $"Opened {m_pRecords.Count.ToString("#,0")} records.");
			} catch (System.Exception e) {
				pTimeAudit.Failed(e);
				throw e;
			}
		}

		/// <summary>
		/// Takes data fields from all pivot fields, passing false only for one specific user name
		/// compared case-insensitively. A new list that holds a field not in the current one
		/// replaces it and forces a requery. Example: with {a,b,c} held, {a,b} needs no requery but
		/// {a,d} does.
		/// </summary>
		protected override void SetLimeFields() {
			System.Collections.Specialized.StringCollection pLimeFields = null;

			if (string.Compare(LimeInterop.ActiveUser.UserName, "devuser", true) == 0) {
				pLimeFields = m_pReport.Pivot.Fields.GetLimeFields(false);
			} else {
				pLimeFields = m_pReport.Pivot.Fields.GetLimeFields(true);
			}
			if (pLimeFields.Count == 0) {
				throw new WeltaNex.Utils.ResInfoException("Exception.NoDataBindingFields");
			}
			if (m_pLimeFields == null || !AContainsB(m_pLimeFields, pLimeFields)) {
				m_pLimeFields = pLimeFields;
				m_bNeedsRequery = true;
			}
		}

		/// <summary>
		/// This override always throws; only the base class keeps a per-binding field list.
		/// </summary>
		public override void SetLimeFields(string sDataBinding) {
			throw new System.Exception("The method SetLimeFields is only valid for EvalRecords objects.");
		}
	}
}
