using WeltaNex.Data;
using WeltaNex.Reports;
using WeltaNex.Utils;
using WeltaNex.Charts;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrintingLinks;

namespace WeltaNex.Controls
{
  /// <summary>
  ///   Contains a preview component to display chart reports.
  /// </summary>
  internal class ChartPreviewer : PreviewerBase
  {
    private ChartBase m_pChart;

    /// <summary>
    ///   Class constructor.
    /// </summary>
    public ChartPreviewer(Report pReport, ChartBase pChart) : base(pReport, pReport.Chart, null)
    {
      m_pChart = pChart;

      if (m_pChart != null)
      {
        // SetComponent is given the chart control here rather than a link, so the override below
        // is not the one that is called.
        SetComponent(m_pChart.ChartControl);
      }
    }

    /// <summary>
    ///   Assigns the specified chart object to the preview control.
    /// </summary>
    public void SetChart(ChartBase pChart)
    {
      // Assigning the same chart again does nothing; a new chart must not be null, since its
      // control is read directly.
      if (m_pChart != pChart)
      {
        m_pChart = pChart;
        SetComponent(pChart.ChartControl);
      }
    }

    /// <summary>
    ///   Overrides the set method of the component.
    /// </summary>
    public override void SetComponent(PrintableComponentLink pLink)
    {
      if (m_pChart != null)
      {
        // The print size mode is taken from the report's chart settings each time the link is
        // bound.
        m_pChart.ChartControl.OptionsPrint.SizeMode = base.Report.Chart.SizeMode;
        pLink.Component = m_pChart.ChartControl;
      }
      else
      {
        pLink.Component = null;
      }
    }
  }
}
