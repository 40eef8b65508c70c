// Stand-in for the DevExpress.XtraPivotGrid types that 003 WeltaNex uses (own code, written from its callers):
// the pivot grid control. It computes through PivotGridEngine whenever its data or fields change, paints its
// headers, field values and cells plainly, answers hit tests, and gives its rows to printing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid.Localization;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>A pivot table over a DataTable: fields in the row, column, filter and data areas.</summary>
    public partial class PivotGridControl : ScrollableControl, IPrintable, IPrintableContent
    {
        private const int GlyphSize = 9;
        private const int FilterButtonWidth = 14;

        private readonly PivotGridFieldCollection m_oFields;
        private readonly PivotGridFormatConditionCollection m_oFormatConditions;
        private readonly PivotGridCells m_pCells;
        private readonly PivotGridData m_pData;
        private readonly PivotGridOptionsView m_pOptionsView = new PivotGridOptionsView();
        private readonly PivotGridOptionsPrint m_pOptionsPrint = new PivotGridOptionsPrint();
        private readonly PivotGridOptionsLayout m_pOptionsLayout = new PivotGridOptionsLayout();
        private readonly PivotGridAppearances m_pAppearance = new PivotGridAppearances();
        private object m_pDataSource;
        private PivotGridEngine m_pEngine;
        private bool m_bDirty = true;
        private bool m_bRefreshing;
        private int m_nUpdateCount;
        private Rectangle m_pSelection = Rectangle.Empty;
        private Point m_pSelectionAnchor = new Point(-1, -1);
        private PivotGridField m_pDragField;
        private Point m_pDragStart;
        private PivotGridField m_pResizeField;
        private ToolStripDropDown m_pFilterDropDown;
        private int m_nResizeStart;
        private readonly List<KeyValuePair<Rectangle, PivotGridField>> m_oHeaderBounds = new List<KeyValuePair<Rectangle, PivotGridField>>();

        public event EventHandler BeginRefresh;
        public event EventHandler EndRefresh;
        public event PivotGridCustomFieldSortEventHandler CustomFieldSort;
        public event PivotFieldEventHandler FieldAreaChanged;
        public event PivotFieldEventHandler FieldWidthChanged;
        public event PivotFieldValueEventHandler FieldValueExpanded;
        public event PivotFieldValueEventHandler FieldValueCollapsed;
        public event PivotGridMenuEventHandler ShowMenu;

        public PivotGridControl()
        {
            m_oFields = new PivotGridFieldCollection(this);
            m_oFormatConditions = new PivotGridFormatConditionCollection(this);
            m_pCells = new PivotGridCells(this);
            m_pData = new PivotGridData(this);
            m_pOptionsView.Changed = bData => OnFieldChanged(bData);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserPaint, true);
            AutoScroll = true;
            BackColor = SystemColors.Window;
        }

        /// <summary>The DataTable the grid summarizes.</summary>
        public object DataSource
        {
            get { return m_pDataSource; }
            set
            {
                m_pDataSource = value;
                OnFieldChanged(true);
            }
        }

        public PivotGridFieldCollection Fields
        {
            get { return m_oFields; }
        }

        public PivotGridFormatConditionCollection FormatConditions
        {
            get { return m_oFormatConditions; }
        }

        public PivotGridCells Cells
        {
            get { return m_pCells; }
        }

        public PivotGridOptionsView OptionsView
        {
            get { return m_pOptionsView; }
        }

        public PivotGridOptionsPrint OptionsPrint
        {
            get { return m_pOptionsPrint; }
        }

        public PivotGridOptionsLayout OptionsLayout
        {
            get { return m_pOptionsLayout; }
        }

        public PivotGridAppearances Appearance
        {
            get { return m_pAppearance; }
        }

        /// <summary>Holds back computing until EndUpdate.</summary>
        public void BeginUpdate()
        {
            m_nUpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_nUpdateCount > 0 && --m_nUpdateCount == 0)
            {
                if (m_bDirty)
                {
                    RefreshData();
                }

                Invalidate();
            }
        }

        /// <summary>Computes the grid anew from its data source.</summary>
        public void RefreshData()
        {
            m_bRefreshing = true;
            try
            {
                if (BeginRefresh != null)
                {
                    BeginRefresh(this, EventArgs.Empty);
                }

                PivotGridEngine pEngine = new PivotGridEngine(this);
                pEngine.Compute();
                m_pEngine = pEngine;
                m_bDirty = false;
            }
            finally
            {
                m_bRefreshing = false;
            }

            ClampSelection();
            UpdateScrollSize();
            Invalidate();

            if (EndRefresh != null)
            {
                EndRefresh(this, EventArgs.Empty);
            }
        }

        internal PivotGridEngine Engine
        {
            get
            {
                if ((m_pEngine == null || m_bDirty) && !m_bRefreshing)
                {
                    RefreshData();
                }

                return m_pEngine ?? new PivotGridEngine(this);
            }
        }

        internal Rectangle SelectionRectangle
        {
            get { return m_pSelection; }
        }

        internal void OnFieldChanged(bool bData)
        {
            if (m_bRefreshing)
            {
                return;
            }

            if (bData)
            {
                m_bDirty = true;
                if (m_nUpdateCount == 0)
                {
                    RefreshData();
                    return;
                }
            }

            Invalidate();
        }

        internal void OnFieldAreaChanged(PivotGridField pField)
        {
            OnFieldChanged(true);
            if (FieldAreaChanged != null)
            {
                FieldAreaChanged(this, new PivotFieldEventArgs(pField));
            }
        }

        internal void OnFieldWidthChanged(PivotGridField pField)
        {
            UpdateScrollSize();
            Invalidate();
            if (FieldWidthChanged != null)
            {
                FieldWidthChanged(this, new PivotFieldEventArgs(pField));
            }
        }

        internal void OnFieldValueExpandedChanged(PivotGridField pField, object pValue, bool bCollapsed)
        {
            OnFieldChanged(true);
            PivotFieldValueEventArgs e = new PivotFieldValueEventArgs(pField, pValue, bCollapsed, PivotGridValueType.Value, m_pData);
            PivotFieldValueEventHandler pHandler = bCollapsed ? FieldValueCollapsed : FieldValueExpanded;
            if (pHandler != null)
            {
                pHandler(this, e);
            }
        }

        internal void RaiseCustomFieldSort(PivotGridCustomFieldSortEventArgs e)
        {
            if (CustomFieldSort != null)
            {
                CustomFieldSort(this, e);
            }
        }

        /// <summary>The fields of an area in their order.</summary>
        internal List<PivotGridField> GetAreaFields(PivotArea nArea)
        {
            List<PivotGridField> oFields = new List<PivotGridField>();
            foreach (PivotGridField pField in m_oFields)
            {
                if (pField.Area == nArea)
                {
                    oFields.Add(pField);
                }
            }

            List<PivotGridField> oInOrder = new List<PivotGridField>(oFields);
            oFields.Sort((a, b) =>
            {
                int nResult = a.AreaIndex.CompareTo(b.AreaIndex);
                return nResult != 0 ? nResult : oInOrder.IndexOf(a).CompareTo(oInOrder.IndexOf(b));
            });
            return oFields;
        }

        /// <summary>Puts a field at a position of its area and numbers the fields of every area from 0.</summary>
        internal void MoveField(PivotGridField pField, PivotArea nArea, int nIndex)
        {
            List<PivotGridField> oArea = GetAreaFields(nArea);
            oArea.Remove(pField);
            oArea.Insert(Math.Max(0, Math.Min(nIndex, oArea.Count)), pField);
            for (int i = 0; i < oArea.Count; i++)
            {
                oArea[i].SetAreaIndexRaw(i);
            }

            NormalizeAreaIndexes();
        }

        internal void NormalizeAreaIndexes()
        {
            foreach (PivotArea nArea in Enum.GetValues(typeof(PivotArea)))
            {
                List<PivotGridField> oArea = GetAreaFields(nArea);
                for (int i = 0; i < oArea.Count; i++)
                {
                    oArea[i].SetAreaIndexRaw(i);
                }
            }
        }

        private void ClampSelection()
        {
            PivotGridEngine pEngine = m_pEngine;
            if (pEngine == null || m_pSelection.Right > pEngine.ColumnCount || m_pSelection.Bottom > pEngine.RowCount)
            {
                m_pSelection = Rectangle.Empty;
            }
        }

        #region Geometry

        private int RowHeight
        {
            get { return Font.Height + 8; }
        }

        private static int FieldWidth(PivotGridField pField)
        {
            return pField != null ? pField.Width : PivotGridField.DefaultWidth;
        }

        private int FilterAreaHeight
        {
            get { return m_pOptionsView.ShowFilterHeaders ? RowHeight + 4 : 0; }
        }

        private int HeaderLineHeight
        {
            get { return m_pOptionsView.ShowDataHeaders || m_pOptionsView.ShowColumnHeaders ? RowHeight + 4 : 0; }
        }

        private static int ColumnLevels(PivotGridEngine pEngine)
        {
            return Math.Max(1, pEngine.ColumnFields.Count) + (pEngine.DataFields.Count > 1 ? 1 : 0);
        }

        private static int RowLevels(PivotGridEngine pEngine)
        {
            return Math.Max(1, pEngine.RowFields.Count);
        }

        private int RowAreaWidth(PivotGridEngine pEngine)
        {
            int nWidth = 0;
            for (int k = 0; k < RowLevels(pEngine); k++)
            {
                nWidth += RowLevelWidth(pEngine, k);
            }

            return nWidth;
        }

        private static int RowLevelWidth(PivotGridEngine pEngine, int nLevel)
        {
            return FieldWidth(nLevel < pEngine.RowFields.Count ? pEngine.RowFields[nLevel] : null);
        }

        private int RowLevelLeft(PivotGridEngine pEngine, int nLevel)
        {
            int x = 0;
            for (int k = 0; k < nLevel; k++)
            {
                x += RowLevelWidth(pEngine, k);
            }

            return x;
        }

        private int CellsTop(PivotGridEngine pEngine)
        {
            return FilterAreaHeight + HeaderLineHeight + ColumnLevels(pEngine) * RowHeight;
        }

        private int CellLeft(PivotGridEngine pEngine, int nColumn)
        {
            int x = RowAreaWidth(pEngine);
            for (int c = 0; c < nColumn; c++)
            {
                x += FieldWidth(pEngine.GetDataField(c));
            }

            return x;
        }

        private Rectangle CellBounds(PivotGridEngine pEngine, int nColumn, int nRow)
        {
            return new Rectangle(CellLeft(pEngine, nColumn), CellsTop(pEngine) + nRow * RowHeight, FieldWidth(pEngine.GetDataField(nColumn)), RowHeight);
        }

        private void UpdateScrollSize()
        {
            PivotGridEngine pEngine = m_pEngine;
            if (pEngine != null)
            {
                AutoScrollMinSize = new Size(CellLeft(pEngine, pEngine.ColumnCount) + 1, CellsTop(pEngine) + pEngine.RowCount * RowHeight + 1);
            }
        }

        private int HeaderButtonWidth(Graphics g, PivotGridField pField)
        {
            return TextRenderer.MeasureText(g, pField.Caption, m_pAppearance.FieldHeader.Font ?? Font).Width + 16 + (CanFilter(pField) ? FilterButtonWidth : 0);
        }

        /// <summary>Fields outside the data area get a filter button on their header unless AllowFilter is False.</summary>
        private static bool CanFilter(PivotGridField pField)
        {
            return pField.Area != PivotArea.DataArea && pField.Options.AllowFilter != DefaultBoolean.False;
        }

        private static Rectangle FilterButtonBounds(Rectangle pHeader)
        {
            return new Rectangle(pHeader.Right - FilterButtonWidth, pHeader.Top, FilterButtonWidth, pHeader.Height);
        }

        /// <summary>Places the header buttons of the fields: filter fields on top, data and column fields above the column values, row fields above the row values.</summary>
        private void LayoutHeaders(Graphics g, PivotGridEngine pEngine)
        {
            m_oHeaderBounds.Clear();
            int nHeight = RowHeight;
            if (m_pOptionsView.ShowFilterHeaders)
            {
                int x = 2;
                foreach (PivotGridField pField in GetAreaFields(PivotArea.FilterArea))
                {
                    int nWidth = HeaderButtonWidth(g, pField);
                    m_oHeaderBounds.Add(new KeyValuePair<Rectangle, PivotGridField>(new Rectangle(x, 2, nWidth, nHeight), pField));
                    x += nWidth + 2;
                }
            }

            int y = FilterAreaHeight + 2;
            if (m_pOptionsView.ShowDataHeaders)
            {
                int x = 2;
                foreach (PivotGridField pField in pEngine.DataFields)
                {
                    int nWidth = HeaderButtonWidth(g, pField);
                    m_oHeaderBounds.Add(new KeyValuePair<Rectangle, PivotGridField>(new Rectangle(x, y, nWidth, nHeight), pField));
                    x += nWidth + 2;
                }
            }

            if (m_pOptionsView.ShowColumnHeaders)
            {
                int x = RowAreaWidth(pEngine) + 2;
                foreach (PivotGridField pField in pEngine.ColumnFields)
                {
                    int nWidth = HeaderButtonWidth(g, pField);
                    m_oHeaderBounds.Add(new KeyValuePair<Rectangle, PivotGridField>(new Rectangle(x, y, nWidth, nHeight), pField));
                    x += nWidth + 2;
                }
            }

            if (m_pOptionsView.ShowRowHeaders)
            {
                int yRow = CellsTop(pEngine) - RowHeight;
                for (int k = 0; k < pEngine.RowFields.Count; k++)
                {
                    m_oHeaderBounds.Add(new KeyValuePair<Rectangle, PivotGridField>(
                        new Rectangle(RowLevelLeft(pEngine, k) + 1, yRow + 1, RowLevelWidth(pEngine, k) - 2, nHeight - 2), pEngine.RowFields[k]));
                }
            }
        }

        /// <summary>Whether the row value at a level of a row is shown there (not merged into the row above).</summary>
        private static bool StartsRun(List<PivotAxisEntry> oEntries, int nIndex, int nLevel)
        {
            if (nIndex == 0)
            {
                return true;
            }

            PivotAxisEntry pEntry = oEntries[nIndex];
            PivotAxisEntry pPrevious = oEntries[nIndex - 1];
            if (pEntry.Path.Length <= nLevel || pPrevious.Path.Length <= nLevel || pPrevious.ValueType != PivotGridValueType.Value && pPrevious.Level <= nLevel)
            {
                return true;
            }

            for (int k = 0; k <= nLevel; k++)
            {
                if (!object.Equals(PivotGridEngine.Key(pPrevious.Path[k]), PivotGridEngine.Key(pEntry.Path[k])))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_nUpdateCount > 0)
            {
                return;
            }

            PivotGridEngine pEngine = Engine;
            Graphics g = e.Graphics;
            // Headers, field values and cells all move by the same scroll offset, so the row and
            // column field values scroll out of view along with the cells; the DevExpress grid
            // keeps its field values beside the cells as they scroll.
            g.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            LayoutHeaders(g, pEngine);

            int nHeight = RowHeight;
            int nCellsTop = CellsTop(pEngine);
            int nRowAreaWidth = RowAreaWidth(pEngine);
            Font pFont = Font;

            if (m_pOptionsView.ShowFilterHeaders && GetAreaFields(PivotArea.FilterArea).Count == 0)
            {
                DrawHint(g, PivotGridStringId.FilterHeadersCustomization, new Rectangle(2, 2, 400, nHeight));
            }

            if (m_pOptionsView.ShowColumnHeaders && pEngine.ColumnFields.Count == 0)
            {
                DrawHint(g, PivotGridStringId.ColumnHeadersCustomization, new Rectangle(nRowAreaWidth + 2, FilterAreaHeight + 2, 400, nHeight));
            }

            if (m_pOptionsView.ShowDataHeaders && pEngine.DataFields.Count == 0)
            {
                DrawHint(g, PivotGridStringId.DataHeadersCustomization, new Rectangle(2, FilterAreaHeight + 2, Math.Max(nRowAreaWidth - 4, 10), nHeight));
            }

            if (m_pOptionsView.ShowRowHeaders && pEngine.RowFields.Count == 0)
            {
                DrawHint(g, PivotGridStringId.RowHeadersCustomization, new Rectangle(2, nCellsTop - nHeight, Math.Max(nRowAreaWidth - 4, 10), nHeight));
            }

            foreach (KeyValuePair<Rectangle, PivotGridField> pHeader in m_oHeaderBounds)
            {
                bool bFilter = CanFilter(pHeader.Value);
                Rectangle pCaption = pHeader.Key;
                DrawBox(g, pCaption, pHeader.Value.Caption, m_pAppearance.FieldHeader, TextFormatFlags.HorizontalCenter, true, bFilter ? FilterButtonWidth : 0);
                if (bFilter)
                {
                    Rectangle pButton = FilterButtonBounds(pCaption);
                    int xMid = pButton.Left + pButton.Width / 2;
                    int yMid = pButton.Top + pButton.Height / 2;
                    Point[] oArrow = { new Point(xMid - 4, yMid - 2), new Point(xMid + 4, yMid - 2), new Point(xMid, yMid + 2) };
                    g.FillPolygon(pHeader.Value.FilterValues.HasFilter ? Brushes.RoyalBlue : SystemBrushes.ControlText, oArrow);
                }
            }

            // Column values: one line per column field, then the data field captions when there are several.
            int nColumnTop = FilterAreaHeight + HeaderLineHeight;
            for (int c = 0; c < pEngine.ColumnCount; c++)
            {
                PivotAxisEntry pEntry = pEngine.GetColumnEntry(c);
                int nEntry = c / pEngine.DataCount;
                Rectangle pCell = CellBounds(pEngine, c, 0);
                for (int k = 0; k < Math.Max(1, pEngine.ColumnFields.Count); k++)
                {
                    Rectangle pBox = new Rectangle(pCell.X, nColumnTop + k * nHeight, pCell.Width, nHeight);
                    string sText = "";
                    bool bFirst = c % pEngine.DataCount == 0 && StartsRun(pEngine.Columns, nEntry, k);
                    if (pEntry.ValueType == PivotGridValueType.GrandTotal)
                    {
                        sText = k == 0 && c % pEngine.DataCount == 0 ? pEngine.GetEntryText(pEntry, pEngine.ColumnFields, 0) : "";
                    }
                    else if (k <= pEntry.Level && (bFirst || k == pEntry.Level && pEntry.ValueType == PivotGridValueType.Total))
                    {
                        sText = pEngine.GetEntryText(pEntry, pEngine.ColumnFields, k);
                    }

                    DrawBox(g, pBox, sText, ValueAppearance(pEntry), TextFormatFlags.Left, false);
                    DrawGlyph(g, pEntry, k, pBox, bFirst);
                }

                if (pEngine.DataFields.Count > 1)
                {
                    Rectangle pBox = new Rectangle(pCell.X, nCellsTop - nHeight, pCell.Width, nHeight);
                    DrawBox(g, pBox, pEngine.GetDataField(c).Caption, m_pAppearance.FieldValue, TextFormatFlags.Left, false);
                }
            }

            // Row values, one column per row field, for the rows the paint reaches.
            Rectangle pClip = Rectangle.Round(g.ClipBounds);
            int nFirstRow = Math.Max(0, (pClip.Top - nCellsTop) / nHeight);
            int nLastRow = Math.Min(pEngine.RowCount - 1, (pClip.Bottom - nCellsTop) / nHeight);
            for (int r = nFirstRow; r <= nLastRow; r++)
            {
                PivotAxisEntry pEntry = pEngine.Rows[r];
                int y = nCellsTop + r * nHeight;
                if (pEntry.ValueType == PivotGridValueType.GrandTotal)
                {
                    DrawBox(g, new Rectangle(0, y, nRowAreaWidth, nHeight), pEngine.GetEntryText(pEntry, pEngine.RowFields, 0), m_pAppearance.FieldValueGrandTotal, TextFormatFlags.Left, false);
                    continue;
                }

                for (int k = 0; k < RowLevels(pEngine); k++)
                {
                    int x = RowLevelLeft(pEngine, k);
                    Rectangle pBox = new Rectangle(x, y, RowLevelWidth(pEngine, k), nHeight);
                    if (pEntry.ValueType == PivotGridValueType.Total && k == pEntry.Level)
                    {
                        pBox.Width = nRowAreaWidth - x;
                        DrawBox(g, pBox, pEngine.GetEntryText(pEntry, pEngine.RowFields, k), m_pAppearance.FieldValueTotal, TextFormatFlags.Left, false);
                        break;
                    }

                    bool bFirst = StartsRun(pEngine.Rows, r, k);
                    string sText = k <= pEntry.Level && bFirst ? pEngine.GetEntryText(pEntry, pEngine.RowFields, k) : "";
                    DrawBox(g, pBox, sText, m_pAppearance.FieldValue, TextFormatFlags.Left, false);
                    DrawGlyph(g, pEntry, k, pBox, bFirst);
                }
            }

            // Cells.
            for (int r = nFirstRow; r <= nLastRow; r++)
            {
                for (int c = 0; c < pEngine.ColumnCount; c++)
                {
                    Rectangle pBox = CellBounds(pEngine, c, r);
                    if (!pBox.IntersectsWith(pClip))
                    {
                        continue;
                    }

                    DrawCell(g, pEngine, c, r, pBox);
                }
            }
        }

        private void DrawHint(Graphics g, PivotGridStringId nId, Rectangle pBounds)
        {
            TextRenderer.DrawText(g, PivotGridLocalizer.GetString(nId), Font, pBounds, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private AppearanceObject ValueAppearance(PivotAxisEntry pEntry)
        {
            switch (pEntry.ValueType)
            {
                case PivotGridValueType.GrandTotal: return m_pAppearance.FieldValueGrandTotal;
                case PivotGridValueType.Total: return m_pAppearance.FieldValueTotal;
            }

            return m_pAppearance.FieldValue;
        }

        private void DrawGlyph(Graphics g, PivotAxisEntry pEntry, int nLevel, Rectangle pBox, bool bFirst)
        {
            bool bCollapsedHere = pEntry.Collapsed && nLevel == pEntry.Level;
            bool bExpandedHere = nLevel < pEntry.Level && bFirst && pEntry.ValueType == PivotGridValueType.Value;
            if (!bCollapsedHere && !bExpandedHere)
            {
                return;
            }

            Rectangle pGlyph = GlyphBounds(pBox);
            g.FillRectangle(SystemBrushes.Window, pGlyph);
            g.DrawRectangle(SystemPens.ControlDark, pGlyph);
            int yMid = pGlyph.Top + pGlyph.Height / 2;
            int xMid = pGlyph.Left + pGlyph.Width / 2;
            g.DrawLine(SystemPens.ControlText, pGlyph.Left + 2, yMid, pGlyph.Right - 2, yMid);
            if (bCollapsedHere)
            {
                g.DrawLine(SystemPens.ControlText, xMid, pGlyph.Top + 2, xMid, pGlyph.Bottom - 2);
            }
        }

        private Rectangle GlyphBounds(Rectangle pBox)
        {
            return new Rectangle(pBox.Right - GlyphSize - 4, pBox.Top + (pBox.Height - GlyphSize) / 2, GlyphSize, GlyphSize);
        }

        private void DrawBox(Graphics g, Rectangle pBox, string sText, AppearanceObject pAppearance, TextFormatFlags nAlign, bool bButton, int nRightPad = 0)
        {
            Color pBack = pAppearance.BackColor.IsEmpty ? SystemColors.Control : pAppearance.BackColor;
            using (SolidBrush pBrush = new SolidBrush(pBack))
            {
                g.FillRectangle(pBrush, pBox);
            }

            if (bButton)
            {
                ControlPaint.DrawBorder3D(g, pBox, Border3DStyle.RaisedInner);
            }
            else
            {
                DrawLines(g, pBox, pAppearance.BorderColor.IsEmpty ? SystemColors.ControlDark : pAppearance.BorderColor, true);
            }

            Rectangle pText = Rectangle.Inflate(pBox, -4, 0);
            pText.Width -= nRightPad;
            TextRenderer.DrawText(g, sText, pAppearance.Font ?? Font, pText, pAppearance.ForeColor.IsEmpty ? SystemColors.ControlText : pAppearance.ForeColor,
                nAlign | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        private void DrawLines(Graphics g, Rectangle pBox, Color pColor, bool bAlways)
        {
            using (Pen pPen = new Pen(pColor))
            {
                if (bAlways || m_pOptionsView.ShowHorzLines)
                {
                    g.DrawLine(pPen, pBox.Left, pBox.Bottom - 1, pBox.Right - 1, pBox.Bottom - 1);
                }

                if (bAlways || m_pOptionsView.ShowVertLines)
                {
                    g.DrawLine(pPen, pBox.Right - 1, pBox.Top, pBox.Right - 1, pBox.Bottom - 1);
                }
            }
        }

        /// <summary>The appearance a cell is painted and printed with: by its kind, its selection and the format conditions it meets.</summary>
        internal AppearanceObject GetCellAppearance(PivotGridEngine pEngine, int nColumn, int nRow, bool bSelected)
        {
            PivotGridValueType nRowType = pEngine.GetRowValueType(nRow);
            PivotGridValueType nColumnType = pEngine.GetColumnValueType(nColumn);
            bool bGrand = nRowType == PivotGridValueType.GrandTotal || nColumnType == PivotGridValueType.GrandTotal;
            bool bTotal = !bGrand && (nRowType == PivotGridValueType.Total || nColumnType == PivotGridValueType.Total);

            AppearanceObject pResult = new AppearanceObject();
            pResult.Assign(bGrand ? m_pAppearance.GrandTotalCell : bTotal ? m_pAppearance.TotalCell : m_pAppearance.Cell);

            PivotGridField pDataField = pEngine.GetDataField(nColumn);
            object pValue = null;
            bool bValueRead = false;
            foreach (PivotGridStyleFormatCondition pCondition in m_oFormatConditions)
            {
                if (pCondition.Field != null && pCondition.Field != pDataField)
                {
                    continue;
                }

                if (!(bGrand ? pCondition.ApplyToGrandTotalCell : bTotal ? pCondition.ApplyToTotalCell : pCondition.ApplyToCell))
                {
                    continue;
                }

                if (!bValueRead)
                {
                    pValue = pEngine.GetCellValue(nColumn, nRow);
                    bValueRead = true;
                }

                if (pCondition.IsMet(pValue))
                {
                    AppearanceObject pStyle = pCondition.Appearance;
                    if (!pStyle.BackColor.IsEmpty)
                    {
                        pResult.BackColor = pStyle.BackColor;
                    }

                    if (!pStyle.ForeColor.IsEmpty)
                    {
                        pResult.ForeColor = pStyle.ForeColor;
                    }

                    if (pStyle.Font != null && (pStyle.Options.UseFont || !pStyle.Font.Equals(SystemFonts.DefaultFont)))
                    {
                        pResult.Font = pStyle.Font;
                    }
                }
            }

            if (bSelected)
            {
                pResult.BackColor = m_pAppearance.SelectedCell.BackColor;
                pResult.ForeColor = m_pAppearance.SelectedCell.ForeColor;
            }

            return pResult;
        }

        private void DrawCell(Graphics g, PivotGridEngine pEngine, int nColumn, int nRow, Rectangle pBox)
        {
            bool bSelected = m_pSelection.Contains(nColumn, nRow);
            AppearanceObject pAppearance = GetCellAppearance(pEngine, nColumn, nRow, bSelected);
            using (SolidBrush pBrush = new SolidBrush(pAppearance.BackColor.IsEmpty ? SystemColors.Window : pAppearance.BackColor))
            {
                g.FillRectangle(pBrush, pBox);
            }

            DrawLines(g, pBox, SystemColors.ControlLight, false);
            TextRenderer.DrawText(g, pEngine.GetCellText(nColumn, nRow), pAppearance.Font ?? Font, Rectangle.Inflate(pBox, -4, 0),
                pAppearance.ForeColor.IsEmpty ? SystemColors.WindowText : pAppearance.ForeColor,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        #endregion

        #region Hit testing and mouse

        /// <summary>What lies under a point of the control (client coordinates).</summary>
        public PivotGridHitInfo CalcHitInfo(Point pPoint)
        {
            PivotGridEngine pEngine = Engine;
            Point p = new Point(pPoint.X - AutoScrollPosition.X, pPoint.Y - AutoScrollPosition.Y);
            using (Graphics g = CreateGraphics())
            {
                LayoutHeaders(g, pEngine);
            }

            foreach (KeyValuePair<Rectangle, PivotGridField> pHeader in m_oHeaderBounds)
            {
                if (pHeader.Key.Contains(p))
                {
                    return new PivotGridHitInfo(PivotGridHitTest.HeadersArea, pHeader.Value, null, null);
                }
            }

            int nHeight = RowHeight;
            int nCellsTop = CellsTop(pEngine);
            int nRowAreaWidth = RowAreaWidth(pEngine);
            int nColumnTop = FilterAreaHeight + HeaderLineHeight;

            if (p.Y < nColumnTop)
            {
                return new PivotGridHitInfo(PivotGridHitTest.HeadersArea, null, null, null);
            }

            int nColumn = ColumnAt(pEngine, p.X);
            if (p.Y >= nCellsTop)
            {
                int nRow = (p.Y - nCellsTop) / nHeight;
                if (nRow >= pEngine.RowCount)
                {
                    return new PivotGridHitInfo(PivotGridHitTest.None, null, null, null);
                }

                if (p.X < nRowAreaWidth)
                {
                    PivotAxisEntry pEntry = pEngine.Rows[nRow];
                    int nLevel = 0;
                    while (nLevel < RowLevels(pEngine) - 1 && p.X >= RowLevelLeft(pEngine, nLevel + 1))
                    {
                        nLevel++;
                    }

                    return new PivotGridHitInfo(PivotGridHitTest.Value, null, ValueInfo(pEngine, pEntry, pEngine.RowFields, nLevel), null);
                }

                if (nColumn >= 0)
                {
                    return new PivotGridHitInfo(PivotGridHitTest.Cell, null, null, new PivotCellEventArgs(pEngine, nColumn, nRow));
                }

                return new PivotGridHitInfo(PivotGridHitTest.None, null, null, null);
            }

            if (nColumn >= 0)
            {
                int nLevel = (p.Y - nColumnTop) / nHeight;
                if (nLevel < pEngine.ColumnFields.Count || (pEngine.ColumnFields.Count == 0 && nLevel == 0))
                {
                    return new PivotGridHitInfo(PivotGridHitTest.Value, null, ValueInfo(pEngine, pEngine.GetColumnEntry(nColumn), pEngine.ColumnFields, nLevel), null);
                }
            }

            return new PivotGridHitInfo(PivotGridHitTest.HeadersArea, null, null, null);
        }

        private PivotFieldValueEventArgs ValueInfo(PivotGridEngine pEngine, PivotAxisEntry pEntry, List<PivotGridField> oFields, int nLevel)
        {
            if (pEntry.ValueType == PivotGridValueType.GrandTotal || oFields.Count == 0)
            {
                return new PivotFieldValueEventArgs(null, null, false, PivotGridValueType.GrandTotal, m_pData);
            }

            nLevel = Math.Min(nLevel, pEntry.Level);
            bool bAtEntry = nLevel == pEntry.Level;
            return new PivotFieldValueEventArgs(oFields[nLevel], pEntry.Path[nLevel], bAtEntry && pEntry.Collapsed,
                bAtEntry ? pEntry.ValueType : PivotGridValueType.Value, m_pData);
        }

        private int ColumnAt(PivotGridEngine pEngine, int x)
        {
            int nLeft = RowAreaWidth(pEngine);
            if (x < nLeft)
            {
                return -1;
            }

            for (int c = 0; c < pEngine.ColumnCount; c++)
            {
                nLeft += FieldWidth(pEngine.GetDataField(c));
                if (x < nLeft)
                {
                    return c;
                }
            }

            return -1;
        }

        /// <summary>The field whose column's right edge, in the header rows, lies under the point; null elsewhere.</summary>
        private PivotGridField FieldEdgeAt(Point pPoint)
        {
            PivotGridEngine pEngine = Engine;
            Point p = new Point(pPoint.X - AutoScrollPosition.X, pPoint.Y - AutoScrollPosition.Y);
            if (p.Y < FilterAreaHeight + HeaderLineHeight || p.Y >= CellsTop(pEngine))
            {
                return null;
            }

            for (int k = 0; k < pEngine.RowFields.Count; k++)
            {
                if (Math.Abs(p.X - RowLevelLeft(pEngine, k + 1)) <= 3)
                {
                    return pEngine.RowFields[k];
                }
            }

            for (int c = 0; c < pEngine.ColumnCount && pEngine.DataFields.Count > 0; c++)
            {
                if (Math.Abs(p.X - CellLeft(pEngine, c + 1)) <= 3)
                {
                    return pEngine.GetDataField(c);
                }
            }

            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            m_pResizeField = e.Button == MouseButtons.Left ? FieldEdgeAt(e.Location) : null;
            if (m_pResizeField != null)
            {
                m_nResizeStart = e.X - m_pResizeField.Width;
                return;
            }

            PivotGridHitInfo pHit = CalcHitInfo(e.Location);
            m_pDragField = e.Button == MouseButtons.Left ? pHit.HeaderField : null;
            m_pDragStart = e.Location;

            if (m_pDragField != null && CanFilter(m_pDragField))
            {
                Point p = new Point(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
                foreach (KeyValuePair<Rectangle, PivotGridField> pHeader in m_oHeaderBounds)
                {
                    if (pHeader.Value == m_pDragField && FilterButtonBounds(pHeader.Key).Contains(p))
                    {
                        ShowFilterPopup(m_pDragField, new Point(pHeader.Key.Left + AutoScrollPosition.X, pHeader.Key.Bottom + AutoScrollPosition.Y));
                        m_pDragField = null;
                        return;
                    }
                }
            }

            if (e.Button == MouseButtons.Left && pHit.HitTest == PivotGridHitTest.Cell)
            {
                m_pSelectionAnchor = new Point(pHit.CellInfo.ColumnIndex, pHit.CellInfo.RowIndex);
                SelectTo(m_pSelectionAnchor);
            }
            else if (e.Button == MouseButtons.Left && pHit.HitTest == PivotGridHitTest.Value && pHit.ValueInfo != null && pHit.ValueInfo.Field != null
                && IsOnGlyph(e.Location))
            {
                PivotFieldValueEventArgs pValue = pHit.ValueInfo;
                if (pValue.IsCollapsed)
                {
                    pValue.Field.ExpandValue(pValue.Value);
                }
                else if (pValue.ValueType == PivotGridValueType.Value && HasDeeperField(pValue.Field))
                {
                    pValue.Field.CollapseValue(pValue.Value);
                }
            }
        }

        private bool IsOnGlyph(Point pPoint)
        {
            PivotGridEngine pEngine = Engine;
            Point p = new Point(pPoint.X - AutoScrollPosition.X, pPoint.Y - AutoScrollPosition.Y);
            int nCellsTop = CellsTop(pEngine);
            Rectangle pBox;
            if (p.Y >= nCellsTop && p.X < RowAreaWidth(pEngine))
            {
                int nLevel = 0;
                while (nLevel < RowLevels(pEngine) - 1 && p.X >= RowLevelLeft(pEngine, nLevel + 1))
                {
                    nLevel++;
                }

                int nRow = (p.Y - nCellsTop) / RowHeight;
                pBox = new Rectangle(RowLevelLeft(pEngine, nLevel), nCellsTop + nRow * RowHeight, RowLevelWidth(pEngine, nLevel), RowHeight);
            }
            else
            {
                int nColumn = ColumnAt(pEngine, p.X);
                if (nColumn < 0)
                {
                    return false;
                }

                int nColumnTop = FilterAreaHeight + HeaderLineHeight;
                int nLevel = (p.Y - nColumnTop) / RowHeight;
                pBox = new Rectangle(CellLeft(pEngine, nColumn), nColumnTop + nLevel * RowHeight, FieldWidth(pEngine.GetDataField(nColumn)), RowHeight);
            }

            return Rectangle.Inflate(GlyphBounds(pBox), 3, 3).Contains(p);
        }

        private bool HasDeeperField(PivotGridField pField)
        {
            return GetAreaFields(pField.Area).IndexOf(pField) < GetAreaFields(pField.Area).Count - 1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = m_pResizeField != null || (e.Button == MouseButtons.None && FieldEdgeAt(e.Location) != null) ? Cursors.VSplit : Cursors.Default;
            if (m_pResizeField != null)
            {
                return;
            }

            if (e.Button == MouseButtons.Left && m_pSelectionAnchor.X >= 0 && m_pDragField == null)
            {
                PivotGridHitInfo pHit = CalcHitInfo(e.Location);
                if (pHit.HitTest == PivotGridHitTest.Cell)
                {
                    SelectTo(new Point(pHit.CellInfo.ColumnIndex, pHit.CellInfo.RowIndex));
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_pResizeField != null)
            {
                PivotGridField pResized = m_pResizeField;
                m_pResizeField = null;
                pResized.Width = e.X - m_nResizeStart;
                base.OnMouseUp(e);
                return;
            }

            PivotGridField pDragField = m_pDragField;
            m_pDragField = null;
            m_pSelectionAnchor = new Point(-1, -1);

            Size pDragSize = SystemInformation.DragSize;
            // A header released close to where it was pressed neither moves nor sorts its field
            // here; in DevExpress, clicking a field header reverses that field's sort order.
            if (pDragField != null && pDragField.Options.AllowDrag != DefaultBoolean.False
                && (Math.Abs(e.X - m_pDragStart.X) > pDragSize.Width / 2 || Math.Abs(e.Y - m_pDragStart.Y) > pDragSize.Height / 2))
            {
                DropField(pDragField, e.Location);
            }

            if (e.Button == MouseButtons.Right && ShowMenu != null)
            {
                // A right click only raises ShowMenu, with arguments built from nothing, whatever
                // lies under the pointer, and no menu of the grid's own appears; the DevExpress
                // grid opens its built-in header and field value menus.
                ShowMenu(this, new PopupMenuShowingEventArgs());
            }

            base.OnMouseUp(e);
        }

        /// <summary>Moves a dragged header to the area and position it was dropped on.</summary>
        private void DropField(PivotGridField pField, Point pPoint)
        {
            PivotGridEngine pEngine = Engine;
            Point p = new Point(pPoint.X - AutoScrollPosition.X, pPoint.Y - AutoScrollPosition.Y);
            int nColumnTop = FilterAreaHeight + HeaderLineHeight;
            int nRowAreaWidth = RowAreaWidth(pEngine);
            PivotArea nArea;
            if (p.Y < FilterAreaHeight)
            {
                nArea = PivotArea.FilterArea;
            }
            else if (p.Y < nColumnTop)
            {
                nArea = p.X < nRowAreaWidth ? PivotArea.DataArea : PivotArea.ColumnArea;
            }
            else if (p.X < nRowAreaWidth)
            {
                nArea = PivotArea.RowArea;
            }
            else
            {
                return;
            }

            int nIndex = 0;
            foreach (KeyValuePair<Rectangle, PivotGridField> pHeader in m_oHeaderBounds)
            {
                if (pHeader.Value != pField && pHeader.Value.Area == nArea && (nArea == PivotArea.RowArea ? p.X > pHeader.Key.Left + pHeader.Key.Width / 2 : p.X > pHeader.Key.Left + pHeader.Key.Width / 2 && p.Y >= pHeader.Key.Top - 4))
                {
                    nIndex++;
                }
            }

            if (nArea == pField.Area)
            {
                if (nIndex != pField.AreaIndex)
                {
                    pField.AreaIndex = nIndex;
                    if (FieldAreaChanged != null)
                    {
                        FieldAreaChanged(this, new PivotFieldEventArgs(pField));
                    }
                }

                return;
            }

            BeginUpdate();
            try
            {
                pField.Area = nArea;
                pField.AreaIndex = nIndex;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Only the mouse changes the selection, since this stub handles no keys; DevExpress moves
        /// and extends the cell selection with the arrow keys and Shift.
        /// </summary>
        private void SelectTo(Point pCell)
        {
            int nLeft = Math.Min(m_pSelectionAnchor.X, pCell.X);
            int nTop = Math.Min(m_pSelectionAnchor.Y, pCell.Y);
            m_pSelection = new Rectangle(nLeft, nTop, Math.Abs(pCell.X - m_pSelectionAnchor.X) + 1, Math.Abs(pCell.Y - m_pSelectionAnchor.Y) + 1);
            Invalidate();
        }

        #endregion

        /// <summary>Shows the values of a field with check boxes; the unchecked ones are left out of the grid.</summary>
        private void ShowFilterPopup(PivotGridField pField, Point pLocation)
        {
            object[] oValues = pField.FilterValues.AllValues;
            CheckedListBox pList = new CheckedListBox();
            pList.CheckOnClick = true;
            pList.Font = Font;
            pList.IntegralHeight = false;
            pList.Size = new Size(Math.Max(160, pField.Width), Math.Min(300, Math.Max(60, oValues.Length * (Font.Height + 4) + 8)));
            foreach (object pValue in oValues)
            {
                pList.Items.Add(PivotGridEngine.GetValueText(pField, pValue), !pField.FilterValues.IsExcluded(pValue));
            }

            // The popup holds only the value list and an OK button, and closing it any other way
            // leaves the filter as it was; the DevExpress filter popup also offers a Show All
            // check box and a Cancel button.
            Button pOk = new Button();
            pOk.Text = "OK";
            pOk.Dock = DockStyle.Bottom;
            Panel pPanel = new Panel();
            pPanel.Size = new Size(pList.Width, pList.Height + pOk.Height);
            pList.Dock = DockStyle.Fill;
            pPanel.Controls.Add(pList);
            pPanel.Controls.Add(pOk);

            // One filter drop-down at a time; the previous one is disposed (an undisposed one fails Mono at exit).
            if (m_pFilterDropDown != null)
            {
                m_pFilterDropDown.Dispose();
            }

            ToolStripDropDown pDropDown = new ToolStripDropDown();
            m_pFilterDropDown = pDropDown;
            ToolStripControlHost pHost = new ToolStripControlHost(pPanel);
            pHost.Margin = Padding.Empty;
            pHost.AutoSize = false;
            pHost.Size = pPanel.Size;
            pDropDown.Padding = Padding.Empty;
            pDropDown.Items.Add(pHost);
            pOk.Click += (sender, e) =>
            {
                List<object> oExcluded = new List<object>();
                for (int i = 0; i < oValues.Length; i++)
                {
                    if (!pList.GetItemChecked(i))
                    {
                        oExcluded.Add(oValues[i]);
                    }
                }

                pDropDown.Close();
                pField.FilterValues.ValuesExcluded = oExcluded.Count > 0 ? oExcluded.ToArray() : null;
            };
            pDropDown.Show(this, pLocation);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_pFilterDropDown != null)
            {
                m_pFilterDropDown.Dispose();
                m_pFilterDropDown = null;
            }

            base.Dispose(disposing);
        }

        #region Sizes

        /// <summary>The width that fits a field's header and the texts shown in its column.</summary>
        internal int GetBestWidth(PivotGridField pField)
        {
            PivotGridEngine pEngine = Engine;
            int nWidth;
            using (Graphics g = CreateGraphics())
            {
                Font pFont = Font;
                nWidth = HeaderButtonWidth(g, pField);
                int nLevel = pEngine.RowFields.IndexOf(pField);
                if (nLevel >= 0)
                {
                    foreach (PivotAxisEntry pEntry in pEngine.Rows)
                    {
                        if (pEntry.ValueType != PivotGridValueType.GrandTotal && nLevel <= pEntry.Level && (pEntry.ValueType == PivotGridValueType.Value || nLevel < pEntry.Level))
                        {
                            nWidth = Math.Max(nWidth, TextRenderer.MeasureText(g, pEngine.GetEntryText(pEntry, pEngine.RowFields, nLevel), pFont).Width + GlyphSize + 16);
                        }
                    }
                }

                int nData = pEngine.DataFields.IndexOf(pField);
                if (nData >= 0)
                {
                    for (int c = nData; c < pEngine.ColumnCount; c += pEngine.DataCount)
                    {
                        for (int r = 0; r < pEngine.RowCount; r++)
                        {
                            nWidth = Math.Max(nWidth, TextRenderer.MeasureText(g, pEngine.GetCellText(c, r), pFont).Width + 12);
                        }

                        PivotAxisEntry pColumn = pEngine.GetColumnEntry(c);
                        for (int k = 0; k <= Math.Max(0, pColumn.Level); k++)
                        {
                            nWidth = Math.Max(nWidth, TextRenderer.MeasureText(g, pEngine.GetEntryText(pColumn, pEngine.ColumnFields, k), pFont).Width + GlyphSize + 16);
                        }
                    }
                }
            }

            return Math.Min(nWidth, 600);
        }

        #endregion

        #region IPrintableContent

        private bool PrintOption(DefaultBoolean nOption, bool bDefault)
        {
            return nOption == DefaultBoolean.Default ? bDefault : nOption == DefaultBoolean.True;
        }

        /// <summary>
        /// The grid as rows of text: the filter and data field captions, one line per column field (and the data
        /// field captions when there are several), then one line per grid row with its row values and cell texts; the
        /// style holds the print options' lines, headings and separators and the cells' appearances.
        /// </summary>
        string[][] IPrintableContent.GetPrintRows(out int nHeaderRows, out PrintTableStyle pStyle)
        {
            PivotGridEngine pEngine = Engine;
            List<string[]> oRows = new List<string[]>();
            int nRowLevels = RowLevels(pEngine);
            int nWidth = nRowLevels + pEngine.ColumnCount;
            pStyle = new PrintTableStyle();
            pStyle.HorzLines = PrintOption(m_pOptionsPrint.PrintHorzLines, m_pOptionsView.ShowHorzLines);
            pStyle.VertLines = PrintOption(m_pOptionsPrint.PrintVertLines, m_pOptionsView.ShowVertLines);
            pStyle.HeadersOnEveryPage = m_pOptionsPrint.PrintHeadersOnEveryPage;
            for (int c = pEngine.DataCount; c < pEngine.ColumnCount; c += pEngine.DataCount)
            {
                if (StartsRun(pEngine.Columns, c / pEngine.DataCount, 0))
                {
                    pStyle.ColumnGaps[nRowLevels + c] = m_pOptionsPrint.ColumnFieldValueSeparator;
                }
            }

            List<PivotGridField> oFilterFields = GetAreaFields(PivotArea.FilterArea);
            if (oFilterFields.Count > 0 && PrintOption(m_pOptionsPrint.PrintFilterHeaders, m_pOptionsView.ShowFilterHeaders))
            {
                oRows.Add(oFilterFields.ConvertAll(f => f.Caption).ToArray());
            }

            bool bDataHeaders = pEngine.DataFields.Count > 0 && PrintOption(m_pOptionsPrint.PrintDataHeaders, m_pOptionsView.ShowDataHeaders);
            bool bColumnHeaders = pEngine.ColumnFields.Count > 0 && PrintOption(m_pOptionsPrint.PrintColumnHeaders, m_pOptionsView.ShowColumnHeaders);
            if (bDataHeaders || bColumnHeaders)
            {
                string[] oLine = new string[nWidth];
                if (bDataHeaders)
                {
                    oLine[0] = string.Join(", ", pEngine.DataFields.ConvertAll(f => f.Caption).ToArray());
                }

                for (int k = 0; bColumnHeaders && k < pEngine.ColumnFields.Count && nRowLevels + k < nWidth; k++)
                {
                    oLine[nRowLevels + k] = pEngine.ColumnFields[k].Caption;
                }

                oRows.Add(oLine);
            }

            int nColumnLines = ColumnLevels(pEngine);
            for (int k = 0; k < nColumnLines; k++)
            {
                string[] oLine = new string[nWidth];
                bool bDataLine = pEngine.DataFields.Count > 1 && k == nColumnLines - 1;
                if (k == nColumnLines - 1 && PrintOption(m_pOptionsPrint.PrintRowHeaders, m_pOptionsView.ShowRowHeaders))
                {
                    for (int j = 0; j < pEngine.RowFields.Count; j++)
                    {
                        oLine[j] = pEngine.RowFields[j].Caption;
                    }
                }

                for (int c = 0; c < pEngine.ColumnCount; c++)
                {
                    PivotAxisEntry pEntry = pEngine.GetColumnEntry(c);
                    bool bFirst = c % pEngine.DataCount == 0 && (!m_pOptionsPrint.MergeColumnFieldValues || StartsRun(pEngine.Columns, c / pEngine.DataCount, k));
                    if (bDataLine)
                    {
                        oLine[nRowLevels + c] = pEngine.GetDataField(c).Caption;
                    }
                    else if (pEntry.ValueType == PivotGridValueType.GrandTotal)
                    {
                        oLine[nRowLevels + c] = k == 0 && c % pEngine.DataCount == 0 ? pEngine.GetEntryText(pEntry, pEngine.ColumnFields, 0) : "";
                    }
                    else if (k <= pEntry.Level && (bFirst || k == pEntry.Level && pEntry.ValueType == PivotGridValueType.Total))
                    {
                        oLine[nRowLevels + c] = pEngine.GetEntryText(pEntry, pEngine.ColumnFields, k);
                    }
                }

                oRows.Add(oLine);
            }

            nHeaderRows = oRows.Count;

            for (int r = 0; r < pEngine.RowCount; r++)
            {
                PivotAxisEntry pEntry = pEngine.Rows[r];
                string[] oLine = new string[nWidth];
                if (pEntry.ValueType == PivotGridValueType.GrandTotal)
                {
                    oLine[0] = pEngine.GetEntryText(pEntry, pEngine.RowFields, 0);
                }
                else
                {
                    for (int k = 0; k <= pEntry.Level; k++)
                    {
                        bool bAtEntry = k == pEntry.Level;
                        if (bAtEntry || !m_pOptionsPrint.MergeRowFieldValues || StartsRun(pEngine.Rows, r, k))
                        {
                            oLine[k] = pEngine.GetEntryText(pEntry, pEngine.RowFields, k);
                        }
                    }
                }

                for (int c = 0; c < pEngine.ColumnCount; c++)
                {
                    oLine[nRowLevels + c] = pEngine.GetCellText(c, r);
                    pStyle.Cells[new Point(nRowLevels + c, oRows.Count)] = GetCellAppearance(pEngine, c, r, false);
                }

                if (r > 0 && StartsRun(pEngine.Rows, r, 0))
                {
                    pStyle.RowGaps[oRows.Count] = m_pOptionsPrint.RowFieldValueSeparator;
                }

                oRows.Add(oLine);
            }

            foreach (string[] oLine in oRows)
            {
                for (int i = 0; i < oLine.Length; i++)
                {
                    oLine[i] = oLine[i] ?? "";
                }
            }

            return oRows.ToArray();
        }

        #endregion
    }
}
