/*
 * Fixes the chart type to a full stacked area chart and shows its values as shares of a whole. The
 * Y axis and the point labels are formatted as percentages with no decimals, the axis is capped at
 * 1 and gridlines are spaced 0.1 apart.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;

using WeltaNex.Controls;

namespace WeltaNex.Charts
{
	/// <summary>
	/// Summary description for FullStackedAreaChart.
	/// </summary>
	class FullStackedAreaChart : XYDiagramChart
	{
		private IContainer components = null;

		#region Constructors, disposers etc.
		
		public FullStackedAreaChart(BrickChart pChartBrick) : base(pChartBrick)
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
				return ViewType.FullStackedArea;
			}
		}

		#endregion
	
		#region Methods

		protected override void RefreshDiagram()
		{
			XYDiagram pDia = Diagram;
			
			// Diagram can be null, and then the axis is left unchanged.
			if (null != pDia) 
			{
				// Values run from 0 to 1, so a spacing of 0.1 gives ten gridlines, each marking 10
				// percent.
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
				// With precision 0 a value of 0.256 is shown as 26%.
				s.PointOptions.ValueNumericOptions.Format = NumericFormat.Percent;
				s.PointOptions.ValueNumericOptions.Precision = 0;
			}
		}
			#endregion
	}
}
