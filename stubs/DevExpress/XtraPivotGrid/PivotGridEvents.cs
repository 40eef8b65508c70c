// Stand-in for the DevExpress.XtraPivotGrid types that 003 WeltaNex uses (own code, written from its callers):
// event arguments, hit information and the cells of the pivot grid.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>The kind of a row or column of the grid.</summary>
    public enum PivotGridValueType
    {
        Value = 0,
        Total = 1,
        GrandTotal = 2,
        CustomTotal = 3
    }

    /// <summary>The part of the grid under a point.</summary>
    public enum PivotGridHitTest
    {
        None = 0,
        HeadersArea = 1,
        Value = 2,
        Cell = 3
    }

    public delegate void PivotFieldEventHandler(object sender, PivotFieldEventArgs e);

    public delegate void PivotFieldValueEventHandler(object sender, PivotFieldValueEventArgs e);

    public delegate void PivotGridCustomFieldSortEventHandler(object sender, PivotGridCustomFieldSortEventArgs e);

    public delegate void PivotGridMenuEventHandler(object sender, PopupMenuShowingEventArgs e);

    /// <summary>Names the field an event is about.</summary>
    public class PivotFieldEventArgs : EventArgs
    {
        private readonly PivotGridField m_pField;

        public PivotFieldEventArgs(PivotGridField pField)
        {
            m_pField = pField;
        }

        public PivotGridField Field
        {
            get { return m_pField; }
        }
    }

    /// <summary>A row or column field value of the grid: its field, value, kind and whether it is collapsed.</summary>
    public class PivotFieldValueEventArgs : PivotFieldEventArgs
    {
        private readonly object m_pValue;
        private readonly bool m_bCollapsed;
        private readonly PivotGridValueType m_nValueType;
        private readonly PivotGridData m_pData;

        public PivotFieldValueEventArgs(PivotGridField pField, object pValue, bool bCollapsed, PivotGridValueType nValueType, PivotGridData pData) : base(pField)
        {
            m_pValue = pValue;
            m_bCollapsed = bCollapsed;
            m_nValueType = nValueType;
            m_pData = pData;
        }

        public object Value
        {
            get { return m_pValue; }
        }

        public bool IsCollapsed
        {
            get { return m_bCollapsed; }
        }

        public PivotGridValueType ValueType
        {
            get { return m_nValueType; }
        }

        public PivotGridData Data
        {
            get { return m_pData; }
        }
    }

    /// <summary>The data of a grid: its fields.</summary>
    public class PivotGridData
    {
        private readonly PivotGridControl m_pPivotGrid;

        internal PivotGridData(PivotGridControl pPivotGrid)
        {
            m_pPivotGrid = pPivotGrid;
        }

        public PivotGridFieldCollection Fields
        {
            get { return m_pPivotGrid.Fields; }
        }
    }

    /// <summary>Asks the handler to order two values of a field whose SortMode is Custom.</summary>
    public class PivotGridCustomFieldSortEventArgs : EventArgs
    {
        private readonly PivotGridField m_pField;
        private readonly object m_pValue1;
        private readonly object m_pValue2;
        private readonly int m_nListSourceRowIndex1;
        private readonly int m_nListSourceRowIndex2;

        public PivotGridCustomFieldSortEventArgs(PivotGridField pField, object pValue1, object pValue2, int nListSourceRowIndex1, int nListSourceRowIndex2)
        {
            m_pField = pField;
            m_pValue1 = pValue1;
            m_pValue2 = pValue2;
            m_nListSourceRowIndex1 = nListSourceRowIndex1;
            m_nListSourceRowIndex2 = nListSourceRowIndex2;
        }

        public PivotGridField Field
        {
            get { return m_pField; }
        }

        public object Value1
        {
            get { return m_pValue1; }
        }

        public object Value2
        {
            get { return m_pValue2; }
        }

        /// <summary>Index, in the data source table, of a row that holds Value1.</summary>
        public int ListSourceRowIndex1
        {
            get { return m_nListSourceRowIndex1; }
        }

        /// <summary>Index, in the data source table, of a row that holds Value2.</summary>
        public int ListSourceRowIndex2
        {
            get { return m_nListSourceRowIndex2; }
        }

        /// <summary>Set to true when Result holds the order; else the grid orders the values itself.</summary>
        public bool Handled { get; set; }

        /// <summary>Negative when Value1 comes first, positive when Value2 does, 0 when equal.</summary>
        public int Result { get; set; }
    }

    /// <summary>Lets a handler stop the grid's own context menu.</summary>
    public class PopupMenuShowingEventArgs : EventArgs
    {
        public bool Allow { get; set; } = true;
    }

    /// <summary>What lies under a point of the grid.</summary>
    public class PivotGridHitInfo
    {
        private readonly PivotGridHitTest m_nHitTest;
        private readonly PivotGridField m_pHeaderField;
        private readonly PivotFieldValueEventArgs m_pValueInfo;
        private readonly PivotCellEventArgs m_pCellInfo;

        internal PivotGridHitInfo(PivotGridHitTest nHitTest, PivotGridField pHeaderField, PivotFieldValueEventArgs pValueInfo, PivotCellEventArgs pCellInfo)
        {
            m_nHitTest = nHitTest;
            m_pHeaderField = pHeaderField;
            m_pValueInfo = pValueInfo;
            m_pCellInfo = pCellInfo;
        }

        public PivotGridHitTest HitTest
        {
            get { return m_nHitTest; }
        }

        /// <summary>The field whose header is under the point, or null.</summary>
        public PivotGridField HeaderField
        {
            get { return m_pHeaderField; }
        }

        /// <summary>The row or column field value under the point, or null.</summary>
        public PivotFieldValueEventArgs ValueInfo
        {
            get { return m_pValueInfo; }
        }

        internal PivotCellEventArgs CellInfo
        {
            get { return m_pCellInfo; }
        }
    }

    /// <summary>One cell of the grid: its value, text, data field and the row and column it stands in.</summary>
    public class PivotCellEventArgs : EventArgs
    {
        private readonly PivotGridEngine m_pEngine;
        private readonly int m_nColumnIndex;
        private readonly int m_nRowIndex;

        internal PivotCellEventArgs(PivotGridEngine pEngine, int nColumnIndex, int nRowIndex)
        {
            m_pEngine = pEngine;
            m_nColumnIndex = nColumnIndex;
            m_nRowIndex = nRowIndex;
        }

        public int ColumnIndex
        {
            get { return m_nColumnIndex; }
        }

        public int RowIndex
        {
            get { return m_nRowIndex; }
        }

        /// <summary>The data field the cell summarizes, or null when the grid has none.</summary>
        public PivotGridField DataField
        {
            get { return m_pEngine.GetDataField(m_nColumnIndex); }
        }

        /// <summary>The value of the cell, after the data field's display type.</summary>
        public object Value
        {
            get { return m_pEngine.GetCellValue(m_nColumnIndex, m_nRowIndex); }
        }

        public string DisplayText
        {
            get { return m_pEngine.GetCellText(m_nColumnIndex, m_nRowIndex); }
        }

        public PivotGridValueType RowValueType
        {
            get { return m_pEngine.GetRowValueType(m_nRowIndex); }
        }

        public PivotGridValueType ColumnValueType
        {
            get { return m_pEngine.GetColumnValueType(m_nColumnIndex); }
        }

        /// <summary>The value of a row or column field for this cell; null where the cell's row or column lies outside it (totals).</summary>
        public object GetFieldValue(PivotGridField pField)
        {
            return m_pEngine.GetFieldValue(pField, m_nColumnIndex, m_nRowIndex);
        }
    }

    /// <summary>The cells of the grid and the selected block of them.</summary>
    public class PivotGridCells
    {
        private readonly PivotGridControl m_pPivotGrid;

        internal PivotGridCells(PivotGridControl pPivotGrid)
        {
            m_pPivotGrid = pPivotGrid;
        }

        public int ColumnCount
        {
            get { return m_pPivotGrid.Engine.ColumnCount; }
        }

        public int RowCount
        {
            get { return m_pPivotGrid.Engine.RowCount; }
        }

        /// <summary>The selected cells: Left/Top the first, Right/Bottom one past the last; empty when none is selected.</summary>
        public Rectangle Selection
        {
            get { return m_pPivotGrid.SelectionRectangle; }
        }

        public PivotCellEventArgs GetCellInfo(int nColumnIndex, int nRowIndex)
        {
            PivotGridEngine pEngine = m_pPivotGrid.Engine;
            if (nColumnIndex < 0 || nColumnIndex >= pEngine.ColumnCount || nRowIndex < 0 || nRowIndex >= pEngine.RowCount)
            {
                throw new ArgumentOutOfRangeException(nColumnIndex < 0 || nColumnIndex >= pEngine.ColumnCount ? "nColumnIndex" : "nRowIndex");
            }

            return new PivotCellEventArgs(pEngine, nColumnIndex, nRowIndex);
        }
    }

    /// <summary>Arguments of custom cell painting.</summary>
    public class PivotCustomDrawCellEventArgs : EventArgs
    {
        private readonly PivotCellEventArgs m_pCell;
        private readonly AppearanceObject m_pAppearance;
        private readonly Rectangle m_pBounds;
        private readonly GraphicsCache m_pGraphicsCache;
        private readonly bool m_bSelected;

        internal PivotCustomDrawCellEventArgs(PivotCellEventArgs pCell, AppearanceObject pAppearance, Rectangle pBounds, GraphicsCache pGraphicsCache, bool bSelected)
        {
            m_pCell = pCell;
            m_pAppearance = pAppearance;
            m_pBounds = pBounds;
            m_pGraphicsCache = pGraphicsCache;
            m_bSelected = bSelected;
        }

        public AppearanceObject Appearance
        {
            get { return m_pAppearance; }
        }

        public Rectangle Bounds
        {
            get { return m_pBounds; }
        }

        public string DisplayText
        {
            get { return m_pCell.DisplayText; }
        }

        public GraphicsCache GraphicsCache
        {
            get { return m_pGraphicsCache; }
        }

        public bool Handled { get; set; }

        public bool Selected
        {
            get { return m_bSelected; }
        }

        public object Value
        {
            get { return m_pCell.Value; }
        }
    }
}
