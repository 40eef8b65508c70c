/*
 * Lets a user edit a pivot grid brick inside a brick editor host, reached through m_pEditor.
 * InitializeEditor binds the brick and its pivot grid control, wraps existing fields for editing
 * in Edit mode, and hooks the grid's FieldAreaChanged, KeyDown, ShowMenu and MouseUp events. On
 * mouse up the clicked header or grid is selected in the property editor; on a right-click the hit
 * is also stored in m_pHitInfo and a context menu is built, and that menu's handlers later act on
 * the stored hit. Adding or removing a field changes the report's pivot field list and the grid's
 * field collection together, then marks the editor modified and requeries. A requery flagged
 * during initialization runs on the next ActivateEditor call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraPivotGrid;

using WeltaNex.Converters;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Interfaces;
using WeltaNex.Utils;
using WeltaNex.Reports;

namespace WeltaNex.Controls
{
	/// <summary>
	/// UserControll for editing pivot grid bricks. The class is instantiated and
	/// managed by the BrickEditor class.
	/// </summary>
	internal class PivotGridEditor : BrickEditorBase
	{
		/// <summary>
		/// The brick being edited, assigned in InitializeEditor. Almost every method reads its
		/// Report, Mode or DataSource, so InitializeEditor must run before any of them.
		/// </summary>
		private BrickPivotGrid				m_pBrick;
		/// <summary>
		/// Hit info from the last right-click, stored by OnMouseUp. The context menu handlers use
		/// its HeaderField or ValueInfo, so they act on whatever was under the mouse when the menu
		/// opened.
		/// </summary>
		private PivotGridHitInfo			m_pHitInfo;
		/// <summary>
		/// Set by InitializeEditor when the report already has pivot fields. ActivateEditor clears
		/// it and requeries once.
		/// </summary>
		private bool						m_bNeedsRequery;
		/// <summary>
		/// The grid owned by the brick. It is null until InitializeEditor copies it from
		/// m_pBrick.PivotGridControl and registers it as the brick control.
		/// </summary>
		private PivotGridControl			m_pPivotGridControl;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Built from the resource stream in InitializeComponent and exposed through ContextImages.
		/// It is owned by the components container, which disposes it.
		/// </summary>
		private ImageList				ctlContextImages;

		public PivotGridEditor()
		{
			// Only designer components are created here. The brick, the grid and the event wiring
			// all arrive later through InitializeEditor.
			this.InitializeComponent();
		}

		#region Public properties

		public ImageList ContextImages
		{
			get { return this.ctlContextImages; }
		}

		public PivotGridControl PivotGridControl
		{
			// Returns null until InitializeEditor has run.
			get{return m_pPivotGridControl;}
		}

		#endregion

		#region IBrickEditor members

		/// <summary>
		/// Called by the instance of BrickEditor when the editor is activated.
		///	Performs runtime tasks based on the setting of properties specific
		///	to the brick being edited.
		/// </summary>
		public override void ActivateEditor()
		{
			WeltaNex.Data.Context			pContext = null;

			try
			{
				// If the data context uses the explorer range type but has no explorer range
				// chosen yet, a default explorer range is set before the editor does anything
				// else.
				pContext = m_pBrick.DataSource.Context;
				if(RangeTypeEnum.Explorer == pContext.RangeType && ExplorerRangeTypeEnum.None == pContext.ExplorerRangeType)
				{
					pContext.SetDefaultRangeExplorerRange((int)ExplorerRangeTypeEnum.None);
				}

				// Keeps the property grid toolbar button's checked state in line with whether the
				// control editor is currently shown.
				if(IsControlEditorVisible)
                {
					m_pEditor.SetCheckedStatusOnToolbarButton("btnViewPropertyGrid", true); 
                }
				else
				{
					m_pEditor.SetCheckedStatusOnToolbarButton("btnViewPropertyGrid", false);

				}

				m_pEditor.EnableDisableToolbarButton("btnEditNewField", true);
				// Remove Field is enabled only when the report has at least one pivot field.
				m_pEditor.EnableDisableToolbarButton("btnEditRemoveField", (m_pBrick.Report.Pivot.Fields.Count > 0));

				if(m_bNeedsRequery)
				{
					// The flag is cleared before Requery runs, so if the requery throws it is not
					// attempted again on a later activation.
					m_bNeedsRequery = false;
					Requery(DataRefreshModeEnum.Default);
				}

				//if we open the preview from the Report Previewer we have to Toggle it here.
				if(PreviewModeEnum.TogglePreviewModeImmediatly == (PreviewModeEnum.TogglePreviewModeImmediatly & (PreviewModeEnum)m_pEditor.PreviewMode))
                {
					// PreviewMode is tested as a bit flag: the preview toggles whenever the
					// TogglePreviewModeImmediatly bit is set, whatever other bits are present.
					TogglePreview(true); 
                }
				
			}
			catch(Exception ex)
			{
				// A printer exception is logged, shown to the user only when this editor is the
				// active one, and the preview is then closed. Any other exception is shown as a
				// general error.
				if(ex is PrinterException)
                {
					LogError("PivotGridEditor.Activate", ex.Message);

					if(this == m_pEditor.ActiveEditor as PivotGridEditor)
                    {
						AddinLocalizer.MessageBox(AddinLocalizer.LoadString("Exception.PrinterNotSupported"),
							MessageBoxButtons.OK, MessageBoxIcon.Asterisk); 
                    }
					
					m_pEditor.ClosePreview();

                }
				else
                {
					AddinLocalizer.ShowError(ex); 
                }
			}
		}
		
		/// <summary>
		/// Null fields are ignored, so a factory that returns null adds nothing. Requery runs after
		/// EndUpdate, so the brick may resize again by then. BestFit runs last so the column width
		/// reflects the requeried data.
		/// </summary>
		private void AddField(EditableField pField)
		{
			if(pField != null)
			{
				// The first field turns the header areas back on, because InitializeEditor hides
				// them for an empty report in Edit mode.
				if(0 == m_pBrick.Report.Pivot.Fields.Count)
				{
					m_pPivotGridControl.OptionsView.ShowColumnHeaders = true;
					m_pPivotGridControl.OptionsView.ShowDataHeaders = true;
					m_pPivotGridControl.OptionsView.ShowFilterHeaders = true;
					m_pPivotGridControl.OptionsView.ShowRowHeaders = true;
				}

				m_pBrick.BeginUpdate(true);				// Don't allow bricks to resize
				// The report field and the grid field are added together so the model and the
				// control stay paired. RemoveField takes both of them out again.
				m_pBrick.Report.Pivot.Fields.Add(pField.ReportField);
				m_pPivotGridControl.Fields.Add(pField.PivotGridField);
				this.SetControlEditorControl(pField, false);

				this.SetModified();

				m_pEditor.EnableDisableToolbarButton("btnEditRemoveField", true);
				m_pBrick.EndUpdate();				// Time to allow bricks to resize
				this.Requery(DataRefreshModeEnum.Default);

				pField.PivotGridField.BestFit();
			}
		}

		private void AddFieldHeaderContextMenuItems(ContextMenuStrip pMenu,PivotGridField pPivotField)
		{
			// Builds the header menu from the mode and the field's area. Rename is always offered
			// and Move To only when the field may be dragged. Data source, summary, format, sort,
			// top values, format conditions, remove and edit are offered only in Edit mode. The
			// show-empty-value toggle is offered only outside the data area.
			ReportField							pReportField = null;

			if(pMenu == null || pPivotField == null)
				return;

			// Get the report field so that we can see its properties
			pReportField = m_pBrick.Report.Pivot.Fields.Lookup(pPivotField.Caption);
			// Report fields are matched by caption here. If no report field has this caption, the
			// menu stays empty and OnMouseUp shows nothing.
			if(pReportField == null)
				return;

			// Rename
			pMenu.Items.Add(new ToolStripMenuItem(this.GetString("Rename"), null, new EventHandler(OnContextRenameClicked)));

			this.AddFieldHeaderContextMenuItemsArea(pMenu, pPivotField, pReportField);

			if(ReportModeEnum.Edit == m_pBrick.Mode)
			{
				// Data source
				pMenu.Items.Add(new ToolStripMenuItem(this.GetString("DataSource"), null, new EventHandler(OnContextDataSourceClicked)));
		
				pMenu.Items.Add(new ToolStripSeparator());

				this.AddFieldHeaderContextMenuItemsSummary(pMenu, pPivotField, pReportField);
				this.AddFieldHeaderContextMenuItemsFormat(pMenu, pPivotField, pReportField);
				this.AddFieldHeaderContextMenuItemsSortBy(pMenu, pPivotField, pReportField);

				// Top values apply only to fields in the row or column area.
				if(pPivotField.IsColumnOrRow)
                {
					pMenu.Items.Add(new ToolStripMenuItem(this.GetString("TopValues"), null, new EventHandler(OnContextTopValuesClicked))); 
                }

				if(PivotArea.DataArea == pPivotField.Area)
                {
					// Format conditions apply only to fields in the data area.
					pMenu.Items.Add(new ToolStripMenuItem(this.GetString("FormatConditions"), null, new EventHandler(OnContextFormatConditionsClicked))); 
                }
			}

			if(PivotArea.DataArea != pPivotField.Area)
			{
				ToolStripMenuItem		pMenuItem = new ToolStripMenuItem(
										AddinLocalizer.LoadString("EditableString.ShowEmptyValue"), 
										null, 
										new EventHandler(OnContextShowEmptyValueClick));
				// The checkmark shows the current setting, and OnContextShowEmptyValueClick writes
				// the opposite of it.
				pMenuItem.Checked = pReportField.ShowEmptyValue;
				pMenu.Items.Add(pMenuItem);
			}

			if(ReportModeEnum.Edit == m_pBrick.Mode)
			{
				pMenu.Items.Add("-");							// Line

				// Remove field
				pMenu.Items.Add(this.GetString("RemoveField"), null, new EventHandler(OnContextRemoveField));

				pMenu.Items.Add("-");							// Line

				// Edit field
				pMenu.Items.Add(this.GetString("EditField"), null, new EventHandler(OnContextEditField));
			}
		}

		private void AddFieldHeaderContextMenuItemsArea(ContextMenuStrip pMenu, PivotGridField pPivotField, ReportField pReportField)
		{
			ToolStripMenuItem			pMenuItem = null;
			ToolStripMenuItem			pSubmenu = null;
			string[]					oList = null;
			string						sArea = "";

			// A Move To submenu is built unless dragging is explicitly set to False; Default and
			// True both allow it.
			if(DefaultBoolean.False != pPivotField.Options.AllowDrag)
			{
				// Lists every area name except the field's current one. For a row field, every
				// other area is offered but Row is not. If nothing is left after that filter, the
				// submenu is not added.
				sArea = PivotAreaConverter.GetString(pPivotField.Area);
				oList = PivotAreaConverter.GetOptions();
				if(null != oList && 0 < oList.Length)
				{
					pSubmenu = new ToolStripMenuItem(this.GetString("MoveTo"));

					foreach(string sValue in oList)
					{
						if(sValue != sArea)
						{
							// The click handler receives the area's display text and converts it
							// back to an area value.
							pMenuItem = new ToolStripMenuItem(sValue, null, new EventHandler(OnContextFieldAreaSelected));
							pSubmenu.DropDownItems.Add(pMenuItem);
						}
					}

					if(0 < pSubmenu.DropDownItems.Count)
                    {
						pMenu.Items.Add(pSubmenu); 
                    }
				}
			}
		}

		private void AddFieldHeaderContextMenuItemsFormat(ContextMenuStrip pMenu, PivotGridField pPivotField, ReportField pReportField)
		{
			ToolStripMenuItem			pMenuItem = null;
			ToolStripMenuItem			pSubmenu = null;
			string[]					oList = null;
			string						sFormat = "";

			if(ReportModeEnum.Edit == m_pBrick.Mode)
			{
				// Fields outside the data area get value formats chosen by data type alone.
				// Data-area fields get cell formats chosen by data type and summary type.
				if(PivotArea.DataArea != pPivotField.Area)
				{
					sFormat = FormatConverter.GetString(pReportField.ValueFormat);
					// Type.GetType returns null for a type name it cannot resolve, and that null
					// is passed on to the converter as is.
					oList = FormatConverter.GetOptions(Type.GetType(pReportField.DataType));
				}
				else
				{
					sFormat = FormatConverter.GetString(pReportField.CellFormat);
					oList = CellFormatConverter.GetOptions(Type.GetType(pReportField.DataType), pPivotField.SummaryType);
				}

				if(null != oList && 0 < oList.Length)
				{
					pSubmenu = new ToolStripMenuItem(this.GetString("Format"));
					pMenu.Items.Add(pSubmenu);

					foreach(string sValue in oList)
					{
						pMenuItem = new ToolStripMenuItem(sValue, null, new EventHandler(OnContextFormatSelected));
						pSubmenu.DropDownItems.Add(pMenuItem);

						// The current format is found by comparing display strings, and only an
						// exact match is checked.
						if(sValue == sFormat)
                        {
							pMenuItem.Checked = true; 
                        }
					}
				}
			}
		}

		private void AddFieldHeaderContextMenuItemsSortBy(ContextMenuStrip pMenu, PivotGridField pPivotField, ReportField pReportField)
		{
			SortedList<string, PivotGridFieldBase>	oDataFields = null;
			ToolStripMenuItem			pSubMenu = null;
			ToolStripMenuItem			pMenuItem = null;
			PivotGridFieldBase			pSelectedDataField = null;
			PivotGridFieldBase			pDataField = null;
			int							i;

			// Offered only in Edit mode for row or column fields. It lists data-area fields by
			// caption, then a None entry. The entry matching the current SortBySummaryInfo.Field
			// is checked, or None when no sort field is set.
			if(ReportModeEnum.Edit == m_pBrick.Mode && pPivotField.IsColumnOrRow)
			{
				// Get all fields in the data area
				oDataFields = new SortedList<string,PivotGridFieldBase>();
				pSelectedDataField = pPivotField.SortBySummaryInfo.Field;

				for(i=0;i<m_pPivotGridControl.Fields.Count;i++)
				{
					pDataField = m_pPivotGridControl.Fields[i];
					if(PivotArea.DataArea == pDataField.Area)
                    {
						// Captions are the keys, and SortedList.Add throws ArgumentException if
						// two data fields share a caption.
						oDataFields.Add(pDataField.Caption, pDataField); 
                    }
				}

				// If we have datafields to sort by..
				if(0 < oDataFields.Count)
				{
					pSubMenu = new ToolStripMenuItem(this.GetString("SortByField"));
					pMenu.Items.Add(pSubMenu);

					// .. add a menu item for each one as submenu of Sort By
					for(i=0;i<oDataFields.Count;i++)
					{
						// Values[i] follows key order, so the submenu is in alphabetical order of
						// caption.
						pDataField = oDataFields.Values[i];
						pMenuItem = new ToolStripMenuItem(pDataField.Caption, null, new EventHandler(OnContextSortBySelected));

						// Store the pivotgridfield in the Tag property so it can be accessed when "sorting by" this field.
						pMenuItem.Tag = pDataField;

						if(pSelectedDataField == pDataField)
                        {
							pMenuItem.Checked = true; 
                        }

						pSubMenu.DropDownItems.Add(pMenuItem);
					}

					// Add a menu item for selecting to not sort by any field
					pMenuItem = new ToolStripMenuItem(this.GetString("None"), null, new EventHandler(OnContextSortBySelected));
					if(null == pSelectedDataField)
                    {
						pMenuItem.Checked = true; 
                    }

					pSubMenu.DropDownItems.Add(pMenuItem);
				}
			}
		}

		private void AddFieldHeaderContextMenuItemsSummary(ContextMenuStrip pMenu, PivotGridField pPivotField, ReportField pReportField)
		{
			ToolStripMenuItem			pMenuItem = null;
			ToolStripMenuItem			pSubmenu = null;
			string[]					oList = null;
			string						sSummaryType = "";
			string[]					oList1 = null;
			string						sSummaryDisplayType = "";

			// Offered only for data-area fields in Edit mode. The Summary submenu lists summary
			// types valid for the field's data type and checks the current one. A Summary Display
			// submenu and a separator follow only when that first list is not empty.
			if(ReportModeEnum.Edit == m_pBrick.Mode && PivotArea.DataArea == pPivotField.Area)
			{
				sSummaryType = SummaryTypeConverter.GetString(pPivotField.SummaryType);
				oList = SummaryTypeConverter.GetOptions(Type.GetType(pReportField.DataType));
			
				sSummaryDisplayType = SummaryDisplayTypeConverter.GetString(pPivotField.SummaryDisplayType);
				oList1 = SummaryDisplayTypeConverter.GetOptions();

				if(null != oList && 0 < oList.Length)
				{
					pSubmenu = new ToolStripMenuItem(this.GetString("Summary"));
					pMenu.Items.Add(pSubmenu);

					foreach(string sValue in oList)
					{
						pMenuItem = new ToolStripMenuItem(sValue, null, new EventHandler(OnContextSummarySelected));
						pSubmenu.DropDownItems.Add(pMenuItem);

						if(sValue == sSummaryType)
                        {
							pMenuItem.Checked = true; 
                        }
					}

					if(null != oList1 && 0 < oList1.Length)
					{
						pSubmenu = new ToolStripMenuItem(this.GetString("SummaryDisplay"));
						pMenu.Items.Add(pSubmenu);
						// The separator is added to pMenu right after the Summary Display submenu
						// and before that submenu's entries are filled. So in the top-level menu
						// it still follows the submenu.
						pMenu.Items.Add("-");
						
						foreach(string sValue in oList1)
						{
							pMenuItem = new ToolStripMenuItem(sValue, null, new EventHandler(OnContextSummaryDisplaySelected));
							pSubmenu.DropDownItems.Add(pMenuItem);

							if(sValue == sSummaryDisplayType)
                            {
								pMenuItem.Checked = true; 
                            }
						}
					}
				}
			}
		}

		private void AddFieldValueContextMenuItems(ContextMenuStrip pMenu, PivotFieldValueEventArgs pValueInfo)
		{
			bool						bAdd = false;

			if(pMenu == null || pValueInfo == null)
				return;

			// Only plain value cells get items; total and grand total headers get none, and
			// OnMouseUp then shows no menu.
			if(PivotGridValueType.Value == pValueInfo.ValueType)
			{
				// If the value belongs to the row or column area, see if there are
				// deeper fields in the same area and show the collapse/expand options
				if(PivotArea.RowArea == pValueInfo.Field.Area || PivotArea.ColumnArea == pValueInfo.Field.Area)
				{
					foreach(PivotGridField pIterField in pValueInfo.Data.Fields)
					{
						if(pIterField.Area == pValueInfo.Field.Area && pIterField.AreaIndex > pValueInfo.Field.AreaIndex)
						{
							bAdd = true;
							break;
						}
					}
				}

				if(bAdd)
				{
					// Collapse / Expand
					if(pValueInfo.IsCollapsed)
                    {
						pMenu.Items.Add(this.GetString("Expand"), null, new EventHandler(OnContextExpandFieldValue)); 
                    }
					else
                    {
						pMenu.Items.Add(this.GetString("Collapse"), null, new EventHandler(OnContextCollapseFieldValue)); 
                    }

					pMenu.Items.Add(new ToolStripSeparator());

					// Collapse / Expand all
					pMenu.Items.Add(this.GetString("CollapseAll"), null, new EventHandler(OnContextCollapseAll));
					pMenu.Items.Add(this.GetString("ExpandAll"), null, new EventHandler(OnContextExpandAll));
				}

				// Best Fit
				pMenu.Items.Add(new ToolStripSeparator());
				pMenu.Items.Add(this.GetString("BestFit"), null, new EventHandler(OnContextBestFit));
			}
		}

        /// <summary>
        /// Copies the selected cells of the pivot grid, or all cells if nothing is
        /// selected, to the clipboard as tab separated text.
        /// </summary>
		private void CopyToClipboard()
		{
			PivotGridCells				pCells = null;
			System.Drawing.Rectangle	pRect;
			PivotGridAnalyzer			pAnalyzer = null;
			PivotGridField[]			pRowFields = null;
			int							nColCount;
			int							nRowCount;
			int							nStartColumn = 0;
			int							nEndColumn = 0;
			int							nStartRow = 0;
			int							nEndRow = 0;
			int							nColumn;
			int							nRow;
			int							nField;
			string						sClipboard = "";
			
			try
			{
				LimeInterop.SetWaitCursor();
				pCells = m_pPivotGridControl.Cells;

				// Get the range of cells to be selected

				pRect = pCells.Selection;
				// Selection is a rectangle whose Right and Bottom edges are exclusive. Example:
				// Left 1, Right 4, Top 0, Bottom 2 copies columns 1 to 3 and rows 0 to 1.
				if(pRect.Left < pRect.Right || pRect.Top < pRect.Bottom) // Cell selected
				{
					nStartColumn = pRect.Left;
					nEndColumn = pRect.Right - 1;
					nStartRow = pRect.Top;
					nEndRow = pRect.Bottom - 1;
				}
				else				// Nothing selected, select all
				{
					// The start indexes stay at zero, so the whole cell area is copied.
					nEndColumn = pCells.ColumnCount - 1;
					nEndRow = pCells.RowCount - 1;
				}

				// Get the number of column and row fields
				
				pAnalyzer = new PivotGridAnalyzer(m_pBrick.Report, m_pPivotGridControl);
				nColCount = pAnalyzer.GetFieldCount(AreaEnum.Column);
				nRowCount = pAnalyzer.GetFieldCount(AreaEnum.Row);

				// Get the row fields

				if(0 < nRowCount)
				{
					// The row fields are fetched once, by area index, and reused for every output
					// line.
					pRowFields = new PivotGridField[nRowCount];
					for(nRow=0;nRow<nRowCount;nRow++)
					{
						pRowFields[nRow] = pAnalyzer.GetField(PivotArea.RowArea, nRow);
					}
				}
				
				if(0 < nColCount)
				{
					// Writes one header line per column field. It starts with nRowCount tabs to
					// leave room for the row header columns, followed by that field's value for
					// each selected column, read from the first selected row.
					for(nField=0;nField<nColCount;nField++)
					{
						PivotGridField			pColField = pAnalyzer.GetField(PivotArea.ColumnArea, nField);

						for(nRow=0;nRow<nRowCount;nRow++)
						{
							sClipboard += "\t";
						}

						for(nColumn=nStartColumn;nColumn<=nEndColumn;nColumn++)
						{
							sClipboard += pCells.GetCellInfo(nColumn, nStartRow).GetFieldValue(pColField);

							if(nColumn < nEndColumn)
                            {
								sClipboard += "\t"; 
                            }
						}

						sClipboard += Environment.NewLine;
					}
				}

				// Get the data fields captions

				if(0 < pAnalyzer.GetFieldCount(AreaEnum.Data))
				{
					// The data caption line is indented the same way and names the data field
					// shown in each selected column.
					for(nColumn=0;nColumn<nRowCount;nColumn++)
					{
						sClipboard += "\t";
					}

					for(nColumn=nStartColumn;nColumn<=nEndColumn;nColumn++)
					{
						sClipboard += pCells.GetCellInfo(nColumn, nStartRow).DataField.Caption;
						if(nColumn < nEndColumn)
                        {
							sClipboard += "\t"; 
                        }
					}

					sClipboard += Environment.NewLine;
				}
				
				// Add all the lines

				for(nRow=nStartRow;nRow<=nEndRow;nRow++)
				{
					// Row header cells are written only when there are row fields; otherwise each
					// line starts directly with cell values.
					if(null != pRowFields)
					{
						// Add any fields from the row header fields

						PivotCellEventArgs		pCellEvent = pCells.GetCellInfo(nStartColumn, nRow);

						// A total row puts one label in the first row header column and fills the
						// rest with tabs, so the values stay under their headers. Example: with
						// three row fields, a subtotal line starts with the localized total label,
						// a space and the first row field's value, followed by three tabs in all.
						if(PivotGridValueType.Total == pCellEvent.RowValueType 
							|| PivotGridValueType.GrandTotal == pCellEvent.RowValueType 
							|| PivotGridValueType.CustomTotal == pCellEvent.RowValueType)
						{
							// A grand total
							if(PivotGridValueType.GrandTotal == pCellEvent.RowValueType)
                            {
								sClipboard += AddinLocalizer.LoadString("PivotGrid.GrandTotal") + "\t"; 
                            }
							else
                            {
								sClipboard += String.Format("{0} {1}\t", AddinLocalizer.LoadString("PivotGrid.Total"),
									pCellEvent.GetFieldValue(pRowFields[0])); 
                            }
							
							for(nColumn=1;nColumn<nRowCount;nColumn++)
                            {
								sClipboard += "\t"; 
                            }
						}
						else
						{
							// Not a total
							for(nColumn=0;nColumn<nRowCount;nColumn++)
							{
								// A normal row writes each row field's value for this line, each
								// followed by a tab.
								sClipboard += pCells.GetCellInfo(nStartColumn, nRow).GetFieldValue(pRowFields[nColumn]) + "\t";
							}
						}
					}

					for(nColumn=nStartColumn;nColumn<=nEndColumn;nColumn++)
					{
						// DisplayText is the formatted text the grid shows, not the raw value.
						sClipboard += pCells.GetCellInfo(nColumn, nRow).DisplayText;
						
						if(nColumn < nEndColumn)
                        {
							sClipboard += "\t"; 
                        }
					}
					// No line break is added after the last line.
					if(nRow < nEndRow)
                    {
						sClipboard += Environment.NewLine; 
                    }
				}

				Clipboard.SetDataObject(sClipboard);
				// This cursor reset is inside the try block, so it runs only when the copy
				// succeeds.
				LimeInterop.SetDefaultCursor();	
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}
		/// <summary>
		/// Called by the instance of BrickEditor when the editor is deactivated.
		///	Performs final runtime tasks that may be required.
		/// </summary>
		public override void DeactivateEditor()
		{
			// Both field buttons are disabled when the editor is left. ActivateEditor turns them
			// on again when it returns.
			m_pEditor.EnableDisableToolbarButton("btnEditNewField", false);
			m_pEditor.EnableDisableToolbarButton("btnEditRemoveField", false);
		}

        /// <summary>
        /// Fill the field menu.
        /// </summary>
        /// <param name="pItems">Items to fill</param>
        private void FillEditNewFieldDropDown(ToolStripItemCollection pItems)
		{
			ToolStripMenuItem				pItem = null;
			// The factory appends field items to the collection. Items that have children get a
			// "." Tag and a handler that fills their children when clicked or opened. Leaf items
			// get OnNewFieldItemClick, which adds the field.
			FieldMenuItemsFactory			pMenuFactory = new FieldMenuItemsFactory();

            //Creates a field dropdown with available fields.
			if(pMenuFactory.AppendMenuItems(pItems) > 0)
			{
				foreach(object pObj in pItems)
				{
					pItem = pObj as ToolStripMenuItem;
					if(pItem != null)
					{
						if(pItem.DropDownItems.Count > 0)
						{
							pItem.Tag = ".";
							pItem.Click += new EventHandler(OnNewFieldDropDownOpened);
							pItem.DropDownOpened += new EventHandler(OnNewFieldDropDownOpened);
						}
						else
							pItem.Click += new EventHandler(OnNewFieldItemClick);
					}
				}
			}
		}

		private void FillEditRemoveFieldDropDown(ToolStripItemCollection pItems)
		{
			SortedList<string, string>				oFields = null;
			
			if(pItems != null)
			{
				// The list is rebuilt from the report's current fields every time it opens, sorted
				// by caption. Clicking an entry removes the field by its text, which is its
				// caption. Duplicate captions make Add throw ArgumentException.
				oFields = new SortedList<string,string>();
				foreach(ReportField pReportField in m_pBrick.Report.Pivot.Fields)
				{
					oFields.Add(pReportField.Caption, "");
				}

				// The collection is cleared only after the new list has been built, which also
				// removes the "." placeholder that OnEditorItemDropDown may have inserted.
				pItems.Clear();
				foreach(string sKey in oFields.Keys)
				{
					pItems.Add(sKey).Click += new EventHandler(this.OnRemoveFieldItemClick);
				}
			}
		}

		private string GetFullPathOfFieldMenuItem(ToolStripItem pItem)
		{
			// Builds a dotted path by walking up OwnerItem until it reaches the New Field menu
			// item or an owner that is not a menu item. Example: item "Name" under "Customer"
			// under New Field gives "Customer.Name". A toolbar drop-down button is not a
			// ToolStripMenuItem, so the walk stops below it too.
			ToolStripMenuItem			pNewFieldMenuItem = m_pEditor.GetMenuItem("mnuEdit", "mnuEditNewField");

			if(pItem.OwnerItem != null && pItem.OwnerItem is ToolStripMenuItem && pItem.OwnerItem as ToolStripMenuItem != pNewFieldMenuItem)
				return string.Format("{0}.{1}", GetFullPathOfFieldMenuItem(pItem.OwnerItem), pItem.Text);
			
			return pItem.Text;
		}

		/// <summary>
		/// Called by the instance of BrickEditor to perform runtime initialization
		///	tasks based on the settings of properties specific to the brick being
		///	edited.
		/// </summary>
		/// <param name="pBricks">Bricks object to initialize</param>
		/// <returns>The initialized brick object</returns>
		protected override IBrick InitializeEditor(Bricks pBricks)
		{
			ReportField					pReportField = null;

			// Initialize the editor
			m_pBrick = pBricks.PivotGridBrick;
			m_pPivotGridControl = m_pBrick.PivotGridControl;
			this.SetBrickControl(m_pPivotGridControl);

			// An empty report in Edit mode starts with all header areas hidden; AddField shows
			// them again when the first field arrives.
			if(ReportModeEnum.Edit == m_pBrick.Mode && 0 == m_pBrick.Report.Pivot.Fields.Count)
			{
				m_pPivotGridControl.OptionsView.ShowColumnHeaders = false;
				m_pPivotGridControl.OptionsView.ShowDataHeaders = false;
				m_pPivotGridControl.OptionsView.ShowFilterHeaders = false;
				m_pPivotGridControl.OptionsView.ShowRowHeaders = false;
			}

			if(m_pBrick.Report.Pivot.Fields.Count > 0)
			{
				// The data for existing fields is loaded later: ActivateEditor sees this flag and
				// requeries.
				m_bNeedsRequery = true;
				if(ReportModeEnum.Edit == m_pBrick.Mode)
				{
					// Fields already exist, instantiate the editable fields so they
					// can be edited in the userinterface.
					foreach(PivotGridField pPivotGridField in m_pPivotGridControl.Fields)
					{
						// Each grid field gets an EditableField wrapper that is registered with
						// the control editor. GetControlFromOwner later finds the wrapper from the
						// grid field.
						AddControlEditorControl(new EditableField(m_pBrick.Report, m_pBrick.DataSource.Context, pPivotGridField));
					}
				}
				else
				{
					foreach(PivotGridField pPivotGridField in m_pPivotGridControl.Fields)
					{
						// Get the report field so that we can see its properties
						pReportField = m_pBrick.Report.Pivot.Fields.Lookup(pPivotGridField.Name, LookupReportFieldEnum.Name);
						if(pReportField != null)
						{
							pPivotGridField.Options.AllowDrag = (pReportField.AllowMove) ? DefaultBoolean.True : DefaultBoolean.False;
							pPivotGridField.Options.AllowFilter = (pReportField.AllowFilter) ? DefaultBoolean.True : DefaultBoolean.False;
						}
					}
				}
			}
			
			if(ReportModeEnum.Edit == m_pBrick.Mode)
			{
				// Edit mode gets the full grid editor; every other mode gets the restricted one.
				this.SetControlEditorControl(new EditablePivotGrid(m_pBrick, m_pPivotGridControl), false);
			}
			else
			{
				this.SetControlEditorControl(new RestrictedEditablePivotGrid(m_pBrick, m_pPivotGridControl), false);
			}

			// These handlers drive the editor: an area change marks the report modified, Ctrl+C
			// copies, the grid's built-in menu is suppressed, and mouse up shows this class's own
			// menu.
			m_pPivotGridControl.FieldAreaChanged += new PivotFieldEventHandler(OnFieldAreaChanged);
			m_pPivotGridControl.KeyDown += new KeyEventHandler(OnKeyDown);
			m_pPivotGridControl.ShowMenu += new PivotGridMenuEventHandler(OnShowContextMenu);
			m_pPivotGridControl.MouseUp += new MouseEventHandler(OnMouseUp);

			return m_pBrick;
		}
		
		/// <summary>
		/// Called by the instance of BrickEditor in response to requests for menu
		///	initialization.
		/// </summary>
		public override void InitializeMenues()
		{
			ToolStripMenuItem							pItem;

			// In Show mode both field menus are removed entirely.
			if(m_pBrick.Mode == ReportModeEnum.Show)
			{
				m_pEditor.RemoveMenuItem("mnuEdit", "mnuEditNewField");
				m_pEditor.RemoveMenuItem("mnuEdit", "mnuEditRemoveField");
				return;
			}

			pItem = m_pEditor.GetMenuItem("mnuEdit", "mnuEditNewField");
			// The New Field menu is filled only once, while it is still empty. A "." entry tagged
			// with the report class goes in first, and the factory then adds the field items to
			// the same collection.
			if(pItem != null && pItem.DropDownItems.Count == 0)
			{
				pItem.DropDownItems.Add(".").Tag = m_pBrick.Report.Class;
				FillEditNewFieldDropDown(pItem.DropDownItems);
			}
		}

		/// <summary>
		/// Called by the instance of BrickEditor in response to requests for
		///	toolbar button initialization.
		/// </summary>
		public override void InitializeToolbarItems()
		{
			ToolStripDropDownButton			pItem;
			
			// This mirrors InitializeMenues for the toolbar: in Show mode both buttons are
			// removed, and otherwise the New Field drop-down is filled once, while it is empty.
			if(m_pBrick.Mode == ReportModeEnum.Show)
			{
				m_pEditor.RemoveToolbarButton("btnEditNewField");
				m_pEditor.RemoveToolbarButton("btnEditRemoveField");
				return;
			}

			pItem = m_pEditor.GetToolbarButton("btnEditNewField") as ToolStripDropDownButton;
			if(pItem != null && pItem.DropDownItems.Count == 0)
			{
				pItem.DropDownItems.Add(".").Tag = m_pBrick.Report.Class;
				this.FillEditNewFieldDropDown(pItem.DropDownItems);
			}
		}

		private void OnContextBestFit(object sender, EventArgs e)
		{
			try
			{
				// The value-cell handlers act on the field stored in m_pHitInfo.ValueInfo.
				// Exceptions are swallowed, so a failed action shows no message.
				if(m_pHitInfo != null && m_pHitInfo.ValueInfo != null)
                {
					m_pHitInfo.ValueInfo.Field.BestFit(); 
                }
			}
			catch{}
		}

		private void OnContextCollapseAll(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.ValueInfo != null)
                {
					m_pHitInfo.ValueInfo.Field.CollapseAll(); 
                }
			}
			catch{}
		}

		private void OnContextCollapseFieldValue(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.ValueInfo != null)
                {
					// Only the one clicked value is collapsed; the field's other values keep their
					// state.
					m_pHitInfo.ValueInfo.Field.CollapseValue(m_pHitInfo.ValueInfo.Value); 
                }
			}
			catch{}
		}

		private void OnContextDataSourceClicked(object sender, EventArgs e)
		{
			EditableField				pField = null;
		
			try
			{
				LimeInterop.SetWaitCursor();
				
				// DoEvents processes pending window messages before the header field is looked up
				// and the dialog opens.
				Application.DoEvents();

				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						this.Focus();
						Application.DoEvents();

						DataBinderDlg			pDlg = new DataBinderDlg(pField);
						// Only on OK is the property editor refreshed and the data requeried.
						if(pDlg.ShowDialog() == DialogResult.OK)
						{
							LimeInterop.SetWaitCursor();
							this.RefreshControlEditor(pField);
							Requery(DataRefreshModeEnum.Default);
						}
					}
				}
			}
			catch{}
			// This line follows the try/catch, so the cursor is reset even when an exception was
			// swallowed.
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextEditField(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
                {
					// Selects the header field and shows the property grid, whereas a mouse up
					// selects it without showing the grid.
					this.SetControlEditorControl(m_pHitInfo.HeaderField, true); 
                }
			}
			catch{}
		}

		private void OnContextExpandAll(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.ValueInfo != null)
                {
					m_pHitInfo.ValueInfo.Field.ExpandAll(); 
                }
			}
			catch{}
		}

		private void OnContextExpandFieldValue(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.ValueInfo != null)
                {
					m_pHitInfo.ValueInfo.Field.ExpandValue(m_pHitInfo.ValueInfo.Value); 
                }
			}
			catch{}
		}

		private void OnContextFieldAreaSelected(object sender, EventArgs e)
		{
			EditableField				pField = null;
			ToolStripMenuItem			pMenuItem = sender as ToolStripMenuItem;

			try
			{
				LimeInterop.SetWaitCursor();

                // Items that are already checked are skipped.
                if (pMenuItem != null && !pMenuItem.Checked && m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					if(ReportModeEnum.Edit == m_pBrick.Mode)
					{
						// In Edit mode the area is set through the EditableField as text. In other
						// modes the grid field's Area is set directly from the converted text.
						pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;

						if(pField != null)
						{
							pField.Area = pMenuItem.Text;
							this.RefreshControlEditor(pField);
						}
					}
					else
                    {
						m_pHitInfo.HeaderField.Area = PivotAreaConverter.GetValue(pMenuItem.Text); 
                    }
				}
			}
			catch{}
                LimeInterop.SetDefaultCursor();
        }

		private void OnContextFormatConditionsClicked(object sender, EventArgs e)
		{
			EditableField				pField = null;
			FormatConditionsDlg			pDlg = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						pDlg = new FormatConditionsDlg(pField);
						pDlg.ShowDialog();
						// The editor is marked modified only when the dialog reports a change.
						if(pDlg.Modified)
                        {
							this.SetModified();
                        }
					}
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextFormatSelected(object sender, EventArgs e)
		{
			EditableField				pField = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						// The header's area at click time decides whether the text becomes a value
						// format or a cell format. This matches the list
						// AddFieldHeaderContextMenuItemsFormat built for that area.
						if(PivotArea.DataArea != m_pHitInfo.HeaderField.Area)
                        {
							pField.ValueFormat = (sender as ToolStripMenuItem).Text; 
                        }
						else
                        {
							pField.CellFormat = (sender as ToolStripMenuItem).Text; 
                        }

						this.RefreshControlEditor(pField);
					}
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextRemoveField(object sender, EventArgs e)
		{
			try
			{
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
                {
					this.RemoveField(m_pHitInfo.HeaderField); 
                }
			}
			catch{}
		}

		private void OnContextRenameClicked(object sender, EventArgs e)
		{			
			RenameFieldDlg				pDlg = null;
			EditableField				pField = null;

			try
			{
				LimeInterop.SetWaitCursor();

				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						// The dialog receives the report's field list along with the field being
						// renamed.
						pDlg = new RenameFieldDlg(m_pBrick.Report.Pivot.Fields, pField);
						pDlg.ShowDialog();
					}
				}
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
			finally
			{
				// The dialog is disposed whether it succeeded or failed. Unlike most handlers
				// here, errors are shown rather than swallowed.
				if(pDlg != null)
				{
					pDlg.Dispose();
				}
			}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextShowEmptyValueClick(object sender, EventArgs e)
		{
			EditableField				pField = null;
			ReportField					pReportField = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						// Checked holds the current value, so the new value is its negation,
						// passed as text through TrueFalseConverter.
						pField.ShowEmptyValue = TrueFalseConverter.GetText(!(sender as ToolStripMenuItem).Checked);
						this.RefreshControlEditor(pField);
					}
					else
					{
						// When no EditableField wraps the header, as for fields set up outside
						// Edit mode, the report field is found by caption, updated directly, and
						// the data requeried.
						pReportField = m_pBrick.Report.Pivot.Fields.Lookup(m_pHitInfo.HeaderField.Caption);
						if(pReportField != null)
						{
							pReportField.ShowEmptyValue = !(sender as ToolStripMenuItem).Checked;
							Requery(DataRefreshModeEnum.Default);
						}
					}
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextSortBySelected(object sender, EventArgs e)
		{
			try
			{
				LimeInterop.SetWaitCursor();

				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					// Tag holds the chosen data field. The None item has no Tag, so the cast gives
					// null and sorting by summary is cleared.
					m_pHitInfo.HeaderField.SortBySummaryInfo.Field = (sender as ToolStripMenuItem).Tag as PivotGridFieldBase;

					this.SetModified();
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextSummaryDisplaySelected(object sender, EventArgs e)
		{
			EditableField				pField = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						// The chosen text comes from the converter's option list and is assigned
						// to the field's summary display type.
						pField.SummaryDisplayType = (sender as ToolStripMenuItem).Text;
						this.RefreshControlEditor(pField);
					}
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextSummarySelected(object sender, EventArgs e)
		{
			EditableField				pField = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					pField = this.GetControlFromOwner(m_pHitInfo.HeaderField) as EditableField;
					if(pField != null)
					{
						// The chosen text comes from the converter's option list and is assigned
						// to the field's summary type.
						pField.SummaryType = (sender as ToolStripMenuItem).Text;
						this.RefreshControlEditor(pField);
					}
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		private void OnContextTopValuesClicked(object sender, EventArgs e)
		{
			ReportField					pReportField = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if(m_pHitInfo != null && m_pHitInfo.HeaderField != null)
				{
					// The caption lookup may return null, and that null is passed to the dialog as
					// is.
					pReportField = m_pBrick.Report.Pivot.Fields.Lookup(m_pHitInfo.HeaderField.Caption);
						
					TopValuesDlg			pDlg = new TopValuesDlg(this, m_pHitInfo.HeaderField, pReportField);
					pDlg.ShowDialog();
				}
			}
			catch{}
			LimeInterop.SetDefaultCursor();
		}

		/// <summary>
		/// Called by the instance of BrickEditor in response to requests to adjust
		///	or restrict the behavior of user interface menu items and toolbar
		///	buttons.
		/// </summary>
		/// <param name="pItem">The item to adjust or restrict</param>
		/// <returns>True if the action of the item has been restricted, false otherwise</returns>
		protected override bool OnEditorItemClick(ToolStripItem pItem)
		{
			switch(pItem.Name)
			{
				// Choosing the pivot grid view activates this editor if another one is active, and
				// reports the click as handled. If this editor is already active, the method
				// returns false.
				case "mnuViewPivotGrid":
					if(m_pEditor.ActiveEditor != this)
                    {
						m_pEditor.ActivateEditor(this);
						return true;
                    }
                    break;

				case "btnEditNewField":
					// The New Field button is always reported as restricted; its fields are
					// reached through its drop-down instead.
					return true;
			}

			return false;
		}

		/// <summary>
		/// Called by the instance of BrickEditor in response to requests to
		///	perform additional initialization tasks on menu items or toolbar buttons
		///	before they display
		/// </summary>
		/// <param name="pItem">The parent that is about to drop down</param>
		 protected override void OnEditorItemDropDown(ToolStripItem pItem)
		{
			ToolStripMenuItem		pMenuItem = null;
			ToolStripItemCollection	pItems = null;

			if(pItem is ToolStripMenuItem)
			{
				ToolStripMenuItem	pParent = pItem as ToolStripMenuItem;
				
				pItems = pParent.DropDownItems;
				
				switch(pItem.Name)
				{
					case "mnuEdit":
						// Edit menu items are enabled only while this editor is the active one.
						if(m_pEditor.ActiveEditor != this)
                        {
							break; 
                        }

                        if (pItems.ContainsKey("mnuEditNewField"))
						{
							pItems["mnuEditNewField"].Enabled = true;
						}

						if(m_pBrick.Report.Pivot.Fields.Count > 0 && pItems.ContainsKey("mnuEditRemoveField"))
						{
							pMenuItem = pItems["mnuEditRemoveField"] as ToolStripMenuItem;
							pMenuItem.Enabled = true;
							// An empty Remove Field submenu gets a "." placeholder item. When that
							// submenu opens, the mnuEditRemoveField case refills it through
							// FillEditRemoveFieldDropDown, which clears the placeholder first.
							if(pMenuItem.DropDownItems.Count == 0)
                            {
								pMenuItem.DropDownItems.Add("."); 
                            }
						}
						break;

					case "mnuView":
						if(pItems.ContainsKey("mnuViewPivotGrid"))
						{
							pMenuItem = pItems["mnuViewPivotGrid"] as ToolStripMenuItem;
							pMenuItem.Enabled = true;
							// Checked shows whether this editor is the active one.
							pMenuItem.Checked = (m_pEditor.ActiveEditor == this);
						}

						// The property grid item is updated only while this editor is active, and
						// only if the View menu contains it.
						if(m_pEditor.ActiveEditor != this || !pItems.ContainsKey("mnuViewPropertyGrid"))
                        {
							break; 
                        }

                        pMenuItem = pItems["mnuViewPropertyGrid"] as ToolStripMenuItem;
						pMenuItem.Enabled = true;
						// Checked mirrors whether the control editor is currently shown.
						pMenuItem.Checked = IsControlEditorVisible;
						break;

					case "mnuEditRemoveField":
						// Refills the submenu from the report's current fields every time it
						// opens.
						FillEditRemoveFieldDropDown(pItems);
						break;
				}
			}
			else if(pItem is ToolStripDropDownButton)
			{
				switch(pItem.Name)
				{
					// Each time this drop-down opens, the factory is asked for field items again.
					case "btnEditNewField":
						if(pItem is ToolStripDropDownButton)
							this.FillEditNewFieldDropDown((pItem as ToolStripDropDownButton).DropDownItems);

						break;

					case "btnEditRemoveField":
						if(pItem is ToolStripDropDownButton)
							this.FillEditRemoveFieldDropDown((pItem as ToolStripDropDownButton).DropDownItems);

						break;
				}
			}
		}

		private void OnFieldAreaChanged(object sender, PivotFieldEventArgs e)
		{
			try
			{
				// Runs after a field is dragged to another area. The property editor is refreshed
				// only while it is shown, then the moved field's width is refitted and the editor
				// is marked modified.
				if(IsControlEditorVisible)
                {
					this.RefreshControlEditor(); 
                }
				
				e.Field.BestFit();

				this.SetModified();
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+C copies through CopyToClipboard and is marked handled so the grid does not
			// process the key itself.
			if(e.Control && e.KeyCode == Keys.C)
			{
				this.CopyToClipboard();
				e.Handled = true;
			}
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			ContextMenuStrip			pMenu = null;
			PivotGridHitInfo			pHitInfo = null;

			try
			{
				// Any mouse button selects the object under the pointer in the property editor: a
				// header selects its field, and a value cell selects the whole grid.
				pHitInfo = m_pPivotGridControl.CalcHitInfo(e.Location);

				// If the user clicked on a field we need to make it editable
				// so it shows up in the PropertyGrid.
				if(pHitInfo.HeaderField != null)
				{
					this.SetControlEditorControl(pHitInfo.HeaderField, false);
				}
				else if(PivotGridHitTest.Value == pHitInfo.HitTest)
				{
					this.SetControlEditorControl(m_pPivotGridControl, false);
				}

				// If the user right-clicked, display a popup menu
				if(MouseButtons.Right == e.Button)
				{
					// m_pHitInfo is replaced only on a right-click, so the menu handlers keep
					// using this hit after the menu closes.
					m_pHitInfo = pHitInfo;
					if(m_pHitInfo != null)
					{
						pMenu = new System.Windows.Forms.ContextMenuStrip();

						// Field header
						if(m_pHitInfo.HeaderField != null)
                        {
							this.AddFieldHeaderContextMenuItems(pMenu, m_pHitInfo.HeaderField); 
                        }
						else if(m_pHitInfo.ValueInfo != null)		// Cell value
                        {
							this.AddFieldValueContextMenuItems(pMenu, m_pHitInfo.ValueInfo); 
                        }

						this.FixToolStrips(pMenu.Items);

						// FixToolStrips runs on the items first; a menu with no items is not
						// shown.
						if(pMenu.Items.Count > 0)
                        {
							pMenu.Show(m_pPivotGridControl, e.Location, ToolStripDropDownDirection.BelowRight); 
                        }
					}
				}
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		private void OnNewFieldDropDownOpened(object sender, EventArgs e)
		{
			ToolStripMenuItem			pParent = null;
			ToolStripMenuItem			pItem = null;
			FieldMenuItemsFactory		pMenuFactory = new FieldMenuItemsFactory();
			
			try
			{
				LimeInterop.SetWaitCursor();
				// Fills a submenu on demand, when it is clicked or opened. Items that have
				// children get the same handlers again, so deeper levels are filled the same way.
				pParent = sender as ToolStripMenuItem;

				if(pParent != null &&
					pMenuFactory.AppendMenuItems(pParent.DropDownItems) > 0)
				{
					foreach(object pObj in pParent.DropDownItems)
					{
						pItem = pObj as ToolStripMenuItem;
						if(pItem != null)
						{
							if(pItem.DropDownItems.Count > 0)
							{
								pItem.Tag = ".";
								pItem.Click += new EventHandler(OnNewFieldDropDownOpened);
								pItem.DropDownOpened += new EventHandler(OnNewFieldDropDownOpened);
							}
							else
								pItem.Click += new EventHandler(OnNewFieldItemClick);
						}
					}
				}

				// The cursor is reset only when the fill succeeds.
				LimeInterop.SetDefaultCursor();
			}
			catch(Exception pEx)
			{
				AddinLocalizer.ShowError(pEx);
			}
		}
		
		private void OnNewFieldItemClick(object sender, EventArgs e)
		{
			EditableFieldFactory		pFactory = null;
			ToolStripMenuItem			pItem = null;
			
			try
			{
				LimeInterop.SetWaitCursor();
				Application.DoEvents();

				pItem = sender as ToolStripMenuItem;
				if(pItem != null)
				{
					pFactory = new EditableFieldFactory(m_pBrick.Report, m_pBrick.DataSource.Context, m_pPivotGridControl);

					// The dotted menu path goes to EditableFieldFactory.Create. AddField ignores a
					// null result.
					this.AddField(pFactory.Create(this.GetFullPathOfFieldMenuItem(pItem)));
				}
				
				LimeInterop.SetDefaultCursor();
			}
			catch(Exception pEx)
			{
				AddinLocalizer.ShowError(pEx);
			}
		}

		/// <summary>
		/// Called by the instance of PropertyEditor when the value of a property has
		///	changed.
		/// </summary>
		/// <param name="nRequires">Specifies the action to take in response to the change</param>
		protected override void OnPropertyValueChanged(PropertyChangeRequiresEnum nRequires)
		{
			// Refresh repaints the grid, and DataRefresh reloads its data. Any other value does
			// nothing here.
			switch(nRequires)
			{
				case PropertyChangeRequiresEnum.Refresh:
					m_pPivotGridControl.Refresh();
					break;

				case PropertyChangeRequiresEnum.DataRefresh:
					m_pPivotGridControl.RefreshData();
					break;
			}
		}

		private void OnRemoveFieldItemClick(object sender, EventArgs e)
		{
			Application.DoEvents();
			ToolStripItem					pItem = sender as ToolStripItem;

			if(pItem != null)
            {
				// The item text is the field caption placed there by FillEditRemoveFieldDropDown.
				this.RemoveField(pItem.Text); 
            }
		}

		private void OnShowContextMenu(object sender, DevExpress.XtraPivotGrid.PopupMenuShowingEventArgs e)
		{
			try
			{
				// Suppresses the grid's built-in popup, so only the menu built in OnMouseUp
				// appears.
				e.Allow = false;
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		private PivotGridField PivotGridFieldFromCaption(string sCaption)
		{
			ReportField					pReportField = null;
			PivotGridField				pPivotGridField = null;

			// The caption is mapped to a report field, whose Name is then looked up in the grid.
			// Example: caption "Revenue" gives a report field named "Amount", which finds the grid
			// field "Amount". If either lookup fails, ResInfoException is thrown with the caption.
			pReportField = m_pBrick.Report.Pivot.Fields.Lookup(sCaption);
			if(pReportField != null)
            {
				pPivotGridField = m_pPivotGridControl.Fields.GetFieldByName(pReportField.Name); 
            }

			if(pPivotGridField == null)
            {
				throw new ResInfoException("Exception.FieldDoesNotExist", sCaption); 
            }

			return pPivotGridField;
		}

		/// <summary>
		/// Removes the field with the specified caption.
		/// </summary>
		/// <param name="sCaption">Caption of the field to remove</param>
		public void RemoveField(string sCaption)
		{
			// An unknown caption throws from PivotGridFieldFromCaption before the try block in the
			// other overload is reached.
			this.RemoveField(this.PivotGridFieldFromCaption(sCaption));
		}

		/// <summary>
		/// Removes the specified pivot grid field.
		/// </summary>
		/// <param name="pPivotGridField">Pivot grid field to remove</param>
		public void RemoveField(PivotGridField pPivotGridField)
		{
			EditableField				pField = null;

			try
			{
				// Only fields with an EditableField wrapper are removed; any other field is left
				// untouched. The steps run in order: unregister the wrapper, remove the grid
				// field, remove the report field, dispose the wrapper.
				pField = this.GetControlFromOwner(pPivotGridField) as EditableField;
				if(pField != null)
				{
					this.RemoveControlEditorControl(pField);
					m_pPivotGridControl.Fields.Remove(pField.PivotGridField);
					m_pBrick.Report.Pivot.Fields.Remove(pField.ReportField);
					pField.Dispose();
					pField = null;
					this.SetModified();

					// When the last field is gone, the Remove Field button is disabled. The header
					// areas stay visible.
					if(m_pPivotGridControl.Fields.Count == 0)
                    {
						m_pEditor.EnableDisableToolbarButton("btnEditRemoveField", false); 
                    }

					(m_pEditor as IBrickEditor).Requery(DataRefreshModeEnum.Force);
				}
			}
			catch(Exception ex)
			{
				AddinLocalizer.ShowError(ex);
			}
		}

		/// <summary>
		/// Selects the control editor control with the specified pivot grid field.
		/// </summary>
		/// <param name="pPivotGridField">Pivot grid field to select</param>
		/// <param name="bShow">True to show the PropertyGrid, false to hide it</param>
		protected void SetControlEditorControl(PivotGridField pPivotGridField, bool bShow)
		{
			// When no wrapper exists for the field, nothing is selected and the property editor is
			// left as it was.
			LocalizedObject				pControl = this.GetControlFromOwner(pPivotGridField);

			if(pControl != null)
            {
				base.SetControlEditorControl(pControl, bShow); 
            }
		}

		/// <summary>
		/// Called by the instance of BrickEditor to perform termination tasks that
		///	may be required when the brick or editor is being disposed.
		/// </summary>
		public override void Terminate()
		{
			// Dispose of the brick
			if(m_pBrick != null)
            {
				// Only the brick is terminated here; disposing this control is left to Dispose.
				m_pBrick.Terminate();
            }
		}

		           
        protected override void Dispose(bool disposing)
        {
            // Disposing the designer container also disposes ctlContextImages, which it owns.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Designer setup: loads the image list from the resource stream, names its four image
        /// keys, and sets the control's size and font scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PivotGridEditor));
            this.ctlContextImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // ctlContextImages
            // 
            this.ctlContextImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctlContextImages.ImageStream")));
            this.ctlContextImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ctlContextImages.Images.SetKeyName(0, "Jalvedor.png");
            this.ctlContextImages.Images.SetKeyName(1, "Database.png");
            this.ctlContextImages.Images.SetKeyName(2, "SortByField.png");
            this.ctlContextImages.Images.SetKeyName(3, "Remove.png");
            // 
            // PivotGridEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PivotGridEditor";
            this.Size = new System.Drawing.Size(725, 494);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
