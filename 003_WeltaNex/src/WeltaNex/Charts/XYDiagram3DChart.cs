/*
 * Adds 3D XY diagram behaviour to ChartBase: axis editors, context-menu toggles for both axes, and
 * view and axis settings applied after a refresh. OnContextMenuOpening builds check items whose
 * checked state mirrors the current axis settings. OnContextMenuItemClick then flips the matching
 * setting, so the two must stay in step for each ChartContextMenuEnum value. Each override calls
 * the base first and only adds to it or falls back on it. Members that touch the axes first check
 * Diagram, which is null when the control's diagram is not an XYDiagram3D.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using WeltaNex.Controls;
using WeltaNex.EditableControls;

namespace WeltaNex.Charts
{
    internal class XYDiagram3DChart : ChartBase
    {
        public XYDiagram3DChart(BrickChart pChartBrick)
            : base(pChartBrick)
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        /// Read afresh on each access, so it follows whatever diagram ctlChart holds at that
        /// moment.
        /// </summary>
        public XYDiagram3D Diagram => ctlChart.Diagram as XYDiagram3D;

        #endregion

        #region Protected Methods
        protected override void GetEditableControls(ArrayList pControls)
        {
            // The base editors come first; the two axis editors are appended only when the diagram
            // is an XYDiagram3D.
            base.GetEditableControls(pControls);

            if (Diagram != null)
            {
                pControls.Add(new EditableAxisX3D(Diagram.AxisX));
                pControls.Add(new EditableAxisY3D(Diagram.AxisY));
            }
        }

        protected override bool OnContextMenuItemClick(ToolStripMenuItem pItem, ChartContextMenuEnum nItem)
        {
            // Items the base handles are not processed again; the switch is reached only when the
            // base returned false and a diagram exists.
            bool vResult = base.OnContextMenuItemClick(pItem, nItem);
            if (!vResult
                && Diagram != null)
            {
                // Assumes the item is handled; the cases not resolved here reset this to false.
                vResult = true;

                switch (nItem)
                {
                    // diagram
                    case ChartContextMenuEnum.lkItemAxisXGridLines:
                        // pItem.Checked still holds the state shown when the menu was built, so
                        // negating it toggles the setting: a checked GridLines item hides the grid
                        // lines.
                        Diagram.AxisX.GridLines.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXMinorGridLines:
                        Diagram.AxisX.GridLines.MinorVisible = !pItem.Checked;
                        break;
                    // The menu built here has no title item, so this is reported as unhandled.
                    case ChartContextMenuEnum.lkItemAxisXTitle:
                        vResult = false;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXLabels:
                        Diagram.AxisX.Label.Visible = !pItem.Checked;
                        break;
                    // Reverse is likewise not offered in this menu and is reported as unhandled.
                    case ChartContextMenuEnum.lkItemAxisXReverse:
                        vResult = false;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXStaggered:
                        Diagram.AxisX.Label.Staggered = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisYGridLines:
                        Diagram.AxisY.GridLines.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisYMinorGridLines:
                        Diagram.AxisY.GridLines.MinorVisible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisYLabels:
                        Diagram.AxisY.Label.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisYStaggered:
                        Diagram.AxisY.Label.Staggered = !pItem.Checked;
                        break;
                    // Any value not listed above is reported as unhandled.
                    default:
                        vResult = false;
                        break;
                }
            }
            // True only when the base handled the item or a case above changed an axis setting.
            return vResult;
        }

        protected override void OnContextMenuOpening(ToolStripItemCollection pItems, object pContext)
        {
            base.OnContextMenuOpening(pItems, pContext);

            // A separator is added only after items the base put in, so none is added before the
            // first item here.
            if (pItems.Count > 0)
            {
                pItems.Add(new ToolStripSeparator());
            }

            ToolStripMenuItem vMenuItem = null;

            AxisX3D vAxisX = null;
            AxisY3D vAxisY = null;

            //--- Chart
            pItems.Add(CreateCheckContextMenuItem("ShowLegend", ctlChart.Legend.Visible, ChartContextMenuEnum.lkItemLegend));
            //--- Diagram
            if (Diagram != null)
            {
                // Separates the chart-level legend item from the axis submenus.
                pItems.Add(new ToolStripSeparator());
                vAxisX = Diagram.AxisX;
                vAxisY = Diagram.AxisY;

                // Captions come from the localizer, and each check state reads the axis as it is
                // now, which OnContextMenuItemClick later negates.
                vMenuItem = new ToolStripMenuItem(Utils.AddinLocalizer.LoadString("ChartMenu.AxisX"));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("GridLines", vAxisX.GridLines.Visible, ChartContextMenuEnum.lkItemAxisXGridLines));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("MinorGridLines", vAxisX.GridLines.MinorVisible, ChartContextMenuEnum.lkItemAxisXMinorGridLines));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("Labels", vAxisX.Label.Visible, ChartContextMenuEnum.lkItemAxisXLabels));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("Staggered", vAxisX.Label.Staggered, ChartContextMenuEnum.lkItemAxisXStaggered));

                pItems.Add(vMenuItem);

                // The Y axis submenu mirrors the X axis one item for item, using the Y axis enum
                // values.
                vMenuItem = new ToolStripMenuItem(Utils.AddinLocalizer.LoadString("ChartMenu.AxisY"));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("GridLines", vAxisY.GridLines.Visible, ChartContextMenuEnum.lkItemAxisYGridLines));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("MinorGridLines", vAxisY.GridLines.MinorVisible, ChartContextMenuEnum.lkItemAxisYMinorGridLines));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("Labels", vAxisY.Label.Visible, ChartContextMenuEnum.lkItemAxisYLabels));
                vMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("Staggered", vAxisY.Label.Staggered, ChartContextMenuEnum.lkItemAxisYStaggered));

                pItems.Add(vMenuItem);

                OnContextMenuOpening(pItems, ChartControl.Legend);
            }
        }

        protected override void Refreshed()
        {
            // The diagram is read before the series views are replaced and is then used for the
            // axis settings.
            XYDiagram3D vDiagram = Diagram;
            // Replaces the views before the Y axis settings are applied.
            RefreshSeriesViews();
            if (vDiagram != null)
            {
                // Spacing below one is raised to one, e.g. 0.25 becomes 1.0, so Y grid steps are
                // never smaller than one unit, in line with the zero-decimal labels set next.
                if (vDiagram.AxisY.GridSpacing < 1.0)
                {
                    vDiagram.AxisY.GridSpacing = 1.0;
                }
                vDiagram.AxisY.NumericOptions.Format = NumericFormat.Number;
                vDiagram.AxisY.NumericOptions.Precision = 0;
                // Lets the user rotate the 3D diagram at runtime.
                vDiagram.RuntimeRotation = true;
            }
        }

        /// <summary>
        /// Gives every series on the control a new ManhattanBarSeriesView on each refresh, which
        /// drops any settings held by the previous views; it is virtual so a subclass can choose
        /// another view.
        /// </summary>
        protected virtual void RefreshSeriesViews()
        {
            foreach (Series vChild in ctlChart.Series)
            {
                vChild.View = new ManhattanBarSeriesView();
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
