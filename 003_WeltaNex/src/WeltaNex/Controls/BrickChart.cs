/*
 * Lazily builds and caches one chart per DevExpress view type over a pivot grid's data, and keeps
 * a previewer and requery events in step with whichever chart is active. The owner's report
 * provides the default view type and the mode. A removed control on the pivot grid forces a
 * requery. Terminate detaches from the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;
using WeltaNex.Charts;
using WeltaNex.Data;
using WeltaNex.Interfaces;
using WeltaNex.Reports;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
	internal class BrickChart : IBrick
	{
		/// <summary>
		/// Builds the pivot analyzer and chart data source from the owner's report and the same
		/// pivot grid, then starts listening for controls removed from that grid.
		/// </summary>
		public BrickChart(Bricks pOwner, PivotGridDataSource pPivotGridDataSource, PivotGridControl pPivotGridControl)
		{
			// Constructor(s)
			m_pOwner = pOwner;

			// Initialize the object's properties
			m_pPivotGridAnalyzer = new PivotGridAnalyzer(m_pOwner.Report, pPivotGridControl);
			m_pDataSource = new ChartDataSource(m_pOwner.Report, pPivotGridDataSource, pPivotGridControl);

			// Watch for controls being removed from the PivotGridControl
			m_pPivotGridControl = pPivotGridControl;

			// The delegate is kept in a field so Terminate can unsubscribe the exact instance that
			// was added here.
			m_pPivotGridControl.ControlRemoved += (_controlRemovedEventHandler = new ControlEventHandler(OnPivotGridControlRemoved));
		}

		public ChartBase Chart
		{
			get {
				// With no active chart yet, reading Chart creates, activates and caches one for
				// the report's configured view type. A read therefore has side effects.
				if (m_pActiveChart == null) {
					return CreateChart(m_pOwner.Report.Chart.ViewType);
				}

				return m_pActiveChart;
			}
		}

		public IBrickDataSource DataSource
		{
			get { return m_pDataSource; }
		}

		public ReportModeEnum Mode
		{
			// IBrick implementation (property)
			get { return m_pOwner.Mode; }
		}

		public PivotGridAnalyzer PivotGridAnalyzer
		{
			// IBrick implementation (property)
			get { return m_pPivotGridAnalyzer; }
		}

		public PreviewerBase Previewer
		{
			// IBrick implementation (property)
			get {
				// The previewer is created once, around whatever chart is active at that moment.
				// CreateChart later rebinds it through SetChart when the active chart changes.
				if (m_pPreviewer == null) {
					m_pPreviewer = new ChartPreviewer(m_pOwner.Report, m_pActiveChart);
				}
				return m_pPreviewer;
			}
		}

		public Report Report
		{
			// IBrick implementation (property)
			get { return m_pOwner.Report; }
		}

		/// <summary>
		/// The result comes from one of three paths: the active chart if it already has this view
		/// type, a cached instance, or a newly built and activated chart. Whichever is chosen
		/// becomes the active chart and is pushed into the previewer.
		/// </summary>
		public ChartBase CreateChart(ViewType nViewType)
		{
			ChartBase pChart = null;

			// Fast path: the same view type returns at once, without touching the cache or the
			// previewer.
			if ((m_pActiveChart != null) && (m_pActiveChart.ViewType == nViewType)) {
				return m_pActiveChart;
			}

			// Get or create the desired chart instance
			if (m_pCharts.ContainsKey(nViewType)) {
				// A cached chart is reused as is. ActivateChart runs only when an instance is
				// first built, so it runs once per view type.
				m_pActiveChart = m_pCharts[nViewType];
			} else {
				switch(nViewType) {
					case ViewType.StackedBar:
						pChart = new StackedBarChart(this);
						break;

					case ViewType.FullStackedBar:
						pChart = new FullStackedBarChart(this);
						break;

					case ViewType.ManhattanBar:
						pChart = new ManhattanBarChart(this);
						break;

					case ViewType.Point:
						pChart = new PointChart(this);
						break;

					case ViewType.Line:
						pChart = new LineChart(this);
						break;

					case ViewType.StepLine:
						pChart = new StepLineChart(this);
						break;

					case ViewType.Line3D:
						pChart = new Line3DChart(this);
						break;

					case ViewType.StepLine3D:
						pChart = new StepLine3DChart(this);
						break;

					case ViewType.Area:
						pChart = new AreaChart(this);
						break;

					case ViewType.StackedArea:
						pChart = new StackedAreaChart(this);
						break;

					case ViewType.FullStackedArea:
						pChart = new FullStackedAreaChart(this);
						break;

					case ViewType.Pie:
						pChart = new PieChart(this);
						break;

					case ViewType.Pie3D:
						pChart = new Pie3DChart(this);
						break;

					case ViewType.Stock:
						pChart = new StockChart(this);
						break;

					case ViewType.CandleStick:
						pChart = new CandleStickChart(this);
						break;

					case ViewType.RangeBar:
						pChart = new RangeBarChart(this);
						break;

					case ViewType.SideBySideRangeBar:
						pChart = new SideBySideRangeBarChart(this);
						break;

					case ViewType.Gantt:
						pChart = new GanttChart(this);
						break;

					case ViewType.SideBySideGantt:
						pChart = new SideBySideGanttChart(this);
						break;

					// View types not listed above, including Bar, get a BarChart. The cache is
					// keyed by the requested view type, so two different unlisted types each get
					// their own BarChart instance.
					default:
						pChart = new BarChart(this);
						break;
				}

				if (pChart != null) {
					pChart.ActivateChart();
					m_pActiveChart = pChart;

					// Check/add to cache
					if (!m_pCharts.ContainsKey(nViewType)) {
						m_pCharts.Add(nViewType, pChart);
					}
				}
			}

			// Verify the previewer has been assigned
			if (m_pPreviewer != null) {
				// Set the right chart in the previewer
				m_pPreviewer.SetChart(m_pActiveChart);
			}

			return m_pActiveChart;
		}

		/// <summary>
		/// Any control removed from the pivot grid triggers a forced requery. Force also builds a
		/// chart if none exists yet.
		/// </summary>
		private void OnPivotGridControlRemoved(object sender, ControlEventArgs e)
		{
			if (m_pPivotGridControl != null) {
				Requery(DataRefreshModeEnum.Force);
			}
		}

		public void RefreshPreview()
		{
			// IBrick implementation (method)
			if (m_pPreviewer != null) {
				m_pPreviewer.Refresh();
			}
		}

		/// <summary>
		/// When no chart exists, Force builds one first. Without Force nothing happens and no
		/// events fire. With a chart, the order is fixed: BeforeRequery, chart refresh, previewer
		/// refresh, then AfterRequery.
		/// </summary>
		public void Requery(DataRefreshModeEnum nMode)
		{
			// IBrick implementation (method)
			if ((m_pActiveChart == null) &&
				((nMode & DataRefreshModeEnum.Force) == DataRefreshModeEnum.Force)) {
				CreateChart(m_pOwner.Report.Chart.ViewType);
			}

			if (m_pActiveChart != null) {
				if (BeforeRequery != null) {
					BeforeRequery(this, new EventArgs());
				}

				// Requery and refresh the chart
				m_pActiveChart.Refresh();

				// Refresh the previewer
				if (m_pPreviewer != null) {
					m_pPreviewer.Refresh();
				}

				if (AfterRequery != null) {
					AfterRequery(this, new EventArgs());
				}
			}
		}

		public void Save()
		{
			// IBrick implementation (method)
			if (m_pActiveChart != null) {
				m_pActiveChart.Save();
			}
		}

		/// <summary>
		/// Clearing of the grid, analyzer and data source happens only while the pivot grid
		/// reference is still set. Once it is nulled, later calls skip that block.
		/// </summary>
		public void Terminate()
		{
			// IBrick implementation (method)
			if (m_pPreviewer != null) {
				m_pPreviewer.Terminate();
			}

			if (m_pPivotGridControl != null) {
				// Stop watching for the PivotGridControl
				if (_controlRemovedEventHandler != null) {
					m_pPivotGridControl.ControlRemoved -= _controlRemovedEventHandler;
				}
				_controlRemovedEventHandler = null;

				m_pPivotGridControl = null;
				m_pPivotGridAnalyzer = null;
				m_pDataSource = null;
			}
		}

		// IBrick implementation (events)
		public event EventHandler AfterRequery;
		public event EventHandler BeforeRequery;

		// Private local variables
		private Dictionary<ViewType, ChartBase> m_pCharts = new Dictionary<ViewType, ChartBase>();
		private ControlEventHandler _controlRemovedEventHandler;
		/// <summary>
		/// The chart that Chart, Save, Requery and the previewer operate on. It is null until the
		/// first CreateChart.
		/// </summary>
		private ChartBase m_pActiveChart;
		private ChartDataSource m_pDataSource;
		private Bricks m_pOwner;
		private PivotGridAnalyzer m_pPivotGridAnalyzer;
		private PivotGridControl m_pPivotGridControl;
		private ChartPreviewer m_pPreviewer;
	}
}
