// Stand-in for the DevExpress.XtraPivotGrid types that 003 WeltaNex uses (own code, written from its callers):
// the fields of the pivot grid and their settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using DevExpress.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>The area of the grid a field stands in.</summary>
    public enum PivotArea
    {
        RowArea = 0,
        ColumnArea = 1,
        FilterArea = 2,
        DataArea = 3
    }

    /// <summary>How the values of a field are sorted.</summary>
    public enum PivotSortMode
    {
        Default = 0,
        Value = 1,
        DisplayText = 2,
        Custom = 3
    }

    /// <summary>Whether TopValueCount counts values or a percentage of them.</summary>
    public enum PivotTopValueType
    {
        Absolute = 0,
        Percent = 1
    }

    /// <summary>The name, caption and area of a field.</summary>
    public class PivotGridFieldBase
    {
        private PivotArea m_nArea = PivotArea.FilterArea;
        private string m_sCaption = "";

        public PivotArea Area
        {
            get { return m_nArea; }
            set
            {
                if (m_nArea != value)
                {
                    m_nArea = value;
                    OnAreaChanged();
                }
            }
        }

        public string Caption
        {
            get { return m_sCaption; }
            set { m_sCaption = value ?? ""; OnChanged(false); }
        }

        internal void SetAreaRaw(PivotArea nArea)
        {
            m_nArea = nArea;
        }

        internal virtual void OnAreaChanged()
        {
        }

        internal virtual void OnChanged(bool bData)
        {
        }
    }

    /// <summary>A field of the pivot grid, bound by FieldName to a column of the data source.</summary>
    public class PivotGridField : PivotGridFieldBase
    {
        internal const int DefaultWidth = 100;

        private PivotGridControl m_pPivotGrid;
        private string m_sName = "";
        private string m_sFieldName = "";
        private int m_nAreaIndex = -1;
        private int m_nWidth = DefaultWidth;
        private PivotSummaryType m_nSummaryType = PivotSummaryType.Sum;
        private PivotSummaryDisplayType m_nSummaryDisplayType = PivotSummaryDisplayType.Default;
        private PivotSortMode m_nSortMode = PivotSortMode.Default;
        private int m_nTopValueCount;
        private PivotTopValueType m_nTopValueType = PivotTopValueType.Absolute;
        private bool m_bTopValueShowOthers;
        private string m_sEmptyCellText = "";
        private string m_sEmptyValueText = "";
        private readonly FormatInfo m_pValueFormat = new FormatInfo();
        private readonly FormatInfo m_pCellFormat = new FormatInfo();
        private readonly FormatInfo m_pTotalCellFormat = new FormatInfo();
        private readonly FormatInfo m_pGrandTotalCellFormat = new FormatInfo();
        private readonly FormatInfo m_pTotalValueFormat = new FormatInfo();
        private readonly PivotGridFieldOptions m_pOptions = new PivotGridFieldOptions();
        private readonly PivotGridFieldFilterValues m_pFilterValues;
        private readonly PivotGridFieldSortBySummaryInfo m_pSortBySummaryInfo;

        // Expanded state: with m_bCollapsedAll every value is collapsed except those in the set, else the reverse.
        private bool m_bCollapsedAll;
        private readonly HashSet<object> m_oExpandExceptions = new HashSet<object>();

        public PivotGridField()
        {
            m_pFilterValues = new PivotGridFieldFilterValues(this);
            m_pSortBySummaryInfo = new PivotGridFieldSortBySummaryInfo(this);
        }

        /// <summary>The grid the field was added to.</summary>
        public PivotGridControl PivotGrid
        {
            get { return m_pPivotGrid; }
        }

        public string Name
        {
            get { return m_sName; }
            set { m_sName = value ?? ""; }
        }

        /// <summary>The column of the data source the field takes its values from.</summary>
        public string FieldName
        {
            get { return m_sFieldName; }
            set { m_sFieldName = value ?? ""; OnChanged(true); }
        }

        /// <summary>The position of the field within its area.</summary>
        public int AreaIndex
        {
            get { return m_nAreaIndex; }
            set
            {
                if (m_pPivotGrid != null)
                {
                    m_pPivotGrid.MoveField(this, Area, value);
                    OnChanged(true);
                }
                else
                {
                    m_nAreaIndex = value;
                }
            }
        }

        public bool IsColumnOrRow
        {
            get { return Area == PivotArea.RowArea || Area == PivotArea.ColumnArea; }
        }

        public PivotSummaryType SummaryType
        {
            get { return m_nSummaryType; }
            set { m_nSummaryType = value; OnChanged(true); }
        }

        public PivotSummaryDisplayType SummaryDisplayType
        {
            get { return m_nSummaryDisplayType; }
            set { m_nSummaryDisplayType = value; OnChanged(true); }
        }

        public PivotSortMode SortMode
        {
            get { return m_nSortMode; }
            set { m_nSortMode = value; OnChanged(true); }
        }

        public PivotGridFieldSortBySummaryInfo SortBySummaryInfo
        {
            get { return m_pSortBySummaryInfo; }
        }

        /// <summary>How many values (or what percentage of them) are shown; 0 shows all.</summary>
        public int TopValueCount
        {
            get { return m_nTopValueCount; }
            set { m_nTopValueCount = Math.Max(0, value); OnChanged(true); }
        }

        public PivotTopValueType TopValueType
        {
            get { return m_nTopValueType; }
            set { m_nTopValueType = value; OnChanged(true); }
        }

        /// <summary>Whether the values left out by TopValueCount are gathered in one "others" value.</summary>
        public bool TopValueShowOthers
        {
            get { return m_bTopValueShowOthers; }
            set { m_bTopValueShowOthers = value; OnChanged(true); }
        }

        public UnboundColumnType UnboundType { get; set; } = UnboundColumnType.Bound;

        /// <summary>The text of a cell that has no value.</summary>
        public string EmptyCellText
        {
            get { return m_sEmptyCellText; }
            set { m_sEmptyCellText = value ?? ""; OnChanged(false); }
        }

        /// <summary>The text of an empty field value.</summary>
        public string EmptyValueText
        {
            get { return m_sEmptyValueText; }
            set { m_sEmptyValueText = value ?? ""; OnChanged(false); }
        }

        public FormatInfo ValueFormat
        {
            get { return m_pValueFormat; }
        }

        public FormatInfo CellFormat
        {
            get { return m_pCellFormat; }
        }

        public FormatInfo TotalCellFormat
        {
            get { return m_pTotalCellFormat; }
        }

        public FormatInfo GrandTotalCellFormat
        {
            get { return m_pGrandTotalCellFormat; }
        }

        public FormatInfo TotalValueFormat
        {
            get { return m_pTotalValueFormat; }
        }

        public PivotGridFieldOptions Options
        {
            get { return m_pOptions; }
        }

        public PivotGridFieldFilterValues FilterValues
        {
            get { return m_pFilterValues; }
        }

        /// <summary>
        /// Width is internal in this stub and is clamped to a fixed minimum of 20. DevExpress
        /// exposes Width publicly and clamps it to the field's MinWidth setting instead.
        /// </summary>
        internal int Width
        {
            get { return m_nWidth; }
            set
            {
                int nWidth = Math.Max(20, value);
                if (nWidth != m_nWidth)
                {
                    m_nWidth = nWidth;
                    if (m_pPivotGrid != null)
                    {
                        m_pPivotGrid.OnFieldWidthChanged(this);
                    }
                }
            }
        }

        /// <summary>Sets the width of the field to fit its header and the texts it shows.</summary>
        public void BestFit()
        {
            if (m_pPivotGrid != null)
            {
                Width = m_pPivotGrid.GetBestWidth(this);
            }
        }

        public void ExpandAll()
        {
            m_bCollapsedAll = false;
            m_oExpandExceptions.Clear();
            OnExpandedChanged(null, false);
        }

        public void CollapseAll()
        {
            m_bCollapsedAll = true;
            m_oExpandExceptions.Clear();
            OnExpandedChanged(null, true);
        }

        public void ExpandValue(object pValue)
        {
            SetCollapsed(pValue, false);
            OnExpandedChanged(pValue, false);
        }

        public void CollapseValue(object pValue)
        {
            SetCollapsed(pValue, true);
            OnExpandedChanged(pValue, true);
        }

        internal bool IsValueCollapsed(object pValue)
        {
            return m_bCollapsedAll != m_oExpandExceptions.Contains(PivotGridEngine.Key(pValue));
        }

        private void SetCollapsed(object pValue, bool bCollapsed)
        {
            object pKey = PivotGridEngine.Key(pValue);
            if (bCollapsed == m_bCollapsedAll)
            {
                m_oExpandExceptions.Remove(pKey);
            }
            else
            {
                m_oExpandExceptions.Add(pKey);
            }
        }

        private void OnExpandedChanged(object pValue, bool bCollapsed)
        {
            if (m_pPivotGrid != null)
            {
                m_pPivotGrid.OnFieldValueExpandedChanged(this, pValue, bCollapsed);
            }
        }

        internal void SetOwner(PivotGridControl pPivotGrid)
        {
            m_pPivotGrid = pPivotGrid;
        }

        internal void SetAreaIndexRaw(int nIndex)
        {
            m_nAreaIndex = nIndex;
        }

        internal void SetWidthRaw(int nWidth)
        {
            m_nWidth = Math.Max(20, nWidth);
        }

        internal override void OnAreaChanged()
        {
            if (m_pPivotGrid != null)
            {
                m_pPivotGrid.MoveField(this, Area, int.MaxValue);
                m_pPivotGrid.OnFieldAreaChanged(this);
            }
        }

        internal override void OnChanged(bool bData)
        {
            if (m_pPivotGrid != null)
            {
                m_pPivotGrid.OnFieldChanged(bData);
            }
        }
    }

    /// <summary>What the user may do with a field.</summary>
    public class PivotGridFieldOptions
    {
        public DefaultBoolean AllowDrag { get; set; } = DefaultBoolean.Default;

        public DefaultBoolean AllowFilter { get; set; } = DefaultBoolean.Default;
    }

    /// <summary>The data field whose summaries order the values of a row or column field.</summary>
    public class PivotGridFieldSortBySummaryInfo
    {
        private readonly PivotGridField m_pOwner;
        private PivotGridFieldBase m_pField;

        internal PivotGridFieldSortBySummaryInfo(PivotGridField pOwner)
        {
            m_pOwner = pOwner;
        }

        public PivotGridFieldBase Field
        {
            get { return m_pField; }
            set { m_pField = value; m_pOwner.OnChanged(true); }
        }

        internal void SetFieldRaw(PivotGridFieldBase pField)
        {
            m_pField = pField;
        }
    }

    /// <summary>The values of a field that the grid leaves out (excluded) or shows (included).</summary>
    public class PivotGridFieldFilterValues
    {
        private readonly PivotGridField m_pOwner;
        private object[] m_oExcluded;

        internal PivotGridFieldFilterValues(PivotGridField pOwner)
        {
            m_pOwner = pOwner;
        }

        /// <summary>The values left out; null or empty leaves none out.</summary>
        public object[] ValuesExcluded
        {
            get { return m_oExcluded ?? new object[0]; }
            set { m_oExcluded = value; m_pOwner.OnChanged(true); }
        }

        /// <summary>The distinct values of the field in the data source that are not left out.</summary>
        public object[] ValuesIncluded
        {
            get { return Array.FindAll(AllValues, v => !IsExcluded(v)); }
        }

        /// <summary>The distinct values of the field in the data source, in order.</summary>
        internal object[] AllValues
        {
            get
            {
                List<object> oValues = new List<object>();
                // Only a DataTable data source yields values in this stub. Any other source, or a
                // FieldName that is not a column of the table, gives an empty array, unlike
                // DevExpress, which reads a field's values from any data source it supports.
                DataTable pTable = m_pOwner.PivotGrid != null ? m_pOwner.PivotGrid.DataSource as DataTable : null;
                if (pTable == null || !pTable.Columns.Contains(m_pOwner.FieldName))
                {
                    return oValues.ToArray();
                }

                HashSet<object> oSeen = new HashSet<object>();
                DataColumn pColumn = pTable.Columns[m_pOwner.FieldName];
                foreach (DataRow pRow in pTable.Rows)
                {
                    if (pRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    object pValue = pRow[pColumn];
                    if (oSeen.Add(PivotGridEngine.Key(pValue)))
                    {
                        oValues.Add(pValue);
                    }
                }

                oValues.Sort(PivotGridEngine.CompareValues);
                return oValues.ToArray();
            }
        }

        internal bool HasFilter
        {
            get { return m_oExcluded != null && m_oExcluded.Length > 0; }
        }

        internal bool IsExcluded(object pValue)
        {
            if (!HasFilter)
            {
                return false;
            }

            object pKey = PivotGridEngine.Key(pValue);
            foreach (object pExcluded in m_oExcluded)
            {
                if (object.Equals(PivotGridEngine.Key(pExcluded), pKey))
                {
                    return true;
                }
            }

            return false;
        }

        internal void SetExcludedRaw(object[] oValues)
        {
            m_oExcluded = oValues;
        }
    }

    /// <summary>The fields of a pivot grid; adding a field makes the grid its owner.</summary>
    public class PivotGridFieldCollection : List<PivotGridField>
    {
        private readonly PivotGridControl m_pOwner;

        internal PivotGridFieldCollection(PivotGridControl pOwner)
        {
            m_pOwner = pOwner;
        }

        /// <summary>
        /// In this stub only this Add and the Remove below set or clear a field's owner and area
        /// index. Fields added through inherited List members such as Insert, AddRange or the
        /// indexer stay without an owner, and Clear leaves owners set. DevExpress's field
        /// collection binds every added field to its grid.
        /// </summary>
        public new void Add(PivotGridField pField)
        {
            base.Add(pField);
            pField.SetOwner(m_pOwner);
            m_pOwner.MoveField(pField, pField.Area, pField.AreaIndex < 0 ? int.MaxValue : pField.AreaIndex);
            m_pOwner.OnFieldChanged(true);
        }

        public new bool Remove(PivotGridField pField)
        {
            bool bRemoved = base.Remove(pField);
            if (bRemoved)
            {
                pField.SetOwner(null);
                m_pOwner.NormalizeAreaIndexes();
                m_pOwner.OnFieldChanged(true);
            }

            return bRemoved;
        }

        /// <summary>The field with the given Name, or null.</summary>
        public PivotGridField GetFieldByName(string sName)
        {
            foreach (PivotGridField pField in this)
            {
                if (pField.Name == sName)
                {
                    return pField;
                }
            }

            return null;
        }
    }
}
