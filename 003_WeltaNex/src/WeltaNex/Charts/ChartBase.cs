/*
 * Hosts a chart control that draws report data from a pivot grid as series, with subclasses fixing
 * the chart type through ViewType. ActivateChart builds the chart on first use: it switches the
 * series template to the view type, runs Refresh and then reapplies any saved XML layout. Refresh
 * clears the series, checks or picks the axis and legend fields, rebuilds the series from the
 * brick's data source and fills blank names from the fields' EmptyValueText. A right click builds
 * a fresh context menu on each click, which the connected editor can extend, and handled clicks
 * report a layout change back to that editor. Save writes the chart's layout and view type back
 * into the report so a later CreateChart can restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Printing;
using DevExpress.XtraPivotGrid;

using WeltaNex.Controls;
using WeltaNex.EditableControls;
using WeltaNex.Converters;
using WeltaNex.Data;
using WeltaNex.Interfaces;
using WeltaNex.Reports;
using WeltaNex.Utils;

namespace WeltaNex.Charts
{
	/// <summary>
	/// Summary description for ChartBase.
	/// </summary>
	class ChartBase : LimeUserControl
	{
		/// <summary>
		/// Values come in blocks of twenty: general items from 0, axis X items from 20, axis Y
		/// items from 40 and legend items from 60 (for example lkItemLegendShadow is 61).
		/// </summary>
		protected enum ChartContextMenuEnum { lkItemAxisX = 0, 
			lkItemAxisY, lkItemLegend, lkItemRotated, lkItemBorder, lkItemShadow,
			lkItemAxisXGridLines = 20, lkItemAxisXMinorGridLines,
			lkItemAxisXLabels, lkItemAxisXTitle, lkItemAxisXReverse, lkItemAxisXStaggered,
			lkItemAxisYReverse = 40, lkItemAxisYGridLines, lkItemAxisYMinorGridLines,
			lkItemAxisYLabels, lkItemAxisYStaggered, lkItemLegendBorder = 60, 
			lkItemLegendShadow, lkItemLegendMarker, lkItemLegendHorzAlignment, 
			lkItemLegendVertAlignment, lkItemLegendDirection };


		#region Event declarations

		public EventHandler LayoutModified = null;
		
		#endregion

		#region Private member variables

		protected BrickChart m_pChartBrick;
		protected string m_sSortString = "";
		protected IBrickChartEditor m_pEditor = null;
		/// <summary>
		/// Set only at the end of CreateChart, so ActivateChart does the full build once and only
		/// calls Refresh after that.
		/// </summary>
		protected bool m_bCreated = false;

		private IContainer components = null;
		protected ChartControl ctlChart;

		#endregion
	
		#region Constructors, disposers etc.
	
		protected ChartBase(BrickChart pChartBrick) : base()
		{
			// Stored before InitializeComponent so the brick is in place before the chart control
			// and its event handlers are created.
			m_pChartBrick = pChartBrick;
			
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
			this.ctlChart = new DevExpress.XtraCharts.ChartControl();
			((System.ComponentModel.ISupportInitialize)(this.ctlChart)).BeginInit();
			this.SuspendLayout();
			// 
			// ctlChart
			// 
			this.ctlChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlChart.Location = new System.Drawing.Point(0, 0);
			this.ctlChart.Name = "ctlChart";
			this.ctlChart.RuntimeSelection = true;
			this.ctlChart.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
			this.ctlChart.Size = new System.Drawing.Size(630, 349);
			this.ctlChart.TabIndex = 0;
			this.ctlChart.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
			this.ctlChart.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.OnChartObjectHotTracked);
			this.ctlChart.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.OnChartObjectSelected);
			// 
			// ChartBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.ctlChart);
			this.Name = "ChartBase";
			this.Size = new System.Drawing.Size(630, 349);
			((System.ComponentModel.ISupportInitialize)(this.ctlChart)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	
		#region Properties
	
		public virtual ViewType ViewType
		{
			get
			{
				// Subclasses must override this, because CreateChart, CreatePrimarySeries and
				// SaveLayout all read it and would throw otherwise.
				throw new InfoException("ChartBase.ViewType must be overridden.");
			}
		}

		public ChartControl ChartControl
		{
			get
			{
				return ctlChart;
			}
		}

		#endregion
	
		#region Methods

		public void ActivateChart()
		{
			// If CreateChart throws before its last line, the flag stays false and the next
			// activation tries the full build again.
			if (!m_bCreated)
				CreateChart();
			else 
				Refresh();
		}

		protected virtual void AfterLoadLayout(ReportChart pChart)
		{
		}

		protected virtual void AfterSaveLayout(ReportChart pChart)
		{
		}

		public void Connect(IBrickChartEditor pEditor)
		{
			m_pEditor = pEditor;
		}

		protected void CreateChart()
		{
			// The template view is changed before Refresh so that series built there use this
			// chart's type.
			ctlChart.SeriesTemplate.ChangeView(this.ViewType);
			Refresh();
			
			// A saved layout is applied only when it was saved from the same view type, and only
			// after Refresh has filled the series.
			if (this.ViewType == m_pChartBrick.Report.Chart.ViewType)
			{
				LoadLayout(m_pChartBrick.Report.Chart);
			}
			
			m_bCreated = true;
		}

		protected virtual ToolStripMenuItem CreateCheckContextMenuItem(string sResID, bool bChecked, 
			ChartContextMenuEnum nItem)
		{
			// The Tag carries the enum value that the shared click handler switches on, and
			// Checked shows the current state of the setting.
			ToolStripMenuItem pMenuItem = 
				new ToolStripMenuItem(AddinLocalizer.GetString(sResID, "ChartMenu"));

			pMenuItem.Checked = bChecked;
			pMenuItem.Tag = nItem;
			
			pMenuItem.Click += new EventHandler(OnContextMenuItemClick);
			
			return pMenuItem;
		}

		protected virtual ToolStripMenuItem CreateContextMenuItem(string sResID, 
			ChartContextMenuEnum nItem)
		{
			ToolStripMenuItem pMenuItem = 
				new ToolStripMenuItem(AddinLocalizer.GetString(sResID, "ChartMenu"));

			pMenuItem.Tag = nItem;
			
			pMenuItem.Click += new EventHandler(OnContextMenuItemClick);
			
			return pMenuItem;
		}

		protected virtual bool CreateDefaultChart()
		{
			PivotGridAnalyzer pGrid = m_pChartBrick.PivotGridAnalyzer;
			ReportChart pChart = m_pChartBrick.Report.Chart;
			// The fields are picked from counts, and fewer than two usable fields means no chart
			// can be drawn.
			int nFieldCount = pGrid.GetValidChartFieldCount(AreaEnum.All);
			
			if (nFieldCount < 2)
				return false;
				
			// With exactly two fields there is no legend, and the number of data fields decides
			// which fields go on X and Y.
			if (2 == nFieldCount) 
			{
				nFieldCount = pGrid.GetValidChartFieldCount(AreaEnum.Data);

				switch (nFieldCount) 
				{
					case 0:
						// Dimensions x 2, values x 0 (Aggregate function Count is used)
						pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 0);
						pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 1);
						break;

					case 1:
						// Dimension x 1, value x 1
						pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 0);
						pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 0);
						break;

					case 2:
						// Dimension x 0, value x 2
						pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.Data, 0);
						pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 1);
						break;
				}

				return true;
			}
			
			// With three or more fields a legend is added, and the number of dimension fields
			// decides where each field goes; for example one dimension and two values gives the
			// dimension as legend, value 0 on X and value 1 on Y.
			nFieldCount = pGrid.GetValidChartFieldCount(AreaEnum.ColumnFilterRow);

			switch (nFieldCount) 
			{
				case 0:
					// Dimensions x 0, values x 3
					pChart.LegendField = pGrid.GetValidChartField(AreaEnum.Data, 0);
					pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.Data, 1);
					pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 2);
					break;

				case 1:
					// Dimensions x 1, values x 2
					pChart.LegendField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 0);
					pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.Data, 0);
					pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 1);
					break;

				case 2:
					// Dimensions x 2, values x 1
					pChart.LegendField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 0);
					pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 1);
					pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 0);
					break;
				
				default:
					// Find some values need...
					pChart.LegendField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 0);
					pChart.AxisXField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 1);

					// With three or more dimensions, Y takes the first data field if there is one,
					// or else the third dimension.
					if (pGrid.GetValidChartFieldCount(AreaEnum.Data) > 0)
						pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.Data, 0);
					else
						pChart.AxisYField = pGrid.GetValidChartField(AreaEnum.ColumnFilterRow, 2);
						
					break;
			}

			return true;
		}

		protected virtual void CreatePrimarySeries(ChartSeriesDataSource pDataSource, 
			ReportChart pChart)
		{
			Series s = null;
			SeriesPoint p = null;
			
			// Nothing is added when the data source has no series, which leaves the chart empty.
			if ((pDataSource.Series != null) && (pDataSource.Series.Length > 0)) 
			{
				if (pChart.LegendField != null) 
				{
					// One chart series is made per data-source series, and a series without points
					// is not added.
					if (pChart.AxisXField != null) 
					{
						// Dimensions = 2/3
						for (int i = 0; i < pDataSource.Series.Length; i++) 
						{
							s = new Series(pDataSource.Series[i].Name, this.ViewType);
						
							foreach (ChartSeriesPointData pointData in pDataSource.Series[i].Points)
							{
								p = new SeriesPoint(pointData.ArgumentText, pointData.ValueAsDouble);
								s.Points.Add(p);
							}

							if (s.Points.Count > 0)
								ctlChart.Series.Add(s);
						}
					}
					else 
					{
						// Dimensions = 1
						for (int i = 0; i < pDataSource.Series[0].Points.Length; i++) 
						{
							// With a legend but no X field, each point of the first data-source
							// series becomes its own series holding one point, named by its
							// argument.
							s = new Series(pDataSource.Series[0].Points[i].ArgumentText, this.ViewType);
							s.Points.Add(new SeriesPoint(pDataSource.Series[0].Points[i].ArgumentText, 
								pDataSource.Series[0].Points[i].ValueAsDouble));
							
							ctlChart.Series.Add(s);
						}
					}
				}
				else 
				{ 
					// Dimensions = 0/1
					s = new Series(pDataSource.Series[0].Name, this.ViewType);
		
					// Without a legend, the first data-source series is copied into a single chart
					// series, which is added only if it has points.
					foreach (ChartSeriesPointData pointData in pDataSource.Series[0].Points)
					{
						p = new SeriesPoint(pointData.ArgumentText, pointData.ValueAsDouble);
						s.Points.Add(p);
					}
					
					if (s.Points.Count > 0)
						ctlChart.Series.Add(s);
				}
			}
		}

		public virtual void DeactivateChart()
		{
			// Dropping the editor means later layout changes are not reported and the editor adds
			// no more context menu items.
			if (m_pEditor != null) 
				m_pEditor = null;
		}

		public virtual object GetDefaultEditableControl()
		{
			return ctlChart;
		}

		public object[] GetEditableControls()
		{
			// Returns a list with IEditableControls (e.g. EditableLegend)
			ArrayList pControls = new ArrayList();
			
			// The virtual overload fills the list, so subclasses can add their own editable parts
			// after the base legend and chart.
			GetEditableControls(pControls);
			
			return pControls.ToArray();
		}

		protected virtual void GetEditableControls(ArrayList pControls)
		{
			pControls.Add(new EditableLegend(ctlChart.Legend));
			pControls.Add(new EditableChart(m_pChartBrick, ctlChart));
		}

		protected virtual bool IsViewTypeLayoutSupported(ViewType nViewType)
		{
			return (this.ViewType == nViewType);
		}

		private void LoadLayout(ReportChart pChart)
		{
			MemoryStream m = null;
			
			try 
			{
				// An empty layout, or one saved for a view type this chart does not accept, leaves
				// the chart as Refresh built it.
				if ((pChart.Layout.Length > 0) && 
					this.IsViewTypeLayoutSupported(pChart.ViewType)) 
				{
					// The XML is parsed and saved into a memory stream because the chart loads its
					// layout only from a stream, and the stream must be rewound before reading.
					XmlDocument doc = new XmlDocument();

					// open the xml doc
					doc.LoadXml(pChart.Layout);
					
					// prepare the xml file for load from the memory stream
					m = new MemoryStream();
					doc.Save(m);
					m.Flush();
					m.Position = 0;
						
					// load the saved file from layout
					ctlChart.LoadFromStream(m);

					AfterLoadLayout(m_pChartBrick.Report.Chart);
				}
			}
			catch (Exception ex) 
			{
				// Load errors, such as malformed XML, are only logged, so the chart still shows
				// with its default look.
				Jalvedor.DebugPrint(ex);
			}
			finally 
			{
				if (null != m)
					m.Close();
			}
		}

		private void OnChartObjectHotTracked(object sender, HotTrackEventArgs e)
		{
			// Hot-tracking is always cancelled, so chart elements are not highlighted when the
			// mouse passes over them.
			e.Cancel = true;
		}

		private void OnChartObjectSelected(object sender, HotTrackEventArgs e)
		{
			OnChartObjectSelected(e);
		}

		protected virtual void OnChartObjectSelected(HotTrackEventArgs e)
		{
			// Selection is cancelled by default, and a subclass can override this to allow it.
			e.Cancel = true;		
		}

		protected void OnContextMenuAddChartFields(ToolStripItemCollection pItems, ReportField pFieldInUse)
		{
			ToolStripMenuItem pMenuItem = null;
			ReportField pChartField = null;
			// Captions are the sort key, so the menu lists fields alphabetically; SortedList.Add
			// throws on a duplicate caption.
			SortedList<string, ReportField> fields = new SortedList<String, ReportField>();
			 
            foreach (ReportField fld in m_pChartBrick.Report.Pivot.Fields)
            {
                fields.Add(fld.Caption, fld);
            }

            for (int i = 0; i < fields.Count; i++)
			{	
                pChartField = fields[fields.Keys[i]];
				if (null != pChartField) 
				{
					pMenuItem = new ToolStripMenuItem(pChartField.Caption);
					// The field in use is marked by reference, and these items get no click
					// handler here, so the caller attaches one.
					pMenuItem.Checked = (pChartField == pFieldInUse);

					pItems.Add(pMenuItem);
				}
			}
		}
		
		private void OnContextMenuItemClick(object sender, EventArgs e)
		{
			ToolStripMenuItem pItem = null;
			
			try 
			{
				pItem = sender as ToolStripMenuItem;
				// Only a handled item reports a layout change to the editor, and any error is
				// shown to the user and not passed on.
				if ((null != pItem) && 
					this.OnContextMenuItemClick(pItem, (ChartContextMenuEnum)pItem.Tag))
					SetLayoutModified();
			}
			catch (Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		protected virtual bool OnContextMenuItemClick(ToolStripMenuItem pItem, 
			ChartContextMenuEnum nItem)
		{
			switch (nItem)
			{
				case ChartContextMenuEnum.lkItemLegend:
					// Checked still holds the state from before the click, so its negation is the
					// new value.
					ChartControl.Legend.Visible = !pItem.Checked;					
					return true;
					
				case ChartContextMenuEnum.lkItemLegendBorder:
					ChartControl.Legend.Border.Visible = !pItem.Checked;
					
					// A border or shadow switched on with a thickness or size below 1 is set to 1.
					if (ChartControl.Legend.Border.Visible && 
						(1 > ChartControl.Legend.Border.Thickness))
						ChartControl.Legend.Border.Thickness = 1;
					return true;
				
				case ChartContextMenuEnum.lkItemLegendShadow:
					ChartControl.Legend.Shadow.Visible = !pItem.Checked;
					
					if (ChartControl.Legend.Shadow.Visible && 
						(1 > ChartControl.Legend.Shadow.Size))
						ChartControl.Legend.Shadow.Size = 1;
					return true;
					
				case ChartContextMenuEnum.lkItemLegendMarker:
					ChartControl.Legend.MarkerVisible = !pItem.Checked;					
					return true;
					
				case ChartContextMenuEnum.lkItemLegendHorzAlignment:
					// The alignment and direction items turn their own text back into a legend
					// value through the converters, so the item text must be one of the converter
					// options.
					ChartControl.Legend.AlignmentHorizontal = 
						LegendAlignHorzConverter.GetValue(pItem.Text);
					return true;
					
				case ChartContextMenuEnum.lkItemLegendVertAlignment:
					ChartControl.Legend.AlignmentVertical = 
						LegendAlignVertConverter.GetValue(pItem.Text);
					return true;
					
				case ChartContextMenuEnum.lkItemLegendDirection:
					ChartControl.Legend.Direction = LegendDirectionConverter.GetValue(pItem.Text);
					return true;
			}
			
			// Any other item returns false, so no layout change is reported.
			return false;
		}
		
		protected virtual void OnContextMenuOpening(ToolStripItemCollection pItems, object pContext)
		{
		}

		private void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			object pContext = null;
			
			try 
			{
				// pContext is always null here, and only the right button opens a menu.
				if (System.Windows.Forms.MouseButtons.Right == e.Button)
					OpenContextMenu(e.X, e.Y, pContext);
			}
			catch (Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		private void OpenContextMenu(int x, int y, object pContext)
		{
			ContextMenuStrip pMenu = null;
			
			try 
			{
				pMenu = new ContextMenuStrip();
				
				// pContext is typed object, so this call binds to the object overload and not to
				// the Legend overload.
				OnContextMenuOpening(pMenu.Items, pContext);
						
				if (null != m_pEditor) 
				{
					m_pEditor.ContextMenuOpening(pMenu.Items);
					
					// Fix all toolstrips...
					FixToolStrips(pMenu.Items);
				}
				
				// The click coordinates are relative to ctlChart, which fills this control from
				// 0,0, so converting them through this control gives the right screen point; an
				// empty menu is not shown.
				if (0 < pMenu.Items.Count)
					pMenu.Show(PointToScreen(new System.Drawing.Point(x, y)));
			}
			catch (Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		private void OnContextMenuLegendFieldSelected(object sender, EventArgs e)
		{
			ReportField pReportField = null;
			
			try
			{
				// The field is found by the item's caption text, and nothing happens if it is not
				// found or is already the legend field.
				pReportField = 
					m_pChartBrick.Report.Pivot.Fields.Lookup(
					(sender as ToolStripMenuItem).Text);
					
				if ((null != pReportField) && (pReportField != 
					m_pChartBrick.Report.Chart.LegendField))
				{
					m_pChartBrick.Report.Chart.LegendField = pReportField;
					// Marking the chart as edited stops ValidateChart from replacing the user's
					// choice with default fields, and Requery reloads the data with the new legend
					// field.
					m_pChartBrick.Report.Chart.Edited = true;
					
					m_pChartBrick.Requery(DataRefreshModeEnum.Default);
				}
			}
			catch (Exception ex) 
			{
				AddinLocalizer.ShowError(ex);
			}
		}
		
		protected virtual void OnContextMenuOpening(ToolStripItemCollection pItems, Legend pContext)
		{
			ToolStripMenuItem pLegendMenu = null;
			ToolStripMenuItem pSubMenu = null;
			
			if (null != pContext)
			{
				pLegendMenu = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Legend"));
			
				pItems.Add(pLegendMenu);
				
				// Add available fields (for header)
				pSubMenu = new ToolStripMenuItem(AddinLocalizer.LoadString("ChartMenu.Field"));
				OnContextMenuAddChartFields(pSubMenu.DropDownItems, 
					m_pChartBrick.Report.Chart.LegendField);
				
				// The field submenu is attached only when it holds at least one field.
				if (0 < pSubMenu.DropDownItems.Count) 
				{
					foreach (ToolStripMenuItem pChartFieldMenu in pSubMenu.DropDownItems) 
					{
						pChartFieldMenu.Click += 
							new EventHandler(OnContextMenuLegendFieldSelected);
					}
					
					pLegendMenu.DropDownItems.Add(pSubMenu);
				}
						
				// Add checkbox menuitems for layout
				pLegendMenu.DropDownItems.Add(CreateCheckContextMenuItem("ShowMarker", 
					pContext.MarkerVisible, ChartContextMenuEnum.lkItemLegendMarker));
				pLegendMenu.DropDownItems.Add(CreateCheckContextMenuItem("ShowBorder", 
					pContext.Border.Visible, ChartContextMenuEnum.lkItemLegendBorder));
				pLegendMenu.DropDownItems.Add(CreateCheckContextMenuItem("ShowShadow", 
					pContext.Shadow.Visible, ChartContextMenuEnum.lkItemLegendShadow));
				
				pLegendMenu.DropDownItems.Add(new ToolStripSeparator());
				
				string[] pAlignHorz = LegendAlignHorzConverter.GetOptions();
				string sAlignHorz = LegendAlignHorzConverter.GetText(
					pContext.AlignmentHorizontal);
				
				// Alignment horizontal submenu
				pSubMenu = new ToolStripMenuItem(
					AddinLocalizer.LoadString("EditableString.AlignmentHorizontal"));
				
				pLegendMenu.DropDownItems.Add(pSubMenu);
				
				// Each option is checked when its text equals the text of the legend's current
				// value, so the submenus work like radio groups.
				foreach (string sAlign in pAlignHorz) 
				{
					pSubMenu.DropDownItems.Add(CreateCheckContextMenuItem(sAlign, 
						(sAlign == sAlignHorz), 
						ChartContextMenuEnum.lkItemLegendHorzAlignment));
				}

				string[] pAlignVert = LegendAlignVertConverter.GetOptions();
				string sAlignVert = LegendAlignVertConverter.GetText(
					pContext.AlignmentVertical);
				
				// Alignment vertical submenu
				pSubMenu = new ToolStripMenuItem(
					AddinLocalizer.LoadString("EditableString.AlignmentVertical"));
				
				pLegendMenu.DropDownItems.Add(pSubMenu);
				
				foreach (string sAlign in pAlignVert) 
				{
					pSubMenu.DropDownItems.Add(CreateCheckContextMenuItem(sAlign, 
						(sAlign == sAlignVert), 
						ChartContextMenuEnum.lkItemLegendVertAlignment));
				}
				
				string[] pDirection = LegendDirectionConverter.GetOptions();
				string sDirection = LegendDirectionConverter.GetText(
					pContext.Direction);
				
				// Direction submenu
				pSubMenu = new ToolStripMenuItem(
					AddinLocalizer.LoadString("EditableString.Direction"));
				
				pLegendMenu.DropDownItems.Add(pSubMenu);
				
				foreach (string sItem in pDirection) 
				{
					pSubMenu.DropDownItems.Add(CreateCheckContextMenuItem(sItem, 
						(sItem == sDirection), 
						ChartContextMenuEnum.lkItemLegendDirection));
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			
			// The null check covers size changes raised before InitializeComponent has created
			// ctlChart.
			if (null != ctlChart)
				ctlChart.Size = new Size(ClientSize.Width, ClientSize.Height);
		}
		
		public virtual void Refresh()
		{
			ReportChart pChart = null;
			ChartSeriesDataSource pDataSource = null;			
			PivotGridField pLegendColumn = null;
			PivotGridField pAxisXColumn = null;
			
			// Layout is suspended while series are cleared and rebuilt; if ValidateChart fails the
			// chart stays empty but Refreshed still runs.
			SuspendLayout();
			
			// Clear all series...
			if (ctlChart.Series.Count > 0)
				ctlChart.Series.Clear();
			
			if (ValidateChart())
			{
				pChart = m_pChartBrick.Report.Chart;
				
				pDataSource = 
					new ChartSeriesDataSource(pChart, m_pChartBrick.DataSource as ChartDataSource);
			
				// Create primary series
				CreatePrimarySeries(pDataSource, pChart);

				pLegendColumn = m_pChartBrick.PivotGridAnalyzer.GetField(pChart.LegendFieldName);
				// A field whose EmptyValueText is empty is dropped, because it would give nothing
				// to substitute.
				if (null != pLegendColumn && (pLegendColumn.EmptyValueText.Length == 0))
					pLegendColumn = null;
				
				if (0 < pChart.AxisXFieldName.Length) 
				{
					pAxisXColumn = m_pChartBrick.PivotGridAnalyzer.GetField(pChart.AxisXFieldName);
					if (null != pAxisXColumn && (pAxisXColumn.EmptyValueText.Length == 0))
						pAxisXColumn = null;
				}
				
				// Set "EmptyValueText" for all series and points without a value...
				if ((null != pLegendColumn) || (null != pAxisXColumn)) 
				{
					foreach (Series pSeries in ctlChart.Series) 
					{
						// Blank or space-only series names and point arguments get the field's
						// EmptyValueText; for example a series named "  " trims to length 0 and is
						// renamed.
						if ((null != pLegendColumn) && (0 == pSeries.Name.Trim().Length))
							pSeries.Name = pLegendColumn.EmptyValueText;
						
						if (null != pAxisXColumn) 
						{
							foreach (SeriesPoint pPoint in pSeries.Points) 
							{
								if (0 == pPoint.Argument.Trim().Length)
									pPoint.Argument = pAxisXColumn.EmptyValueText;
							}
						}
					}
				}
			}
            
			ResumeLayout(true);
			
			Refreshed();
		}

		protected virtual void Refreshed()
		{
		}
		
		public void Save()
		{
			// The print size mode is set before saving so that it is stored in the layout.
			ctlChart.OptionsPrint.SizeMode = PrintSizeMode.None;

			SaveLayout(m_pChartBrick.Report.Chart);
		}

		private void SaveLayout(ReportChart pChart)
		{
			Stream s = null;
			StreamReader r = null;
			System.Text.Encoding encoding = System.Text.Encoding.Unicode;
				
			try 
			{
				s = new MemoryStream();
				s.Seek(0, SeekOrigin.Begin);
				
				ctlChart.SaveToStream(s);
				
				s.Flush();
				s.Position = 0;
				
				// The layout is read back as UTF-16 text and stored with the view type, which
				// CreateChart compares before it reloads the layout.
				r = new StreamReader(s, encoding);
				
				pChart.Layout = r.ReadToEnd();
				pChart.ViewType = this.ViewType;
				
				AfterSaveLayout(m_pChartBrick.Report.Chart);
			}
			catch (Exception ex) 
			{
				// Save errors are passed on to the caller, unlike load errors, which are only
				// logged.
				throw ex;
			}
			finally 
			{
				if (r != null)
					r.Close();
				
				if (s != null)
					s.Close();
			}
		}
		
		protected void SetLayoutModified()
		{
			if (null != m_pEditor)
				m_pEditor.LayoutModified();
		}
		
		public void SetSelectedObject(object pObject)
		{
			// RuntimeSelection is switched on in InitializeComponent, so a selection is applied
			// unless that setting is later turned off.
			if (ctlChart.RuntimeSelection)
				ctlChart.SetObjectSelection(pObject);
		}
		
		protected virtual bool ValidateChart()
		{
			PivotGridAnalyzer pGrid = m_pChartBrick.PivotGridAnalyzer;
			ReportChart pChart = m_pChartBrick.Report.Chart;
			ChartDataSource pDataSource = m_pChartBrick.DataSource as ChartDataSource;
			bool bValid = false;
			
			// A data source with no rows makes the chart invalid, so Refresh draws nothing.
			if (0 < pDataSource.Count) 
			{
				if (pChart.IsValid) 
				{
					// Valid chart fields, but enough of available chart fields?
					bValid = true;					
					
					// A chart the user has not edited that uses only two fields is rebuilt when
					// more fields are available; for example two saved fields and three usable
					// fields give a legend, X and Y from CreateDefaultChart.
					if (!pChart.Edited && (2 == pChart.FieldCount) && 
						(2 < pGrid.GetValidChartFieldCount(AreaEnum.All)))
					{
						bValid = CreateDefaultChart(); 
					}
				}
				else 
				{
					// New chart fields needs...
					bValid = CreateDefaultChart();
				}
			}
			
			return bValid;
		}
		#endregion
	}
}
