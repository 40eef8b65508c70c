/*
 * Extends the shared chart base for charts whose DevExpress diagram is an XYDiagram. It offers
 * both axes for editing, builds context-menu entries for the diagram, the X and Y axes and the
 * legend, and applies each clicked entry to the diagram. Each check item is created from the
 * diagram's current state, and a click sets the opposite of that state, so the menu must be built
 * before its clicks are handled. Choosing a field under an axis menu updates the report's chart
 * definition, marks it edited and requeries the brick. After each refresh the Y axis and all
 * series get whole-number or two-decimal formatting.
 */
using DevExpress.XtraCharts;
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WeltaNex.Utils;
using WeltaNex.Reports;
using LDE;

namespace WeltaNex.Charts
{
    internal class XYDiagramChart : ChartBase
    {
        /// <summary>
        /// Designer container, created by InitializeComponent and released in Dispose.
        /// </summary>
        IContainer components;

        public XYDiagramChart(Controls.BrickChart pChartBrick) : base(pChartBrick)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The as-cast yields null when the chart holds a different kind of diagram, which is why
        /// every caller checks for null before touching axes or panes.
        /// </summary>
        protected XYDiagram Diagram => ctlChart.Diagram as XYDiagram;

        protected override void GetEditableControls(ArrayList pControls)
        {
            base.GetEditableControls(pControls);

            // Base controls come first; the axis wrappers are added only when an XY diagram
            // exists.
            if (Diagram != null)
            {
                pControls.Add(new EditableControls.EditableAxisX(Diagram.AxisX));
                pControls.Add(new EditableControls.EditableAxisY(Diagram.AxisY));
            }
        }

        private void OnContextMenuAxisXFieldSelected(object sender, EventArgs e)
        {
            ReportField pReportField = null;

            try
            {
                // The clicked item's display text is the lookup key, so the menu entries must
                // carry the pivot field names exactly; a null result leaves the chart unchanged.
                pReportField = m_pChartBrick.Report.Pivot.Fields.Lookup((sender as ToolStripMenuItem).Text);

                // Reselecting the current field does nothing, so no edit flag is set and no
                // requery is started when nothing changed.
                if (pReportField != null && pReportField != m_pChartBrick.Report.Chart.AxisXField)
                {
                    m_pChartBrick.Report.Chart.AxisXField = pReportField;
                    m_pChartBrick.Report.Chart.Edited = true;
                    m_pChartBrick.Requery(DataRefreshModeEnum.Default);
                }
            }
            catch (Exception e1)
            {
                // Any failure during lookup or requery is shown to the user instead of propagating
                // out of the click handler.
                AddinLocalizer.ShowError(e1);
            }
        }

        private void OnContextMenuAxisYFieldSelected(object sender, EventArgs e)
        {
            ReportField pReportField = null;

            try
            {
                // Same flow as the X handler, applied to AxisYField.
                pReportField = m_pChartBrick.Report.Pivot.Fields.Lookup((sender as ToolStripMenuItem).Text);

                if (pReportField != null && pReportField != m_pChartBrick.Report.Chart.AxisYField)
                {
                    m_pChartBrick.Report.Chart.AxisYField = pReportField;
                    m_pChartBrick.Report.Chart.Edited = true;
                    m_pChartBrick.Requery(DataRefreshModeEnum.Default);
                }
            }
            catch (Exception e1)
            {
                AddinLocalizer.ShowError(e1);
            }
        }

