/*
 * Wraps a DevExpress pivot grid for one report. It builds the grid's fields from the report's
 * pivot definition and restores their stored layout XML, fills the grid from the owner's shared
 * data source on Requery, and writes the layout back into the report on Save. The owning Bricks
 * object supplies the report, mode, context and data source, and the constructor reads that report
 * right away. At the start of each grid refresh, OnBeginRefresh resets formatters and bound column
 * names and rebuilds a comparer table per field. OnCustomFieldSort then reads that table while the
 * grid sorts. In edit mode, a change to a field's width marks the report as modified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPivotGrid;
using WeltaNex.Data;
using WeltaNex.Utils;
using WeltaNex.Reports;
using WeltaNex.Interfaces;
using WeltaNex.EditableControls;

namespace WeltaNex.Controls
{
  /// <summary>
  ///   Represents the pivottable brick.
  /// </summary>
  internal class BrickPivotGrid : IBrick
  {
    /// <summary>
    /// Keyed by grid field. It holds entries only for fields whose CustomComparer exposes a
    /// non-null Comparer. It stays null until the first such field is seen and is cleared at the
    /// start of every refresh.
    /// </summary>
    private Dictionary<PivotGridField, CustomComparer> m_pComparerList;
    private Bricks m_pOwner;
    private PivotGridControl m_pPivotGridControl;
    /// <summary>
    /// Created lazily by the Previewer property. While it is null, Requery leaves the refresh mode
    /// as given and RefreshPreview does nothing.
    /// </summary>
    private PivotGridPreviewer m_pPreviewer;

    /// <summary>
    ///   Occurs after the data source has been updated.
    /// </summary>
    public event EventHandler AfterRequery;
    
    /// <summary>
    ///   Occurs before the data source is updated.
    /// </summary>
    public event EventHandler BeforeRequery;

    /// <summary>
    ///   Class constructor.
    /// </summary>
    public BrickPivotGrid(Bricks pOwner)
    {
      m_pOwner = pOwner;

      // The control is built at once, so the owner's report and pivot definition must already be
      // available here.
      CreatePivotGridControl();
    }

    /// <summary>
    ///   Gets a reference to the data source.
    /// </summary>
    public IBrickDataSource DataSource
    {
      get
      {
        return m_pOwner.PivotGridDataSource;
      }
    }

    /// <summary>
    ///   Gets the report mode.
    /// </summary>
    public ReportModeEnum Mode
    {
      get
      {
        return m_pOwner.Mode;
      }
    }

    /// <summary>
    ///   Gets a reference to the pivot grid control.
    /// </summary>
    public PivotGridControl PivotGridControl
    {
      get
      {
        // This recreates the control after Terminate has nulled it, and the new instance loads the
        // report's stored layout again.
        if (m_pPivotGridControl == null)
        {
          CreatePivotGridControl();
        }

        return m_pPivotGridControl;
      }
    }

    /// <summary>
    ///   Gets the preview control.
    /// </summary>
    public PreviewerBase Previewer
    {
      get
      {
        if (m_pPreviewer == null)
        {
          // Built once, around the current pivot control. From then on every Requery is forced to
          // a full refresh.
          m_pPreviewer = new PivotGridPreviewer(m_pOwner.Report, PivotGridControl);
        }

        return m_pPreviewer;
      }
    }

    /// <summary>
    ///   Gets a reference to the report object.
    /// </summary>
    public Report Report
    {
      get
      {
        return m_pOwner.Report;
      }
    }

    /// <summary>
    ///   Starts the update of the report.
    /// </summary>
    public void BeginUpdate(bool bClearDataSource)
    {
      // Must be paired with EndUpdate. Both use the field directly, so the control must exist, and
      // after Terminate it is only recreated through the PivotGridControl property.
      m_pPivotGridControl.BeginUpdate();

      if (bClearDataSource)
      {
        // Clearing the source leaves the grid unbound until Requery assigns a new table.
        m_pPivotGridControl.DataSource = null;
      }
    }

    /// <summary>
    ///   Creates the pivot grid control and it's components.
    /// </summary>
    private void CreatePivotGridControl()
    {
      string sTemp = String.Empty;
      PivotGridField pField = null;
      EditableField pEditableField = null;

      try
      {
        m_pPivotGridControl = new PivotGridControl();
        // These options make SaveLayoutToXml in Save write appearance, data settings and visual
        // options, which RestoreLayoutFromXml below reads back.
        m_pPivotGridControl.OptionsLayout.StoreAllOptions = true;
        m_pPivotGridControl.OptionsLayout.StoreAppearance = true;
        m_pPivotGridControl.OptionsLayout.StoreDataSettings = true;
        m_pPivotGridControl.OptionsLayout.StoreVisualOptions = true;

        // New options
        m_pPivotGridControl.OptionsLayout.Columns.RemoveOldColumns = true;
        m_pPivotGridControl.OptionsLayout.Columns.StoreAppearance = true;
        m_pPivotGridControl.OptionsLayout.Columns.StoreLayout = true;
        m_pPivotGridControl.OptionsLayout.Columns.StoreAllOptions = true;

        // With no report fields, no layout is restored and all header printing is switched off.
        // Event handlers are attached in both branches.
        if (m_pOwner.Report.Pivot.Fields.Count > 0)
        {
          foreach (ReportField pReportField in m_pOwner.Report.Pivot.Fields)
          {
            // Each report field becomes one grid field with only its names and caption set. Area,
            // order and formats come from the layout restored below.
            pField = new PivotGridField();
            pField.Name = pReportField.Name;
            pField.FieldName = pReportField.FieldName;
            pField.Caption = pReportField.Caption;

            m_pPivotGridControl.Fields.Add(pField);
          }

          // The report keeps the layout as an XML string, but the control restores from a file.
          // The string is therefore written to a fixed file name in the working folder, and the
          // finally block deletes it.
          sTemp = Path.Combine(LimeInterop.Database.WorkingFolder, "weltanexlayout.xml");

          XmlDocument pDoc = new XmlDocument();
          // LoadXml throws if the stored layout is not well-formed XML. The exception leaves this
          // method, and the finally block still runs.
          pDoc.LoadXml(m_pOwner.Report.Pivot.Layout);
          pDoc.Save(sTemp);

          m_pPivotGridControl.RestoreLayoutFromXml(sTemp);

          foreach (PivotGridField pPivotGridField in m_pPivotGridControl.Fields)
          {
            pEditableField = new EditableField(m_pOwner.Report, m_pOwner.Context, pPivotGridField);
            // Drops any excluded filter values that came with the restored layout.
            pPivotGridField.FilterValues.ValuesExcluded = null;

            if (pEditableField.RawSummaryDisplayType != PivotSummaryDisplayType.Default)
            {
              pEditableField.RawSummaryDisplayType = pEditableField.RawSummaryDisplayType;
            }
          }
        }
        else
        {
          PivotGridOptionsPrint pPrint = m_pPivotGridControl.OptionsPrint;
          pPrint.PrintColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
          pPrint.PrintDataHeaders = DevExpress.Utils.DefaultBoolean.False;
          pPrint.PrintFilterHeaders = DevExpress.Utils.DefaultBoolean.False;
          pPrint.PrintRowHeaders = DevExpress.Utils.DefaultBoolean.False;
        }

        // Handlers are attached only after the layout is restored, so restoring the layout cannot
        // reach OnLayoutChanged.
        m_pPivotGridControl.CustomFieldSort += new PivotGridCustomFieldSortEventHandler(OnCustomFieldSort);
        m_pPivotGridControl.BeginRefresh += new EventHandler(OnBeginRefresh);
        m_pPivotGridControl.EndRefresh += new EventHandler(OnEndRefresh);
        m_pPivotGridControl.FieldWidthChanged += new PivotFieldEventHandler(OnLayoutChanged);
      }
      finally
      {
        // Runs even when building the control or the layout throws. With no report fields, sTemp
        // is still String.Empty here.
        Jalvedor.DeleteFile(sTemp);
      }
    }

    /// <summary>
    ///   Finishes the update of the report.
    /// </summary>
    public void EndUpdate()
    {
      m_pPivotGridControl.EndUpdate();
    }

    /// <summary>
    ///   Handles the BeginRefresh event.
    /// </summary>
    private void OnBeginRefresh(object sender, EventArgs e)
    {
      ReportField pReportField = null;
      string sFieldName = String.Empty;
      CustomComparer pComparer = null;
      Type pType = null;

      try
      {
        // The dictionary is cleared rather than dropped, so a field that lost its comparer has no
        // stale entry left from the previous refresh.
        if (m_pComparerList != null)
        {
          m_pComparerList.Clear();
        }

        foreach (PivotGridField field in m_pPivotGridControl.Fields)
        {
          // The report field is found by the grid field's caption, not its name. Any exception in
          // this loop is caught below, and the remaining fields are then skipped for this refresh.
          pReportField = m_pOwner.Report.Pivot.Fields.Lookup(field.Caption);
          // Type.GetType returns null for a name it cannot resolve. In that case the date check
          // below is false, and the null type goes to CustomFormatter.
          pType = Type.GetType(pReportField.DataType);

          // A CustomFormatter is attached only where the layout set a format string. An empty
          // format string sets Format back to null.
          field.ValueFormat.Format = field.ValueFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;
          field.CellFormat.Format = field.CellFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;
          field.GrandTotalCellFormat.Format = field.GrandTotalCellFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;
          field.TotalCellFormat.Format = field.TotalCellFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;
          field.TotalValueFormat.Format = field.TotalValueFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;
          field.ValueFormat.Format = field.ValueFormat.FormatString.Length > 0 ? new CustomFormatter(pType) : null;

          sFieldName = pReportField.FieldName;

          // A date field in the data area that has a value format binds to RawValueFieldName
          // instead of FieldName. For example, when such a field is moved out of the data area,
          // the next refresh binds it to FieldName again.
          if (typeof(System.DateTime) == Type.GetType(pReportField.DataType) &&
            PivotArea.DataArea == field.Area &&
            pReportField.ValueFormat.Length > 0)
          {
            sFieldName = pReportField.RawValueFieldName;
          }
          
          // The column name is reassigned only when it differs. The comparison is case-sensitive.
          if (string.Compare(field.FieldName, sFieldName) != 0)
          {
            field.FieldName = sFieldName;
          }

          // A field whose comparer has no Comparer keeps its current sort mode and gets no entry,
          // so OnCustomFieldSort leaves it alone.
          pComparer = new CustomComparer(pReportField);
          if (pComparer.Comparer != null)
          {
            if (m_pComparerList == null)
            {
              m_pComparerList = new Dictionary<PivotGridField, CustomComparer>();
            }

            // Add would throw on a duplicate key, but the table was cleared above and each grid
            // field is visited once.
            m_pComparerList.Add(field, pComparer);

            field.SortMode = PivotSortMode.Custom;
          }
        }
      }
      catch (Exception pException)
      {
        Jalvedor.DebugPrint(pException);
      }
    }

    /// <summary>
    ///   Occurs when the source of the data has been changed.
    /// </summary>
    private void OnDataSourceChanged(object sender, EventArgs e)
    {
      if (m_pPivotGridControl != null)
      {
        DataTable pTable = m_pPivotGridControl.DataSource as DataTable;
        try
        {
          if (pTable != null && m_pPivotGridControl.Fields.Count > 0)
          {
            if (pTable.Columns.Count > 0)
            {
              foreach (PivotGridField pPivotGridField in m_pPivotGridControl.Fields)
              {
                if (!pTable.Columns.Contains(pPivotGridField.FieldName))
                {
                  throw new Exception(String.Format("Fältet {0} ({1}) finns inte i datakällan.", pPivotGridField.FieldName, pPivotGridField.Caption));
                }
              }
            }
          }
        }
        catch (Exception pException)
        {
          AddinLocalizer.ShowError(pException);
        }
      }
    }

    /// <summary>
    ///   Handles the EndRefresh event.
    /// </summary>
    private void OnEndRefresh(object sender, EventArgs e)
    {
      // The preview is refreshed here only when the grid has no data source. After a normal
      // Requery, RefreshPreview handles the preview instead.
      if (m_pPreviewer != null)
      {
        if (m_pPivotGridControl.DataSource == null)
        {
          m_pPreviewer.Refresh();
        }
      }
    }

    /// <summary>
    ///   Occurs when comparing two values.
    /// </summary>
    private void OnCustomFieldSort(object sender, PivotGridCustomFieldSortEventArgs e)
    {
      CustomComparer pComparer = null;
      CustomCompareArgs pCustomCompareArgs = null;

      try
      {
        // A field without an entry is left unhandled, and the grid keeps its own ordering for it.
        if (m_pComparerList != null && m_pComparerList.ContainsKey(e.Field))
        {
          pComparer = m_pComparerList[e.Field];

          if (pComparer != null)
          {
            pCustomCompareArgs = new CustomCompareArgs(e);
            // The comparer receives the bound DataTable, or null if the source is some other type.
            pComparer.Compare(pCustomCompareArgs, m_pPivotGridControl.DataSource as DataTable);

            // The outcome is copied back so the grid uses the comparer's decision and result.
            e.Handled = pCustomCompareArgs.Handled;
            e.Result = pCustomCompareArgs.Result;
          }
        }
      }
      catch (Exception pException)
      {
        Jalvedor.DebugPrint(pException);
      }
    }

    /// <summary>
    ///   Invoked when the layout of the fields have been updated.
    /// </summary>
    private void OnLayoutChanged(object sender, EventArgs e)
    {
      // Width changes count as edits only in edit mode. In show mode the report is not flagged.
      if (m_pOwner.Mode == ReportModeEnum.Edit)
      {
        m_pOwner.Report.Modified = true;
      }
    }

    /// <summary>
    ///   Refreshes the preview component.
    /// </summary>
    public void RefreshPreview()
    {
      // Does nothing until the Previewer property has created a previewer.
      if (m_pPreviewer != null)
      {
        m_pPreviewer.Refresh();
      }
    }

    /// <summary>
    ///   Updates the data source based on the specified mode.
    /// </summary>
    public void Requery(DataRefreshModeEnum nMode)
    {
      PivotGridDataSource pDataSource = null;
      // The audit is stopped on success, or marked as failed before the exception is rethrown.
      TimeAudit pAudit = new TimeAudit("BrickPivotGrid.Requery");

      try
      {
        pDataSource = m_pOwner.PivotGridDataSource;

        if (m_pPreviewer != null)
        {
          m_pPreviewer.SuspendEvents();

          // With a previewer, the Full flag is always added. A mode without Full becomes mode |
          // Full, and a mode that already has it stays the same.
          if ((nMode & DataRefreshModeEnum.Full) != DataRefreshModeEnum.Full)
          {
            nMode |= DataRefreshModeEnum.Full;
          }
        }

        if (BeforeRequery != null)
        {
          BeforeRequery(this, new System.EventArgs());
        }

        // A grid with no fields skips the data load but still raises both events and refreshes the
        // preview.
        if (m_pPivotGridControl.Fields.Count > 0)
        {
          // The grid is unbound while the source reloads, then bound to the source's DataTable.
          m_pPivotGridControl.DataSource = null;

          if (Mode == ReportModeEnum.Edit)
          {
            // Edit mode sets a fixed page size before requerying. Show mode keeps whatever page
            // size the source already has.
            pDataSource.PageSize = Jalvedor.cEditPageSize;

            pDataSource.Requery(nMode);
          }
          else
          {
            pDataSource.Requery(nMode);
          }

          m_pPivotGridControl.DataSource = pDataSource.DataTable;
        }

        if (AfterRequery != null)
        {
          AfterRequery(this, new EventArgs());
        }

        pAudit.Stop(true);
        // The preview refreshes after the AfterRequery handlers have run.
        RefreshPreview();
      }
      catch (Exception pException)
      {
        pAudit.Failed(pException);
        throw pException;
      }
    }

    /// <summary>
    ///   Saves the current layout.
    /// </summary>
    public void Save()
    {
      XmlDocument pDoc = null;
      string sTemp = String.Empty;

      if (m_pPivotGridControl != null)
      {
        // A layout with no fields is rejected before any file is written.
        if (m_pPivotGridControl.Fields.Count == 0)
        {
          throw new ResInfoException("Exception.ReportHasNoFields");
        }

        try
        {
          // Mirrors the restore step: the control saves to a file, and the file is read into an
          // XmlDocument so its OuterXml can be stored as the report's layout string.
          sTemp = Path.Combine(LimeInterop.Database.WorkingFolder, "weltanexlayout.xml");
          m_pPivotGridControl.SaveLayoutToXml(sTemp);

          pDoc = new XmlDocument();
          pDoc.Load(sTemp);

          m_pOwner.Report.Pivot.Layout = pDoc.OuterXml;
        }
        finally
        {
          // The temporary file is removed even if saving or loading it fails.
          Jalvedor.DeleteFile(sTemp);
        }
      }
    }

    /// <summary>
    ///   Performes the termination.
    /// </summary>
    public void Terminate()
    {
      // After this call the PivotGridControl property builds a fresh control, but BeginUpdate,
      // EndUpdate and Requery use the field as it is.
      if (m_pPreviewer != null)
      {
        m_pPreviewer.Terminate();
      }

      m_pPreviewer = null;
      m_pPivotGridControl = null;
    }

  }
}
