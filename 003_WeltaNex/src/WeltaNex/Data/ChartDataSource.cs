using System.Data;
using DevExpress.XtraPivotGrid;
using WeltaNex.Interfaces;
using WeltaNex.Reports;

namespace WeltaNex.Data
{
	/// <summary>
	/// The chart's data: the rows the pivot grid's data source fetched, read together with the
	/// pivot grid's fields (their data columns and summary types).
	/// </summary>
	internal class ChartDataSource : IBrickDataSource
	{
		private readonly Report m_pReport;
		private readonly PivotGridDataSource m_pDataSource;
		private readonly PivotGridControl m_pPivotGrid;

		public ChartDataSource(Report pReport, PivotGridDataSource pDataSource, PivotGridControl pPivotGrid)
		{
			m_pReport = pReport;
			m_pDataSource = pDataSource;
			m_pPivotGrid = pPivotGrid;
		}

		public Context Context
		{
			get { return m_pDataSource.Context; }
		}

		public int Count
		{
			get { return m_pDataSource.Count; }
		}

		public DataTable DataTable
		{
			get { return m_pDataSource.DataTable; }
		}

		public int FullCount
		{
			get { return m_pDataSource.FullCount; }
		}

		public PivotGridControl PivotGrid
		{
			get { return m_pPivotGrid; }
		}

		public Report Report
		{
			get { return m_pReport; }
		}

		/// <summary>
		/// The pivot grid field that shows the report field, or null.
		/// </summary>
		public PivotGridField GetPivotField(ReportField pField)
		{
			if (pField == null)
				return null;
			foreach (PivotGridField pPivotField in m_pPivotGrid.Fields)
			{
				if (string.Compare(pPivotField.Name, pField.Name) == 0)
					return pPivotField;
			}
			return null;
		}
	}
}
