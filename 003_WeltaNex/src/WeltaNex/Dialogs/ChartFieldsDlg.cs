/*
 * Lets the user choose which pivot-report fields feed a chart's legend, X axis and Y axis. On load
 * it gathers the pivot fields into a list sorted by caption, fills the three drop-downs from it
 * with the chart's current fields preselected, and only then attaches the change handlers. Those
 * handlers keep the three choices distinct by clearing any other drop-down that shows the same
 * caption. When the form closes after OK, the choices are checked and written to the report chart,
 * and the result stays OK only if a field actually changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraCharts;
using WeltaNex.Reports;
using WeltaNex.Dialogs.Common;

namespace WeltaNex.Dialogs {
  internal partial class ChartFieldsDlg : LimeForm {

    private Controls.PivotGridAnalyzer m_pAnalyzer;
    private Controls.BrickChart m_pChartBrick = null;
    private Reports.ReportChart m_pReportChart = null;

    /// <summary>
    /// The chart and the analyzer are read from the brick before InitializeComponent, so a null
    /// brick throws here.
    /// </summary>
    public ChartFieldsDlg(Controls.BrickChart pChartBrick) {
      m_pChartBrick = pChartBrick;
      m_pReportChart = m_pChartBrick.Report.Chart;
      m_pAnalyzer = m_pChartBrick.PivotGridAnalyzer;

      InitializeComponent();
    }

    protected override string DisplayName {
      get {
        return "ChartFieldEditor";
      }
    }
    
    /// <summary>
    /// Adds one item per field in sorted-key order, with the caption as text and the field as
    /// value, then a trailing empty item that carries no field. The item whose field Name equals
    /// sField is selected, the last one if several match; when none match, the empty item is
    /// selected, so an unset chart field shows blank.
    /// </summary>
    private void LoadComboItems(ComboBox pComboBox, SortedList<string, ReportField> pFields, string sField) {
      ReportField pField = null;
      Controls.ComboBoxItem pItem = null;
      Controls.ComboBoxItem pItemTemp = null;

      for (int i = 0; i < pFields.Count; i++) {
        pField = pFields[pFields.Keys[i]];
        pItem = new Controls.ComboBoxItem(pField.Caption, pField);
        pComboBox.Items.Add(pItem);

        if (string.Compare(pField.Name, sField) == 0) {
          pItemTemp = pItem;
        }
      }

      // add empty item
      pItem = new Controls.ComboBoxItem("");
      pComboBox.Items.Add(pItem);

      if (pItemTemp == null)
        pItemTemp = pItem;
      pComboBox.SelectedItem = pItemTemp;
    }

    /// <summary>
    /// Matching is by displayed text, so two fields with the same caption count as one choice.
    /// Clearing another drop-down fires its handler too, but its Text is then empty, so nothing
    /// cascades.
    /// </summary>
    private void OnAxisXFieldChanged(object sender, EventArgs e) {
      if (cbAxisX.Text.Length > 0) {
        if (string.Compare(cbLegend.Text, cbAxisX.Text) == 0)
          cbLegend.SelectedIndex = -1;

        if (string.Compare(cbAxisY.Text, cbAxisX.Text) == 0)
          cbAxisY.SelectedIndex = -1;
      }
    }

    private void OnAxisYFieldChanged(object sender, EventArgs e) {
      if (cbAxisY.Text.Length > 0) {
        if (string.Compare(cbLegend.Text, cbAxisY.Text) == 0)
          cbLegend.SelectedIndex = -1;

        if (string.Compare(cbAxisX.Text, cbAxisY.Text) == 0)
          cbAxisX.SelectedIndex = -1;
      }
    }

    private void OnCloseClick(object sender, EventArgs e) {
      DialogResult = DialogResult.Cancel;

      Close();
    }

    /// <summary>
    /// Swaps the preview image for the focused control: legend shows the series image, X the
    /// arguments image, Y the values image, and the buttons the default image.
    /// </summary>
    private void OnEnterFocus(object sender, EventArgs e) {
      try {
        if (cbLegend == sender) {
          ctlPicture.Image = imgSeries.Image;
        } else if (cbAxisX == sender) {
          ctlPicture.Image = imgArguments.Image;
        } else if (cbAxisY == sender) {
          ctlPicture.Image = imgValues.Image;
        } else {
          ctlPicture.Image = imgDefault.Image;
        }
      } catch (Exception ex) {
        Utils.AddinLocalizer.ShowError(ex);
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e) {
      Controls.ComboBoxItem pLegendItem = null;
      Controls.ComboBoxItem pAxisXItem = null;
      Controls.ComboBoxItem pAxisYItem = null;
      ReportField pLegendField = null;
      ReportField pAxisXField = null;
      ReportField pAxisYField = null;

      try {
        // Only OnOKClick sets OK, so Cancel, Escape or any other close skips validation and leaves
        // the chart untouched.
        if (DialogResult.OK == DialogResult) {
          Utils.LimeInterop.SetWaitCursor();

          pLegendItem = cbLegend.SelectedItem as Controls.ComboBoxItem;
          pAxisXItem = cbAxisX.SelectedItem as Controls.ComboBoxItem;
          pAxisYItem = cbAxisY.SelectedItem as Controls.ComboBoxItem;

          // The empty item carries no ReportField, so choosing it leaves that field null.
          if (pLegendItem != null && pLegendItem.ValueObject is ReportField)
            pLegendField = pLegendItem.ValueObject as ReportField;
          if (pAxisXItem != null && pAxisXItem.ValueObject is ReportField)
            pAxisXField = pAxisXItem.ValueObject as ReportField;
          if (pAxisYItem != null && pAxisYItem.ValueObject is ReportField)
            pAxisYField = pAxisYItem.ValueObject as ReportField;

          // Y is required, plus at least one of legend and X; for example, legend blank, X
          // "Region", Y "Sales" passes. Failing a check cancels the close and keeps the dialog
          // open.
          if (pLegendField == null && pAxisXField == null) {
            Utils.AddinLocalizer.MessageBox(GetString("SelectLegendAxisX"));
            if (!cbLegend.Focused && !cbAxisX.Focused)
              cbLegend.Focus();
            e.Cancel = true;
          } else if (pAxisYField == null) {
            Utils.AddinLocalizer.MessageBox(GetString("SelectAxisY"));
            cbAxisY.Focus();
            e.Cancel = true;
          } else {
            // The result is reset to Cancel and raised to OK only when a chosen field differs from
            // the chart's, so Edited is set and the caller sees OK only for a real change.
            DialogResult = DialogResult.Cancel;

            if (m_pReportChart.LegendField != pLegendField) {
              m_pReportChart.LegendField = pLegendField;
              DialogResult = DialogResult.OK;
            }
            if (m_pReportChart.AxisXField != pAxisXField) {
              m_pReportChart.AxisXField = pAxisXField;
              DialogResult = DialogResult.OK;
            }
            if (m_pReportChart.AxisYField != pAxisYField) {
              m_pReportChart.AxisYField = pAxisYField;
              DialogResult = DialogResult.OK;
            }

            if (DialogResult.OK == DialogResult)
              m_pReportChart.Edited = true;
          }
        }
      } catch (Exception ex) {
        Utils.AddinLocalizer.ShowError(ex);
        // An error keeps the dialog open instead of closing with a partly applied chart.
        e.Cancel = true;
      }

      // Runs on every path and undoes the wait cursor set above.
      Utils.LimeInterop.SetDefaultCursor();
    }

    private void OnLegendFieldChanged(object sender, EventArgs e) {
      if (cbLegend.Text.Length > 0) {
        if (string.Compare(cbAxisX.Text, cbLegend.Text) == 0)
          cbAxisX.SelectedIndex = -1;

        if (string.Compare(cbAxisY.Text, cbLegend.Text) == 0)
          cbAxisY.SelectedIndex = -1;
      }
    }

    protected override void OnLoad(EventArgs e) {
      SortedList<string, ReportField> pReportFields = null;

      base.OnLoad(e);
      SuspendLayout();

      pReportFields = new SortedList<string, ReportField>();
      // load sorted list
      for (int i = 0; i < m_pAnalyzer.Report.Pivot.Fields.Count; i++) {
        // SortedList keys on caption, so the combos list fields alphabetically by caption; a
        // field whose caption is already taken gets a numbered key.
        string sKey = m_pAnalyzer.Report.Pivot.Fields[i].Caption;
        // For three fields captioned "Sales", the keys become "Sales", "Sales 1" and "Sales 2".
        for (int n = 1; pReportFields.ContainsKey(sKey); n++)
          sKey = m_pAnalyzer.Report.Pivot.Fields[i].Caption + " " + n.ToString();
        pReportFields.Add(sKey, m_pAnalyzer.Report.Pivot.Fields[i]);
      }

      // load combos
      LoadComboItems(cbLegend, pReportFields, m_pReportChart.LegendFieldName);
      LoadComboItems(cbAxisX, pReportFields, m_pReportChart.AxisXFieldName);
      LoadComboItems(cbAxisY, pReportFields, m_pReportChart.AxisYFieldName);

      // attach events
      cbLegend.SelectedIndexChanged += new EventHandler(OnLegendFieldChanged);
      cbAxisX.SelectedIndexChanged += new EventHandler(OnAxisXFieldChanged);
      cbAxisY.SelectedIndexChanged += new EventHandler(OnAxisYFieldChanged);

      ResumeLayout();
    }

    /// <summary>
    /// OK must be set before Close, because OnFormClosing checks and applies the choices only for
    /// that result.
    /// </summary>
    private void OnOKClick(object sender, EventArgs e) {
      DialogResult = DialogResult.OK;

      Close();
    }

    protected override void OnShown(EventArgs e) {
      base.OnShown(e);

      // reset cursor
      Utils.LimeInterop.SetDefaultCursor();
    }

  }  // class ChartFieldsDlg

}  // namespace WeltaNex.Dialogs
