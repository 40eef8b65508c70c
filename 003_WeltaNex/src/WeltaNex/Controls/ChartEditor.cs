/*
 * Provides the chart editing pane: a chart preview, plus a property editor for the parts of the
 * chart that can be edited. InitializeEditor stores the brick and builds the first chart from the
 * report's view type. ChangeViewType later swaps in a chart for another view type. View-type
 * choices reach ChangeViewType through the toolbar drop-down and the context menu; both carry the
 * view type in each item's Tag. The shared state is m_pBrick, which InitializeEditor must set
 * before any other member uses it, and m_pChart, the chart currently shown. Property edits and the
 * field dialog lead to a requery, while layout edits refresh the preview and mark the editor
 * modified.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WeltaNex.Charts;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Interfaces;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
    internal class ChartEditor : BrickEditorBase, IBrickChartEditor
    {
        /// <summary>
        /// The ordinal of each member is used as an index into ctlChartImages, and the order
        /// matches the SetKeyName indices 0 to 19 in InitializeComponent; reordering either list
        /// shows the wrong icons.
        /// </summary>
        private enum ChartImageEnum
        {
            lkChartImageBar,
            lkChartImageStackedBar,
            lkChartImageFullStackedBar,
            lkChartImageManhattanBar,
            lkChartImagePoint,
            lkChartImageLine,
            lkChartImageStepLine,
            lkChartImageStepLine3D,
            lkChartImageLine3D,
            lkChartImageArea,
            lkChartImageStackedArea,
            lkChartImageFullStackedArea,
            lkChartImagePie,
            lkChartImagePie3D,
            lkChartImageStock,
            lkChartImageCandleStick,
            lkChartImageRangeBar,
            lkChartImageSideBySideRangeBar,
            lkChartImageGantt,
            lkChartImageSideBySideGantt
        };

        /// <summary>
        /// Brick that creates the charts and gives access to the report; it is set in
        /// InitializeEditor.
        /// </summary>
        private BrickChart m_pBrick;
        /// <summary>
        /// Chart currently shown; it stays null until the first ChangeViewType succeeds, and it
        /// keeps the previous chart if a later switch throws, because it is assigned last.
        /// </summary>
        private ChartBase m_pChart;

        public ChartEditor()
        {
            InitializeComponent();
        }

        public ChartBase ActiveChart
        {
            get
            {
                return m_pChart;
            }
        }

        /// <summary>
        /// Syncs the property-grid button with the editor's visibility and enables the chart-type
        /// button, which DeactivateEditor disables again. It reactivates the existing chart, or
        /// builds one from the report's view type if none exists yet, and opens the preview when
        /// the docked bit of PreviewMode is set.
        /// </summary>
        public override void ActivateEditor()
        {
            try
            {
                if (IsControlEditorVisible)
                {
                    m_pEditor.SetCheckedStatusOnToolbarButton("btnViewPropertyGrid", true);
                }
                else
                {
                    m_pEditor.SetCheckedStatusOnToolbarButton("btnViewPropertyGrid", false);
                }

                m_pEditor.EnableDisableToolbarButton("btnViewChartType", true);

                if (m_pChart != null)
                {
                    m_pChart.ActivateChart();
                }
                else
                {
                    ChangeViewType(m_pBrick.Report.Chart.ViewType);
                }

                // PreviewMode is tested as a flag set, so any mode that includes Docked opens the
                // preview, whatever other bits are set.
                if (((PreviewModeEnum)m_pEditor.PreviewMode & PreviewModeEnum.Docked) == PreviewModeEnum.Docked)
                {
                    TogglePreview(true);
                }
            }
            catch (Exception e)
            {
                // A printer exception is shown as an information box only while this editor is the
                // active one, and the preview is closed either way; every other exception goes to
                // ShowError.
                if (e is PrinterException)
                {
                    LogError("PivotGridEditor.Activate", e.Message);

                    if (m_pEditor.ActiveEditor == this)
                    {
                        AddinLocalizer.MessageBox(AddinLocalizer.LoadString("Exception.PrinterNotSupported"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    m_pEditor.ClosePreview();
                }
                else
                {
                    AddinLocalizer.ShowError(e);
                }
            }

        }

        /// <summary>
        /// Builds and connects the new chart before the old one is deactivated, then puts it in
        /// place as the brick control and refills the property editor with its editable parts.
        /// m_pChart is replaced only after all of this, so a failure at any step leaves the old
        /// reference in m_pChart and shows the error.
        /// </summary>
        private void ChangeViewType(DevExpress.XtraCharts.ViewType nViewType)
        {
            ChartBase pChart = null;

            try
            {
                pChart = m_pBrick.CreateChart(nViewType);
                SuspendLayout();

                pChart.Connect(this);

                if (m_pChart != null)
                {
                    m_pChart.DeactivateChart();
                }

                SetBrickControl(pChart);
                
                ClearControlEditor();

                // The property editor is cleared first, so it lists only the new chart's editable
                // controls, never a mix with the old chart's.
                AddControlEditorControlRange(pChart.GetEditableControls());
                SetControlEditorControl(pChart.GetDefaultEditableControl(), false);

                m_pChart = pChart;

                ResumeLayout();
            }
            catch (Exception e)
            {
                AddinLocalizer.ShowError(e);
            }
        }

        /// <summary>
        /// Appends chart entries to a menu that may already hold items, adding a leading separator
        /// only when items exist, so an empty menu does not start with a separator. It adds the
        /// Fields item and then a Chart View submenu built without group separators.
        /// </summary>
        public void ContextMenuOpening(ToolStripItemCollection pItems)
        {
            ToolStripMenuItem pItem = null;

            if (pItems.Count > 0)
            {
                pItems.Add(new ToolStripSeparator());
            }

            pItems.Add(new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Fields"), null, 
                    new EventHandler(this.OnContextMenuFieldsClicked)));
            pItems.Add(new ToolStripSeparator());

            pItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.ChartView"));
            CreateChartViewMenuItems(pItem.DropDownItems, false);
            pItems.Add(pItem);
        }

        /// <summary>
        /// The item's Tag holds the view type, which OnViewTypeItemClick and OnEditorItemDropDown
        /// read back. The text is looked up by the enum name in the "ViewType" section, and the
        /// item is checked when it matches the current chart.
        /// </summary>
        private ToolStripMenuItem CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType nType)
        {
            ToolStripMenuItem pItem = new ToolStripMenuItem();
            
            pItem.Click += new EventHandler(OnViewTypeItemClick);
            pItem.Text = AddinLocalizer.GetString(nType.ToString(), "ViewType");
            pItem.Tag = nType;
            pItem.Image = ctlChartImages.Images[(int) GetChartImage(nType)];
            
            if (m_pChart != null && m_pChart.ViewType == nType)
            {
                pItem.Checked = true;
            }

            return pItem;
        }
        
        /// <summary>
        /// Adds fourteen view types in four groups: four bar, five point or line, three area and
        /// two pie. When bSeparators is true, a separator follows each of the first three groups
        /// and the last one, so the list ends with a separator. Stock, candlestick, range bar and
        /// Gantt have images but no entries here.
        /// </summary>
        private void CreateChartViewMenuItems(ToolStripItemCollection pItems, bool bSeparators)
        {
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Bar));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.StackedBar));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.FullStackedBar));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.ManhattanBar));

            if (bSeparators == true)
            {
                pItems.Add(new ToolStripSeparator());
            }

            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Point));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Line));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.StepLine));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Line3D));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.StepLine3D));

            if (bSeparators == true)
            {
                pItems.Add(new ToolStripSeparator());
            }

            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Area));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.StackedArea));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.FullStackedArea));

            if (bSeparators == true)
            {
                pItems.Add(new ToolStripSeparator());
            }

            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Pie));
            pItems.Add(CreateChartViewMenuItem(DevExpress.XtraCharts.ViewType.Pie3D));
            
            if (bSeparators == true)
            {
                pItems.Add(new ToolStripSeparator());
            }
        }

        /// <summary>
        /// Counterpart to ActivateEditor; it only disables the chart-type button.
        /// </summary>
        public override void DeactivateEditor()
        {
            m_pEditor.EnableDisableToolbarButton("btnViewChartType", false);
        }

        /// <summary>
        /// Example: Pie3D returns lkChartImagePie3D, ordinal 13, the index of "Pies3d.png". Bar and
        /// any type not listed fall through to the bar image at index 0.
        /// </summary>
        private ChartImageEnum GetChartImage(DevExpress.XtraCharts.ViewType nViewType)
        {
            switch (nViewType)
            {
                case DevExpress.XtraCharts.ViewType.StackedBar:
                    return ChartImageEnum.lkChartImageStackedBar;
                case DevExpress.XtraCharts.ViewType.FullStackedBar:
                    return ChartImageEnum.lkChartImageFullStackedBar;
                case DevExpress.XtraCharts.ViewType.ManhattanBar:
                    return ChartImageEnum.lkChartImageManhattanBar;
                case DevExpress.XtraCharts.ViewType.Point:
                    return ChartImageEnum.lkChartImagePoint;
                case DevExpress.XtraCharts.ViewType.Line:
                    return ChartImageEnum.lkChartImageLine;
                case DevExpress.XtraCharts.ViewType.StepLine:
                    return ChartImageEnum.lkChartImageStepLine;
                case DevExpress.XtraCharts.ViewType.Line3D:
                    return ChartImageEnum.lkChartImageLine3D;
                case DevExpress.XtraCharts.ViewType.StepLine3D:
                    return ChartImageEnum.lkChartImageStepLine3D;
                case DevExpress.XtraCharts.ViewType.Area:
                    return ChartImageEnum.lkChartImageArea;
                case DevExpress.XtraCharts.ViewType.StackedArea:
                    return ChartImageEnum.lkChartImageStackedArea;
                case DevExpress.XtraCharts.ViewType.FullStackedArea:
                    return ChartImageEnum.lkChartImageFullStackedArea;
                case DevExpress.XtraCharts.ViewType.Pie:
                    return ChartImageEnum.lkChartImagePie;
                case DevExpress.XtraCharts.ViewType.Pie3D:
                    return ChartImageEnum.lkChartImagePie3D;
                case DevExpress.XtraCharts.ViewType.Stock:
                    return ChartImageEnum.lkChartImageStock;
                case DevExpress.XtraCharts.ViewType.CandleStick:
                    return ChartImageEnum.lkChartImageCandleStick;
                case DevExpress.XtraCharts.ViewType.RangeBar:
                    return ChartImageEnum.lkChartImageRangeBar;
                case DevExpress.XtraCharts.ViewType.SideBySideRangeBar:
                    return ChartImageEnum.lkChartImageSideBySideRangeBar;
                case DevExpress.XtraCharts.ViewType.Gantt:
                    return ChartImageEnum.lkChartImageGantt;
                case DevExpress.XtraCharts.ViewType.SideBySideGantt:
                    return ChartImageEnum.lkChartImageSideBySideGantt;
            }

            return ChartImageEnum.lkChartImageBar;
        }
        
        public LocalizedObject GetEditableObjectFromOwner(object pOwner)
        {
            return GetControlFromOwner(pOwner);
        }

        /// <summary>
        /// Selects the property-editor entry for a hot-tracked chart object. Nothing happens when
        /// the object is null or has no matching entry, and a selection that is already current is
        /// not set again.
        /// </summary>
        public void HotTrackedObjectSelected(object pObject)
        {
            LocalizedObject pEditableObject = null;

            if (pObject != null)
            {
                pEditableObject = ctlControlEditor.GetControlFromOwner(pObject);

                if (pEditableObject != null)
                {
                    if (ctlControlEditor.SelectedItem != pEditableObject)
                    {
                        ctlControlEditor.SetSelectedControl(pEditableObject);
                    }
                }
            }
        }

        /// <summary>
        /// m_pBrick must be assigned before ChangeViewType, which reads it to create the chart from
        /// the report's current view type.
        /// </summary>
        protected override IBrick InitializeEditor(Bricks pBricks)
        {
            m_pBrick = pBricks.ChartBrick;
            ChangeViewType(m_pBrick.Report.Chart.ViewType);
            return m_pBrick;
        }
        
        public override void InitializeMenues()
        {
        }

        /// <summary>
        /// The button starts disabled until ActivateEditor runs, and its drop-down is filled here
        /// with the grouped view-type list, separators included.
        /// </summary>
        public override void InitializeToolbarItems()
        {
            ToolStripDropDownButton pButton = null;

            m_pEditor.EnableDisableToolbarButton("btnViewChartType", false);
            pButton = m_pEditor.GetToolbarButton("btnViewChartType") as ToolStripDropDownButton;

            if (pButton != null)
            {
                CreateChartViewMenuItems(pButton.DropDownItems, true);
            }
        }

        /// <summary>
        /// The property grid is refreshed only while it is visible; the preview is always refreshed
        /// and the editor is marked modified.
        /// </summary>
        public void LayoutModified()
        {
            if (IsControlEditorVisible == true)
            {
                RefreshControlEditor();
            }

            m_pBrick.RefreshPreview();            
            SetModified();
        }

        /// <summary>
        /// The dialog is disposed in finally, whether it closes normally or throws; only an OK
        /// result leads to a requery.
        /// </summary>
        private void OnContextMenuFieldsClicked(object sender, EventArgs e)
        {
            ChartFieldsDlg pDlg = null;

            try
            {
                pDlg = new ChartFieldsDlg(m_pBrick);
                pDlg.ShowDialog();

                if (pDlg.DialogResult == DialogResult.OK)
                {
                    // New fields need the chart's data fetched again.
                    OnPropertyValueChanged(PropertyChangeRequiresEnum.DataRefresh);
                }
            }
            catch (Exception pError)
            {
                AddinLocalizer.ShowError(pError);
            }
            finally
            {
                if (pDlg != null)
                {
                    pDlg.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when it handled the click, that is, the chart view item chosen while
        /// another editor is active.
        /// </summary>
        protected override bool OnEditorItemClick(ToolStripItem pItem)
        {
            if (pItem.Name == "mnuViewChart" && m_pEditor.ActiveEditor != this)
            {
                m_pEditor.ActivateEditor(this);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs as a menu or drop-down opens, so the check marks reflect the current state each
        /// time it is shown.
        /// </summary>
        protected override void OnEditorItemDropDown(ToolStripItem pItem)
        {
            ToolStripDropDownButton pButton = null;
            ToolStripItemCollection pItems = null;

            switch (pItem.Name)
            {
                case "mnuView":
                    pItems = (pItem as ToolStripMenuItem).DropDownItems;

                    if (pItem.Name == "mnuView")
                    {
                        if (pItems.ContainsKey("mnuViewChart"))
                        {
                            ToolStripMenuItem pView = pItems["mnuViewChart"] as ToolStripMenuItem;
                            pView.Enabled = true;
                            pView.Checked = (m_pEditor.ActiveEditor == this);
                        }

                        // The property-grid item is changed only while this editor is active, and
                        // is otherwise left as another editor set it.
                        if (m_pEditor.ActiveEditor == this && pItems.ContainsKey("mnuViewPropertyGrid"))
                        {
                            ToolStripMenuItem pGrid = pItems["mnuViewPropertyGrid"] as ToolStripMenuItem;
                            pGrid.Enabled = true;
                            pGrid.Checked = IsControlEditorVisible;
                        }
                    }

                    break;
                case "btnViewChartType":

                    // Items are re-checked by comparing each Tag with the current chart's view
                    // type, because the list is built once in InitializeToolbarItems.
                    if (m_pEditor.ActiveEditor == this && m_pChart != null)
                    {
                        pButton = pItem as ToolStripDropDownButton;

                        if (pButton != null && pButton.DropDownItems.Count > 0)
                        {
                            foreach (ToolStripItem pSubItem in pButton.DropDownItems)
                            {
                                // The type test skips separators, which carry no view-type Tag.
                                if (pSubItem is ToolStripMenuItem)
                                {
                                    (pSubItem as ToolStripMenuItem).Checked = ((DevExpress.XtraCharts.ViewType)pSubItem.Tag == m_pChart.ViewType);
                                }
                            }
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Refresh and DataRefresh both requery in the default mode; any other value is ignored.
        /// </summary>
        protected override void OnPropertyValueChanged(PropertyChangeRequiresEnum nRequires)
        {
            switch (nRequires)
            {
                case PropertyChangeRequiresEnum.Refresh:
                case PropertyChangeRequiresEnum.DataRefresh:
                    Requery(DataRefreshModeEnum.Default);
                    break;
            }
        }
        
        /// <summary>
        /// Mirrors the property-editor selection into the chart; a null selection clears the
        /// chart's selection.
        /// </summary>
        protected override void OnSelectedControlChanged(LocalizedObject pEditableObject)
        {
            if (m_pChart != null)
            {
                if (pEditableObject != null)
                {
                    m_pChart.SetSelectedObject(pEditableObject.OwnerObject);
                }
                else
                {
                    m_pChart.SetSelectedObject(null);
                }
            }
        }

        /// <summary>
        /// Sets the wait cursor and calls DoEvents so the cursor is painted before the chart is
        /// rebuilt; the status text is reset in finally even when the switch fails.
        /// </summary>
        private void OnViewTypeItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem pItem = null;

            try
            {
                LimeInterop.SetWaitCursor();
                Application.DoEvents();
                pItem = sender as ToolStripMenuItem;

                if (pItem != null)
                {
                    m_pEditor.SetStatusText("ChartEditor.StatusViewChange");

                    ChangeViewType((DevExpress.XtraCharts.ViewType)pItem.Tag);
                    SetModified();
                }

                LimeInterop.SetDefaultCursor();
            }
            catch (Exception pError)
            {
                AddinLocalizer.ShowError(pError);
            }
            finally
            {
                m_pEditor.ResetStatusText();
            }
        }

        /// <summary>
        /// The brick is terminated only if InitializeEditor has set it.
        /// </summary>
        public override void Terminate()
        {
            if (m_pBrick != null)
            {
                m_pBrick.Terminate();
            }
        }

        /// <summary>
        /// Disposes the designer container that owns the image list before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList ctlChartImages;
        private DevExpress.XtraEditors.SplitContainerControl ctlPropertySplitter;
        private ControlPropertyEditor ctlControlEditor;
        private DevExpress.XtraEditors.SplitContainerControl ctlPreviewSplitter;
        private PreviewControl ctlPreview;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartEditor));
            this.ctlChartImages = new System.Windows.Forms.ImageList(this.components);
            this.ctlPropertySplitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.ctlPreviewSplitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.ctlPreview = new PreviewControl();
            this.ctlControlEditor = new ControlPropertyEditor();
            ((System.ComponentModel.ISupportInitialize)(this.ctlPropertySplitter)).BeginInit();
            this.ctlPropertySplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlPreviewSplitter)).BeginInit();
            this.ctlPreviewSplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlChartImages
            // 
            this.ctlChartImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctlChartImages.ImageStream")));
            this.ctlChartImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ctlChartImages.Images.SetKeyName(0, "Bars.png");
            this.ctlChartImages.Images.SetKeyName(1, "StackedBars.png");
            this.ctlChartImages.Images.SetKeyName(2, "FullStackedBars.png");
            this.ctlChartImages.Images.SetKeyName(3, "ManhattanBars.png");
            this.ctlChartImages.Images.SetKeyName(4, "Points.png");
            this.ctlChartImages.Images.SetKeyName(5, "Lines.png");
            this.ctlChartImages.Images.SetKeyName(6, "Steplines.png");
            this.ctlChartImages.Images.SetKeyName(7, "StepLines3D.png");
            this.ctlChartImages.Images.SetKeyName(8, "Lines3d.png");
            this.ctlChartImages.Images.SetKeyName(9, "Areas.png");
            this.ctlChartImages.Images.SetKeyName(10, "StackedAreas.png");
            this.ctlChartImages.Images.SetKeyName(11, "FullStackedAreas.png");
            this.ctlChartImages.Images.SetKeyName(12, "Pies.png");
            this.ctlChartImages.Images.SetKeyName(13, "Pies3d.png");
            this.ctlChartImages.Images.SetKeyName(14, "Stocks.png");
            this.ctlChartImages.Images.SetKeyName(15, "CandleSticks.png");
            this.ctlChartImages.Images.SetKeyName(16, "OverlappedRangeBars.png");
            this.ctlChartImages.Images.SetKeyName(17, "SideBySideRangeBars.png");
            this.ctlChartImages.Images.SetKeyName(18, "OverlappedGantts.png");
            this.ctlChartImages.Images.SetKeyName(19, "SideBySideGantts.png");
            // 
            // ctlPropertySplitter
            // 
            this.ctlPropertySplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPropertySplitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.ctlPropertySplitter.Location = new System.Drawing.Point(0, 0);
            this.ctlPropertySplitter.Name = "ctlPropertySplitter";
            this.ctlPropertySplitter.Panel1.Controls.Add(this.ctlPreviewSplitter);
            this.ctlPropertySplitter.Panel1.Text = "Panel1";
            this.ctlPropertySplitter.Panel2.Controls.Add(this.ctlControlEditor);
            this.ctlPropertySplitter.Panel2.Text = "Panel2";
            this.ctlPropertySplitter.Size = new System.Drawing.Size(600, 400);
            this.ctlPropertySplitter.SplitterPosition = 251;
            this.ctlPropertySplitter.TabIndex = 0;
            this.ctlPropertySplitter.Text = "splitContainerControl1";
            // 
            // ctlPreviewSplitter
            // 
            this.ctlPreviewSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPreviewSplitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.ctlPreviewSplitter.Horizontal = false;
            this.ctlPreviewSplitter.Location = new System.Drawing.Point(0, 0);
            this.ctlPreviewSplitter.Name = "ctlPreviewSplitter";
            this.ctlPreviewSplitter.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ctlPreviewSplitter.Panel1.Controls.Add(this.ctlPreview);
            this.ctlPreviewSplitter.Panel1.Text = "Panel1";
            this.ctlPreviewSplitter.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ctlPreviewSplitter.Panel2.Text = "Panel2";
            this.ctlPreviewSplitter.Size = new System.Drawing.Size(339, 396);
            this.ctlPreviewSplitter.SplitterPosition = 162;
            this.ctlPreviewSplitter.TabIndex = 0;
            this.ctlPreviewSplitter.Text = "splitContainerControl1";
            // 
            // ctlPreview
            // 
            this.ctlPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPreview.Location = new System.Drawing.Point(0, 0);
            this.ctlPreview.Name = "ctlPreview";
            this.ctlPreview.Size = new System.Drawing.Size(339, 228);
            this.ctlPreview.TabIndex = 0;
            // 
            // ctlControlEditor
            // 
            this.ctlControlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlControlEditor.HelpVisible = true;
            this.ctlControlEditor.ItemsVisible = true;
            this.ctlControlEditor.Location = new System.Drawing.Point(0, 0);
            this.ctlControlEditor.Name = "ctlControlEditor";
            this.ctlControlEditor.Size = new System.Drawing.Size(247, 396);
            this.ctlControlEditor.TabIndex = 0;
            // 
            // ChartEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ctlPropertySplitter);
            this.Name = "ChartEditor";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.ctlPropertySplitter)).EndInit();
            this.ctlPropertySplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctlPreviewSplitter)).EndInit();
            this.ctlPreviewSplitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