        protected override bool OnContextMenuItemClick(ToolStripMenuItem pItem, ChartContextMenuEnum nItem)
        {
            // The base gets the first chance; only an item it did not handle (false) is considered
            // here, and only when an XY diagram exists.
            bool bContinue = base.OnContextMenuItemClick(pItem, nItem);

            if (!bContinue && Diagram != null)
            {
                // Assumed handled unless a case below resets it; title, legend and unknown items
                // return false, so this switch leaves them unhandled.
                bContinue = true;

                switch (nItem)
                {
                    case ChartContextMenuEnum.lkItemAxisX:
                        // Every check item was created with the property's current value as its
                        // Checked state, so !Checked flips it: a visible X axis shows as checked,
                        // and clicking sets Visible to false.
                        Diagram.AxisX.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisY:
                        Diagram.AxisY.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemRotated:
                        Diagram.Rotated = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemBorder:
                        Diagram.DefaultPane.BorderVisible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemShadow:
                        Diagram.DefaultPane.Shadow.Visible = !pItem.Checked;

                        // When the shadow is turned on with a size below 1, the size is raised to
                        // 1 (0 becomes 1, 3 stays 3); turning it off leaves the size alone.
                        if (Diagram.DefaultPane.Shadow.Visible && Diagram.DefaultPane.Shadow.Size < 1)
                        {
                            Diagram.DefaultPane.Shadow.Size = 1;
                        }
                        break;
                    case ChartContextMenuEnum.lkItemAxisXReverse:
                        Diagram.AxisX.Reverse = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXTitle:
                        bContinue = false;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXGridLines:
                        Diagram.AxisX.GridLines.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXMinorGridLines:
                        Diagram.AxisX.GridLines.MinorVisible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXLabels:
                        Diagram.AxisX.Label.Visible = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisXStaggered:
                        Diagram.AxisX.Label.Staggered = !pItem.Checked;
                        break;
                    case ChartContextMenuEnum.lkItemAxisYReverse:
                        Diagram.AxisY.Reverse = !pItem.Checked;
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
                    case ChartContextMenuEnum.lkItemLegend:
                        bContinue = false;
                        break;
                    default:
                        bContinue = false;
                        break;
                }
            }

            return bContinue;
        }

