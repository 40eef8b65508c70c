/*
 * Builds the series for a three-dimensional pie chart on top of ChartBase. CreatePrimarySeries
 * turns the chart data source into DevExpress Series of ViewType Pie3D and adds them to ctlChart.
 * Whether it creates one series per data series or only one depends on the report chart's legend
 * and X axis fields. The designer code sets up the component container and disposes of it.
 */
using DevExpress.XtraCharts;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Reports;
using System.ComponentModel;

namespace WeltaNex.Charts
{
    internal class Pie3DChart : ChartBase
    {
        public Pie3DChart(BrickChart pChartBrick)
            : base(pChartBrick)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        #region Properties

        /// <summary>
        /// Null when the control's diagram is not a SimpleDiagram3D, since the as cast does not
        /// throw.
        /// </summary>
        protected SimpleDiagram3D Diagram => ctlChart.Diagram as SimpleDiagram3D;

        /// <summary>
        /// Every Series created below takes this view type, so the points render as 3D pie slices.
        /// </summary>
        public override ViewType ViewType => ViewType.Pie3D;

        #endregion
        #region Protected Methods
        protected override void CreatePrimarySeries(ChartSeriesDataSource pDataSource, ReportChart pChart)
        {
            Series vSeries = null;
            SeriesPoint vPoint = null;
            // A null or empty Series array leaves the chart without series.
            if (pDataSource.Series != null
                && pDataSource.Series.Length > 0)
            {
                // Each data series becomes its own pie only when both the legend field and the X
                // axis field are set; otherwise only the first data series is charted and any
                // others are ignored.
                if (pChart.LegendField != null
                    && pChart.AxisXField != null)
                {
                    foreach (ChartSeriesData vData in pDataSource.Series)
                    {
                        vSeries = new Series(vData.Name, ViewType);
                        foreach (ChartSeriesPointData vPointData in vData.Points)
                        {
                            vPoint = new SeriesPoint(vPointData.ArgumentText, vPointData.ValueAsDouble);
                            vSeries.Points.Add(vPoint);
                        }
                        // A series with no points is dropped rather than added as an empty pie.
                        if (vSeries.Points.Count > 0)
                        {
                            ctlChart.Series.Add(vSeries);
                        }
                    }
                }
                else
                {
                    vSeries = new Series(pDataSource.Series[0].Name, ViewType);
                    foreach (ChartSeriesPointData vData in pDataSource.Series[0].Points)
                    {
                        vPoint = new SeriesPoint(vData.ArgumentText, vData.ValueAsDouble);
                        vSeries.Points.Add(vPoint);
                    }
                    if (vSeries.Points.Count > 0)
                    {
                        ctlChart.Series.Add(vSeries);
                    }
                }
            }
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container exists only after InitializeComponent and is released only on explicit
            // disposal, not when disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
