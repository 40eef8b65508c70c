/*
 * Fixes the chart type to a full stacked bar chart whose bars show shares of a whole. The Y axis
 * stops at 1 with gridlines every 0.1, and both the axis and the point labels use percentages with
 * no decimals.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraCharts;

using WeltaNex.Controls;

namespace WeltaNex.Charts
{
	/// <summary>
	/// Summary description for FullStackedBarChart.
	/// </summary>
	class FullStackedBarChart : XYDiagramChart
	{
		private IContainer components = null;

		#region Constructors, disposers etc.

		public FullStackedBarChart(BrickChart pChartBrick) : base(pChartBrick)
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
	
		public override ViewType ViewType
		{
			get
			{
				return ViewType.FullStackedBar;
			}
		}

		#endregion
	
		#region Methods

		protected override void RefreshDiagram()
		{
			XYDiagram pDia = Diagram;
			
			// A null Diagram leaves the axis unchanged.
			if (null != pDia) 
			{
				// Each 0.1 step is 10 percent, so the axis from 0 to 1 shows ten gridlines up to
				// 100%.
				pDia.AxisY.GridSpacing = 0.1;
				pDia.AxisY.Range.MaxValue = 1;
				
				pDia.AxisY.NumericOptions.Format = NumericFormat.Percent;
				pDia.AxisY.NumericOptions.Precision = 0;
			}
		}

		protected override void RefreshSeries()
		{
			foreach (Series s in ctlChart.Series) 
			{
				// With zero decimals a value of 0.5 is shown as 50%.
				s.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
				s.PointOptions.ValueNumericOptions.Precision = 0;
			}
		}
			#endregion
	}
}
