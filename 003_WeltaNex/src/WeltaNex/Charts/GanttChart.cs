/*
 * Fixes the chart type to a Gantt chart and otherwise behaves like its base class.
 */
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;

using WeltaNex.Controls;

namespace WeltaNex.Charts
{
	/// <summary>
	/// Summary description for GanttChart.
	/// </summary>
	class GanttChart : XYDiagramChart
	{
		private IContainer components = null;

		#region Constructors, disposers etc.
		
		public GanttChart(BrickChart pChartBrick) : base(pChartBrick)
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}
		
		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}

		#endregion
	
		#region Properties
	
		/// <summary>
		/// ChartBase reads this value when it builds series and saves layouts, so layouts saved
		/// here are reloaded only into a Gantt chart.
		/// </summary>
		public override ViewType ViewType
		{
			get
			{
				return ViewType.Gantt;
			}
		}

		#endregion
	}
}
