/*
 * Builds the series for a flat pie chart and adjusts their labels after each refresh.
 * CreatePrimarySeries turns the chart data source into Series of ViewType Pie on ctlChart. It
 * makes one series per data series when both the legend and X axis fields are set, and otherwise
 * uses just the first one. Refreshed then walks every series on the control, puts the labels in
 * two columns showing argument and value, and formats the values as percentages without decimals.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using WeltaNex.Utils;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Reports;

namespace WeltaNex.Charts
{
    internal class PieChart : ChartBase
    {
        public PieChart(BrickChart pChartBrick)
            : base(pChartBrick)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }
        #region Properties

        /// <summary>
        /// Null whenever the control's diagram is not a SimpleDiagram, since the as cast does not
        /// throw.
        /// </summary>
        public SimpleDiagram Diagram => ctlChart.Diagram as SimpleDiagram;

        public override ViewType ViewType => ViewType.Pie;

        #endregion
        #region Protected Methods       

        protected override void CreatePrimarySeries(ChartSeriesDataSource pDataSource, ReportChart pChart)
        {
            Series vSeries = null;
            SeriesPoint vPoint = null;
            // With no data series nothing is added, and Refreshed then has no series to format.
            if (pDataSource.Series != null
                && pDataSource.Series.Length > 0)
            {
                // Both fields must be set to chart every data series; otherwise only Series[0] is
                // used and the rest are ignored.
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
                    // Empty series are skipped, so a data source whose only series has no points
                    // yields a chart without series.
                    if (vSeries.Points.Count > 0)
                    {
                        ctlChart.Series.Add(vSeries);
                    }
                }
            }
        }


        /// <summary>
        /// Runs over every series on the control, not only those created by CreatePrimarySeries,
        /// and casts each label and set of point options to the pie types.
        /// </summary>
        protected override void Refreshed()
        {
            foreach (Series vChild in ctlChart.Series)
            {
                (vChild.Label as PieSeriesLabel).Position = PieSeriesLabelPosition.TwoColumns;
                (vChild.PointOptions as PiePointOptions).PointView = PointView.ArgumentAndValues;
                (vChild.PointOptions as PiePointOptions).ValueNumericOptions.Format = NumericFormat.Percent;
                (vChild.PointOptions as PiePointOptions).ValueNumericOptions.Precision = 0;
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
            // Disposes the designer container only on explicit disposal, then lets the base
            // release the rest.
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
