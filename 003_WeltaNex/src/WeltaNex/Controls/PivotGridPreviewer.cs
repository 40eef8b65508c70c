/*
 * Routes the pivot grid's end-of-refresh, layout, field area, field width and expand or collapse
 * events to the inherited OnRefreshDocument handler, so any such change triggers it.
 */
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using WeltaNex.Reports;

namespace WeltaNex.Controls
{
	internal class PivotGridPreviewer : PreviewerBase
	{
		private PivotGridControl m_pPivotGrid;

		public PivotGridPreviewer(Report pReport, PivotGridControl pPivotGrid) : base(pReport, pReport.Pivot,
			pPivotGrid)
		{
			m_pPivotGrid = pPivotGrid;
			// These handlers are attached here and never detached in this class.
			m_pPivotGrid.EndRefresh += OnRefreshDocument;
			m_pPivotGrid.FieldAreaChanged += OnRefreshDocument;
			m_pPivotGrid.FieldValueCollapsed += OnRefreshDocument;
			m_pPivotGrid.FieldValueExpanded += OnRefreshDocument;
			m_pPivotGrid.FieldWidthChanged += OnRefreshDocument;
			((Control)m_pPivotGrid).Layout += OnRefreshDocument;
		}
	}
}
