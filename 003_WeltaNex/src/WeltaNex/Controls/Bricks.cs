using System;
using WeltaNex.Data;
using WeltaNex.Utils;
using WeltaNex.Reports;

namespace WeltaNex.Controls
{
  /// <summary>
  ///   Represents a container that can hold several bricks.
  /// </summary>
  internal class Bricks
  {
    /// <summary>
    ///   Occurs after the data source has been updated.
    /// </summary>
    public event EventHandler AfterRequery;

    /// <summary>
    ///   Occurs before the data source is updated.
    /// </summary>
    public event EventHandler BeforeRequery;

    private BrickChart m_pChartBrick;
    private BrickPivotGrid m_pPivotGridBrick;
    private Context m_pContext;
    private PivotGridDataSource m_pPivotGridDataSource;
    private Report m_pReport;
    private ReportModeEnum m_nMode = ReportModeEnum.Show;

    /// <summary>
    ///   Class constructor.
    /// </summary>
    public Bricks(Context pContext, ReportModeEnum nMode)
    {
      m_pContext = pContext;
      m_pReport = pContext.Report;

      m_nMode = nMode;
    }

    /// <summary>
    ///   Gets a reference to the chart brick.
    /// </summary>
    public BrickChart ChartBrick
    {
      get
      {
        if (m_pChartBrick == null)
        {
          // The chart is created on demand and shares the pivot grid control and the data source
          // with the pivot brick.
          m_pChartBrick = new BrickChart(this, this.PivotGridDataSource, this.PivotGridBrick.PivotGridControl);
        }

        return m_pChartBrick;
      }
    }

    /// <summary>
    ///   Gets a reference to the context object.
    /// </summary>
    public Context Context
    {
      get
      {
        return m_pContext;
      }
    }

    /// <summary>
    ///   Gets the current report mode.
    /// </summary>
    public ReportModeEnum Mode
    {
      get
      {
        return m_nMode;
      }
    }

    /// <summary>
    ///   Gets a reference to the pivot brick.
    /// </summary>
    public BrickPivotGrid PivotGridBrick
    {
      get
      {
        if (m_pPivotGridBrick == null)
        {
          // The forwarding handlers are attached only once, when the brick is first created, so
          // each requery raises each event once.
          m_pPivotGridBrick = new BrickPivotGrid(this);
          m_pPivotGridBrick.AfterRequery += new EventHandler(OnAfterRequery);
          m_pPivotGridBrick.BeforeRequery += new EventHandler(OnBeforeRequery);
        }

        return m_pPivotGridBrick;
      }
    }

    /// <summary>
    ///   Gets a reference to the pivot data source.
    /// </summary>
    public PivotGridDataSource PivotGridDataSource
    {
      get
      {
        if (m_pPivotGridDataSource == null)
        {
          // Creating the data source first creates the pivot brick, which needs this container's
          // report.
          m_pPivotGridDataSource = new PivotGridDataSource(m_pContext, this.PivotGridBrick.PivotGridControl, m_nMode);
        }

        return m_pPivotGridDataSource;
      }
    }

    /// <summary>
    ///   Gets a reference to the report object.
    /// </summary>
    public Report Report
    {
      get
      {
        return m_pReport;
      }
    }

    /// <summary>
    ///   Handles the AfterRequery event.
    /// </summary>
    private void OnAfterRequery(object sender, EventArgs e)
    {
      if (AfterRequery != null)
      {
        AfterRequery(this, e);
      }
    }

    /// <summary>
    ///   Handles the BeforeRequery event.
    /// </summary>
    private void OnBeforeRequery(object sender, EventArgs e)
    {
      if (BeforeRequery != null)
      {
        BeforeRequery(this, e);
      }
    }

    /// <summary>
    ///   Updates the data source based on the specified mode.
    /// </summary>
    public void Requery(DataRefreshModeEnum nMode)
    {
      // The pivot grid is always reloaded first; the chart is refreshed only if it has already
      // been created, since it reads the pivot data.
      this.PivotGridBrick.Requery(nMode);

      if (this.m_pChartBrick != null)
      {
        this.m_pChartBrick.Requery(DataRefreshModeEnum.Default);
      }
    }

    /// <summary>
    ///   Saves the bricks.
    /// </summary>
    public void Save()
    {
      // Only bricks that have been created are saved; the others leave the report's stored layout
      // untouched.
      if (m_pPivotGridBrick != null)
      {
        m_pPivotGridBrick.Save();
      }

      if (m_pChartBrick != null)
      {
        m_pChartBrick.Save();
      }
    }
  }
}
