// Stand-in for the DevExpress.XtraPivotGrid types that 003 WeltaNex uses (own code, written from its callers):
// view, print and layout options, appearances and style format conditions of the pivot grid.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>What the grid shows: totals, grand totals, header areas and lines.</summary>
    public class PivotGridOptionsView
    {
        private bool m_bShowColumnGrandTotals = true;
        private bool m_bShowColumnTotals = true;
        private bool m_bShowRowGrandTotals = true;
        private bool m_bShowRowTotals = true;
        private bool m_bShowColumnHeaders = true;
        private bool m_bShowDataHeaders = true;
        private bool m_bShowFilterHeaders = true;
        private bool m_bShowRowHeaders = true;
        private bool m_bShowHorzLines = true;
        private bool m_bShowVertLines = true;

        internal Action<bool> Changed;

        public bool ShowColumnGrandTotals { get { return m_bShowColumnGrandTotals; } set { m_bShowColumnGrandTotals = value; OnChanged(true); } }

        public bool ShowColumnTotals { get { return m_bShowColumnTotals; } set { m_bShowColumnTotals = value; OnChanged(true); } }

        public bool ShowRowGrandTotals { get { return m_bShowRowGrandTotals; } set { m_bShowRowGrandTotals = value; OnChanged(true); } }

        public bool ShowRowTotals { get { return m_bShowRowTotals; } set { m_bShowRowTotals = value; OnChanged(true); } }

        public bool ShowColumnHeaders { get { return m_bShowColumnHeaders; } set { m_bShowColumnHeaders = value; OnChanged(false); } }

        public bool ShowDataHeaders { get { return m_bShowDataHeaders; } set { m_bShowDataHeaders = value; OnChanged(false); } }

        public bool ShowFilterHeaders { get { return m_bShowFilterHeaders; } set { m_bShowFilterHeaders = value; OnChanged(false); } }

        public bool ShowRowHeaders { get { return m_bShowRowHeaders; } set { m_bShowRowHeaders = value; OnChanged(false); } }

        public bool ShowHorzLines { get { return m_bShowHorzLines; } set { m_bShowHorzLines = value; OnChanged(false); } }

        public bool ShowVertLines { get { return m_bShowVertLines; } set { m_bShowVertLines = value; OnChanged(false); } }

        private void OnChanged(bool bData)
        {
            if (Changed != null)
            {
                Changed(bData);
            }
        }
    }

    /// <summary>What a printout of the grid holds.</summary>
    public class PivotGridOptionsPrint
    {
        public DefaultBoolean PrintColumnHeaders { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean PrintDataHeaders { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean PrintFilterHeaders { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean PrintRowHeaders { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean PrintHorzLines { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean PrintVertLines { get; set; } = DefaultBoolean.Default;

        public bool PrintHeadersOnEveryPage { get; set; }

        /// <summary>Whether a column field value is printed once over all the columns it spans.</summary>
        public bool MergeColumnFieldValues { get; set; } = true;

        /// <summary>Whether a row field value is printed once for all the rows it spans.</summary>
        public bool MergeRowFieldValues { get; set; } = true;

        public int ColumnFieldValueSeparator { get; set; }

        public int RowFieldValueSeparator { get; set; }
    }

    /// <summary>What a saved layout holds.</summary>
    public class PivotGridOptionsLayout
    {
        /// <summary>
        /// Neither SaveLayoutToXml nor RestoreLayoutFromXml in this stub reads any of these
        /// settings, so options, appearances and every field are always saved and restored. In
        /// DevExpress, the OptionsLayout settings decide what a saved layout holds.
        /// </summary>
        private readonly PivotGridOptionsLayoutColumns m_pColumns = new PivotGridOptionsLayoutColumns();

        public bool StoreAllOptions { get; set; }

        public bool StoreAppearance { get; set; }

        public bool StoreDataSettings { get; set; } = true;

        public bool StoreVisualOptions { get; set; } = true;

        public PivotGridOptionsLayoutColumns Columns
        {
            get { return m_pColumns; }
        }
    }

    /// <summary>What a saved layout holds of each field.</summary>
    public class PivotGridOptionsLayoutColumns
    {
        public bool RemoveOldColumns { get; set; } = true;

        public bool StoreAllOptions { get; set; }

        public bool StoreAppearance { get; set; }

        public bool StoreLayout { get; set; } = true;
    }

    /// <summary>The appearances the grid paints and prints its parts with.</summary>
    public class PivotGridAppearances
    {
        private readonly AppearanceObject m_pCell = new AppearanceObject();
        private readonly AppearanceObject m_pFieldHeader = new AppearanceObject();
        private readonly AppearanceObject m_pFieldValue = new AppearanceObject();
        private readonly AppearanceObject m_pFieldValueGrandTotal = new AppearanceObject();
        private readonly AppearanceObject m_pFieldValueTotal = new AppearanceObject();
        private readonly AppearanceObject m_pGrandTotalCell = new AppearanceObject();
        private readonly AppearanceObject m_pSelectedCell = new AppearanceObject();
        private readonly AppearanceObject m_pTotalCell = new AppearanceObject();

        public PivotGridAppearances()
        {
            // Fixed system colors are set here as the starting look of cells, headers and field
            // values. In DevExpress these appearances start empty, and the painted colors come
            // from the active skin.
            m_pCell.BackColor = SystemColors.Window;
            m_pCell.ForeColor = SystemColors.WindowText;
            m_pTotalCell.BackColor = Color.FromArgb(240, 240, 240);
            m_pTotalCell.ForeColor = SystemColors.WindowText;
            m_pGrandTotalCell.BackColor = Color.FromArgb(225, 225, 225);
            m_pGrandTotalCell.ForeColor = SystemColors.WindowText;
            m_pSelectedCell.BackColor = SystemColors.Highlight;
            m_pSelectedCell.ForeColor = SystemColors.HighlightText;
            m_pFieldHeader.BackColor = SystemColors.Control;
            m_pFieldHeader.ForeColor = SystemColors.ControlText;
            m_pFieldValue.BackColor = SystemColors.Control;
            m_pFieldValue.ForeColor = SystemColors.ControlText;
            m_pFieldValueTotal.BackColor = SystemColors.Control;
            m_pFieldValueTotal.ForeColor = SystemColors.ControlText;
            m_pFieldValueGrandTotal.BackColor = SystemColors.Control;
            m_pFieldValueGrandTotal.ForeColor = SystemColors.ControlText;
        }

        public AppearanceObject Cell { get { return m_pCell; } }

        public AppearanceObject FieldHeader { get { return m_pFieldHeader; } }

        public AppearanceObject FieldValue { get { return m_pFieldValue; } }

        public AppearanceObject FieldValueGrandTotal { get { return m_pFieldValueGrandTotal; } }

        public AppearanceObject FieldValueTotal { get { return m_pFieldValueTotal; } }

        public AppearanceObject GrandTotalCell { get { return m_pGrandTotalCell; } }

        public AppearanceObject SelectedCell { get { return m_pSelectedCell; } }

        public AppearanceObject TotalCell { get { return m_pTotalCell; } }

        internal IEnumerable<KeyValuePair<string, AppearanceObject>> All
        {
            get
            {
                yield return new KeyValuePair<string, AppearanceObject>("Cell", m_pCell);
                yield return new KeyValuePair<string, AppearanceObject>("FieldHeader", m_pFieldHeader);
                yield return new KeyValuePair<string, AppearanceObject>("FieldValue", m_pFieldValue);
                yield return new KeyValuePair<string, AppearanceObject>("FieldValueGrandTotal", m_pFieldValueGrandTotal);
                yield return new KeyValuePair<string, AppearanceObject>("FieldValueTotal", m_pFieldValueTotal);
                yield return new KeyValuePair<string, AppearanceObject>("GrandTotalCell", m_pGrandTotalCell);
                yield return new KeyValuePair<string, AppearanceObject>("SelectedCell", m_pSelectedCell);
                yield return new KeyValuePair<string, AppearanceObject>("TotalCell", m_pTotalCell);
            }
        }
    }

    /// <summary>An appearance the grid gives to the cells of a data field whose value meets a condition.</summary>
    public class PivotGridStyleFormatCondition
    {
        private readonly AppearanceObject m_pAppearance = new AppearanceObject();
        private PivotGridControl m_pPivotGrid;

        public AppearanceObject Appearance
        {
            get { return m_pAppearance; }
        }

        public FormatConditionEnum Condition { get; set; } = FormatConditionEnum.None;

        public object Value1 { get; set; }

        public object Value2 { get; set; }

        public bool ApplyToCell { get; set; } = true;

        public bool ApplyToTotalCell { get; set; } = true;

        public bool ApplyToGrandTotalCell { get; set; } = true;

        /// <summary>The data field whose cells are tested; null tests the cells of every data field.</summary>
        public PivotGridField Field { get; set; }

        /// <summary>The grid the condition was added to.</summary>
        public PivotGridControl PivotGrid
        {
            get { return m_pPivotGrid; }
        }

        internal void SetOwner(PivotGridControl pPivotGrid)
        {
            m_pPivotGrid = pPivotGrid;
        }

        /// <summary>Whether a cell value meets the condition; numbers compare as numbers, other values as text.</summary>
        internal bool IsMet(object pValue)
        {
            if (Condition == FormatConditionEnum.None || pValue == null || pValue is DBNull)
            {
                return false;
            }

            int nCompare1 = Compare(pValue, Value1);
            int nCompare2 = Compare(pValue, Value2);

            switch (Condition)
            {
                case FormatConditionEnum.Equal: return nCompare1 == 0;
                case FormatConditionEnum.NotEqual: return nCompare1 != 0;
                case FormatConditionEnum.Less: return nCompare1 < 0;
                case FormatConditionEnum.Greater: return nCompare1 > 0;
                case FormatConditionEnum.GreaterOrEqual: return nCompare1 >= 0;
                case FormatConditionEnum.LessOrEqual: return nCompare1 <= 0;
                case FormatConditionEnum.Between: return Between(pValue);
                case FormatConditionEnum.NotBetween: return !Between(pValue);
            }

            return false;
        }

        private bool Between(object pValue)
        {
            int nLow = Compare(pValue, Value1);
            int nHigh = Compare(pValue, Value2);
            bool bSwapped = Compare(Value1, Value2) > 0;
            return bSwapped ? nHigh >= 0 && nLow <= 0 : nLow >= 0 && nHigh <= 0;
        }

        private static int Compare(object pLeft, object pRight)
        {
            if (pRight == null)
            {
                return pLeft == null ? 0 : 1;
            }

            if (pLeft == null)
            {
                return -1;
            }

            double dLeft;
            double dRight;
            if (PivotGridEngine.TryGetNumber(pLeft, out dLeft) && PivotGridEngine.TryGetNumber(pRight, out dRight))
            {
                return dLeft.CompareTo(dRight);
            }

            DateTime pLeftDate;
            DateTime pRightDate;
            if (pLeft is DateTime && DateTime.TryParse(Convert.ToString(pRight), out pRightDate))
            {
                return ((DateTime)pLeft).CompareTo(pRightDate);
            }

            if (pRight is DateTime && DateTime.TryParse(Convert.ToString(pLeft), out pLeftDate))
            {
                return pLeftDate.CompareTo((DateTime)pRight);
            }

            return string.Compare(Convert.ToString(pLeft), Convert.ToString(pRight), StringComparison.CurrentCultureIgnoreCase);
        }
    }

    /// <summary>The style format conditions of a grid; adding one makes the grid its owner.</summary>
    public class PivotGridFormatConditionCollection : List<PivotGridStyleFormatCondition>
    {
        private readonly PivotGridControl m_pOwner;

        internal PivotGridFormatConditionCollection(PivotGridControl pOwner)
        {
            m_pOwner = pOwner;
        }

        public new void Add(PivotGridStyleFormatCondition pCondition)
        {
            base.Add(pCondition);
            pCondition.SetOwner(m_pOwner);
            m_pOwner.Invalidate();
        }

        public new bool Remove(PivotGridStyleFormatCondition pCondition)
        {
            bool bRemoved = base.Remove(pCondition);
            if (bRemoved)
            {
                pCondition.SetOwner(null);
                m_pOwner.Invalidate();
            }

            return bRemoved;
        }
    }
}