        protected override void OnContextMenuOpening(ToolStripItemCollection pItems, object pContext)
        {
            base.OnContextMenuOpening(pItems, pContext);
            XYDiagram pXYDiagram = Diagram;

            if (pXYDiagram != null)
            {
                // A separator goes in only after existing base items, so the menu never starts
                // with one.
                if (pItems.Count > 0)
                {
                    pItems.Add(new ToolStripSeparator());
                }

                // Top-level toggles; the legend item reads ctlChart.Legend rather than the
                // diagram, and this class's click switch leaves it unhandled.
                pItems.Add(CreateCheckContextMenuItem("ShowAxisX", Diagram.AxisX.Visible, ChartContextMenuEnum.lkItemAxisX));
                pItems.Add(CreateCheckContextMenuItem("ShowAxisY", Diagram.AxisY.Visible, ChartContextMenuEnum.lkItemAxisY));
                pItems.Add(CreateCheckContextMenuItem("ShowLegend", ctlChart.Legend.Visible, ChartContextMenuEnum.lkItemLegend));
                pItems.Add(new ToolStripSeparator());

                // The typed overloads add their entries in this order: diagram, X axis, Y axis,
                // then legend.
                OnContextMenuOpening(pItems, pXYDiagram);
                OnContextMenuOpening(pItems, pXYDiagram.AxisX);
                OnContextMenuOpening(pItems, pXYDiagram.AxisY);
                OnContextMenuOpening(pItems, ctlChart.Legend);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can extend or replace the X axis submenu; a null axis adds
        /// nothing.
        /// </summary>
        protected virtual void OnContextMenuOpening(ToolStripItemCollection pItems, AxisX pContext)
        {
            ToolStripMenuItem pParentMenuItem = null;
            ToolStripMenuItem pXMenuItem = null;

            if (pContext != null)
            {
                // Each axis menu holds an optional Field submenu, followed by check items for
                // reverse, grid lines and labels.
                pParentMenuItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.AxisX"));
                pItems.Add(pParentMenuItem);

                pXMenuItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Field"));
                // OnContextMenuAddChartFields fills the submenu and is given the axis field
                // currently set on the report chart.
                OnContextMenuAddChartFields(pXMenuItem.DropDownItems, m_pChartBrick.Report.Chart.AxisXField);

                // An empty Field submenu is left out; otherwise every entry is wired to the X
                // field handler, which reads the entry's text.
                if (pXMenuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem oXItem in pXMenuItem.DropDownItems)
                    {
                        oXItem.Click += OnContextMenuAxisXFieldSelected;
                    }

                    pParentMenuItem.DropDownItems.Add(pXMenuItem);
                }

                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowReverse", pContext.Reverse, ChartContextMenuEnum.lkItemAxisXReverse));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowGridLines", pContext.GridLines.Visible, ChartContextMenuEnum.lkItemAxisXGridLines));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowMinorGridLines", pContext.GridLines.MinorVisible, ChartContextMenuEnum.lkItemAxisXMinorGridLines));
                pParentMenuItem.DropDownItems.Add(new ToolStripSeparator());
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowLabels", pContext.Label.Visible, ChartContextMenuEnum.lkItemAxisXLabels));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowStaggered", pContext.Label.Staggered, ChartContextMenuEnum.lkItemAxisXStaggered));
            }
        }

        protected virtual void OnContextMenuOpening(ToolStripItemCollection pItems, AxisY pContext)
        {
            ToolStripMenuItem pParentMenuItem = null;
            ToolStripMenuItem pXMenuItem = null;

            if (pContext != null)
            {
                // Mirrors the X axis menu, but its entries are wired to the Y field handler and
                // its check items carry the Y enum values.
                pParentMenuItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.AxisY"));
                pItems.Add(pParentMenuItem);

                pXMenuItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Field"));
                OnContextMenuAddChartFields(pXMenuItem.DropDownItems, m_pChartBrick.Report.Chart.AxisYField);

                if (pXMenuItem.DropDownItems.Count > 0)
                {
                    foreach (ToolStripItem oXItem in pXMenuItem.DropDownItems)
                    {
                        oXItem.Click += OnContextMenuAxisYFieldSelected;
                    }

                    pParentMenuItem.DropDownItems.Add(pXMenuItem);
                }

                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowReverse", pContext.Reverse, ChartContextMenuEnum.lkItemAxisYReverse));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowGridLines", pContext.GridLines.Visible, ChartContextMenuEnum.lkItemAxisYGridLines));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowMinorGridLines", pContext.GridLines.MinorVisible, ChartContextMenuEnum.lkItemAxisYMinorGridLines));
                pParentMenuItem.DropDownItems.Add(new ToolStripSeparator());
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowLabels", pContext.Label.Visible, ChartContextMenuEnum.lkItemAxisYLabels));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowStaggered", pContext.Label.Staggered, ChartContextMenuEnum.lkItemAxisYStaggered));
            }
        }

        protected virtual void OnContextMenuOpening(ToolStripItemCollection pItems, XYDiagram pContext)
        {
            ToolStripMenuItem pParentMenuItem = null;

            if (pContext != null)
            {
                pParentMenuItem = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Diagram"));
                pItems.Add(pParentMenuItem);

                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowRotated", pContext.Rotated, ChartContextMenuEnum.lkItemRotated));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowBorder", pContext.DefaultPane.BorderVisible, ChartContextMenuEnum.lkItemBorder));
                pParentMenuItem.DropDownItems.Add(CreateCheckContextMenuItem("ShowShadow", pContext.DefaultPane.Shadow.Visible, ChartContextMenuEnum.lkItemShadow));
            }
        }

        protected virtual void RefreshDiagram()
        {
            XYDiagram pDiagram = Diagram;

            if (pDiagram != null)
            {
                // A Y grid spacing below 1 is raised to 1 (0.5 becomes 1), matching the
                // whole-number Y labels set just below.
                if (pDiagram.AxisY.GridSpacing < 1)
                {
                    pDiagram.AxisY.GridSpacing = 1;
                }

                pDiagram.AxisY.NumericOptions.Format = NumericFormat.Number;
                pDiagram.AxisY.NumericOptions.Precision = 0;
            }
        }

        /// <summary>
        /// Sealed, so subclasses adjust the result through RefreshDiagram, RefreshSeries and
        /// RefreshSeriesLabel; the diagram is normalised before the series.
        /// </summary>
        protected sealed override void Refreshed()
        {
            RefreshDiagram();
            RefreshSeries();
        }

        /// <summary>
        /// All series share one precision, decided by the first point of the first series: 2 when
        /// its first value has a fractional part, otherwise 0. With no series nothing changes; with
        /// series but no points, every series gets 0.
        /// </summary>
        protected virtual void RefreshSeries()
        {
            int nPrecision = 0;

            if (ctlChart.Series.Count > 0)
            {
                // For example, a first value of 12.5 differs from Math.Floor(12.5) = 12 and gives
                // precision 2, while 12.0 equals its floor and gives 0. The count and length
                // checks prevent indexing into empty collections.
                if (ctlChart.Series[0].Points.Count > 0 && ctlChart.Series[0].Points[0].Values.Length > 0 && ctlChart.Series[0].Points[0].Values[0] != Math.Floor(ctlChart.Series[0].Points[0].Values[0]))
                {
                    nPrecision = 2;
                }

                foreach (Series pSeries in ctlChart.Series)
                {
                    pSeries.PointOptions.ValueNumericOptions.Format = NumericFormat.Number;
                    pSeries.PointOptions.ValueNumericOptions.Precision = nPrecision;

                    // Hook called once per series with that series' label; the default
                    // implementation does nothing.
                    RefreshSeriesLabel(pSeries.Label);
                }
            }
        }

        protected virtual void RefreshSeriesLabel(object pLabel)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components is null if InitializeComponent never ran; base disposal runs in either
            // case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
