// Stand-in for the DevExpress.XtraPivotGrid pivot computation that 003 WeltaNex relies on (own code, written from
// its callers): groups the rows of the bound DataTable by the row and column fields, summarizes the data fields
// per cell, and gives the values and texts of the cells and field values.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid.Localization;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>A row or column of the grid: a field value (maybe collapsed), a total of one, or the grand total.</summary>
    internal class PivotAxisEntry
    {
        public PivotGridValueType ValueType;
        public object[] Path;               // the values of the area's fields down to this entry's level
        public bool Collapsed;
        public bool Others;
        public bool HasChildren;
        public List<int> Rows = new List<int>();

        /// <summary>The level of the entry's field in its area; -1 for the grand total.</summary>
        public int Level
        {
            get { return Path.Length - 1; }
        }
    }

    /// <summary>The summaries of one data field over a set of table rows.</summary>
    internal class PivotSummary
    {
        private int m_nCount;
        private decimal m_dDecimalSum;
        private bool m_bDecimal = true;
        private double m_dSum;
        private double m_dSumSquares;
        private object m_pMin;
        private object m_pMax;

        public void Add(object pValue)
        {
            if (pValue == null || pValue is DBNull)
            {
                return;
            }

            m_nCount++;
            if (m_pMin == null || PivotGridEngine.CompareValues(pValue, m_pMin) < 0)
            {
                m_pMin = pValue;
            }

            if (m_pMax == null || PivotGridEngine.CompareValues(pValue, m_pMax) > 0)
            {
                m_pMax = pValue;
            }

            double dValue;
            if (PivotGridEngine.TryGetNumber(pValue, out dValue))
            {
                m_dSum += dValue;
                m_dSumSquares += dValue * dValue;
                if (m_bDecimal)
                {
                    try
                    {
                        m_dDecimalSum += Convert.ToDecimal(pValue, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        m_bDecimal = false;
                    }
                }
            }
            else
            {
                m_bDecimal = false;
                m_dSum = double.NaN;
            }
        }

        public object GetValue(PivotSummaryType nType)
        {
            switch (nType)
            {
                case PivotSummaryType.Count:
                    return m_nCount;
                case PivotSummaryType.Min:
                    return m_pMin;
                case PivotSummaryType.Max:
                    return m_pMax;
            }

            if (m_nCount == 0 || double.IsNaN(m_dSum))
            {
                return null;
            }

            switch (nType)
            {
                case PivotSummaryType.Sum:
                    return m_bDecimal ? (object)m_dDecimalSum : m_dSum;
                case PivotSummaryType.Average:
                    return m_bDecimal ? (object)(m_dDecimalSum / m_nCount) : m_dSum / m_nCount;
                case PivotSummaryType.StdDev:
                case PivotSummaryType.Var:
                    if (m_nCount < 2)
                    {
                        return null;
                    }

                    // Sample variance of the values.
                    double dVariance = Math.Max(0, (m_dSumSquares - m_dSum * m_dSum / m_nCount) / (m_nCount - 1));
                    return nType == PivotSummaryType.Var ? dVariance : Math.Sqrt(dVariance);
            }

            // Any other summary type gives null in this stub, whereas DevExpress computes its
            // population variance and deviation (Varp, StdDevp) and raises the CustomSummary event
            // for a custom summary.
            return null;
        }
    }

    /// <summary>The computed grid: rows, columns and cell summaries.</summary>
    internal class PivotGridEngine
    {
        private readonly PivotGridControl m_pGrid;
        private readonly List<PivotGridField> m_oRowFields;
        private readonly List<PivotGridField> m_oColumnFields;
        private readonly List<PivotGridField> m_oDataFields;
        private readonly List<PivotAxisEntry> m_oRows = new List<PivotAxisEntry>();
        private readonly List<PivotAxisEntry> m_oColumns = new List<PivotAxisEntry>();
        private PivotSummary[][,] m_oCells;         // [data field][row entry, column entry]
        private PivotSummary[][] m_oRowAll;          // [data field][row entry]: over all columns
        private PivotSummary[][] m_oColumnAll;       // [data field][column entry]: over all rows
        private int[] m_nPreviousColumn;
        private int[] m_nPreviousRow;
        private DataTable m_pTable;

        private class Node
        {
            public object Value;
            public bool Others;
            public List<int> Rows = new List<int>();
            public List<Node> Children;
        }

        public PivotGridEngine(PivotGridControl pGrid)
        {
            m_pGrid = pGrid;
            m_oRowFields = pGrid.GetAreaFields(PivotArea.RowArea);
            m_oColumnFields = pGrid.GetAreaFields(PivotArea.ColumnArea);
            m_oDataFields = pGrid.GetAreaFields(PivotArea.DataArea);
        }

        public List<PivotGridField> RowFields { get { return m_oRowFields; } }

        public List<PivotGridField> ColumnFields { get { return m_oColumnFields; } }

        public List<PivotGridField> DataFields { get { return m_oDataFields; } }

        public List<PivotAxisEntry> Rows { get { return m_oRows; } }

        public List<PivotAxisEntry> Columns { get { return m_oColumns; } }

        public int DataCount
        {
            get { return Math.Max(1, m_oDataFields.Count); }
        }

        public int RowCount
        {
            get { return m_oRows.Count; }
        }

        public int ColumnCount
        {
            get { return m_oColumns.Count * DataCount; }
        }

        /// <summary>Groups and summarizes the rows of the table bound to the grid.</summary>
        public void Compute()
        {
            // Only a DataTable source is read, and any other source leaves the grid with no rows
            // in this stub, whereas DevExpress also binds to other list sources such as views and
            // lists.
            m_pTable = m_pGrid.DataSource as DataTable;
            List<int> oRows = new List<int>();
            if (m_pTable != null)
            {
                List<PivotGridField> oFiltered = new List<PivotGridField>();
                foreach (PivotGridField pField in m_pGrid.Fields)
                {
                    if (pField.Area != PivotArea.DataArea && pField.FilterValues.HasFilter && m_pTable.Columns.Contains(pField.FieldName))
                    {
                        oFiltered.Add(pField);
                    }
                }

                for (int i = 0; i < m_pTable.Rows.Count; i++)
                {
                    DataRow pRow = m_pTable.Rows[i];
                    if (pRow.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }

                    bool bShown = true;
                    foreach (PivotGridField pField in oFiltered)
                    {
                        if (pField.FilterValues.IsExcluded(pRow[pField.FieldName]))
                        {
                            bShown = false;
                            break;
                        }
                    }

                    if (bShown)
                    {
                        oRows.Add(i);
                    }
                }
            }

            BuildAxis(m_oRowFields, oRows, m_pGrid.OptionsView.ShowRowTotals, m_pGrid.OptionsView.ShowRowGrandTotals, m_oRows);
            BuildAxis(m_oColumnFields, oRows, m_pGrid.OptionsView.ShowColumnTotals, m_pGrid.OptionsView.ShowColumnGrandTotals, m_oColumns);
            Summarize(oRows);
            m_nPreviousColumn = FindPreviousSiblings(m_oColumns);
            m_nPreviousRow = FindPreviousSiblings(m_oRows);
        }

        private void BuildAxis(List<PivotGridField> oFields, List<int> oRows, bool bTotals, bool bGrandTotals, List<PivotAxisEntry> oEntries)
        {
            if (oFields.Count > 0)
            {
                Node pRoot = new Node();
                pRoot.Rows = oRows;
                BuildChildren(pRoot, oFields, 0);
                Flatten(pRoot, oFields, new object[0], bTotals, oEntries);
            }

            // An area without fields has the grand total as its only row or column.
            if (oFields.Count == 0 || (bGrandTotals && oRows.Count > 0))
            {
                PivotAxisEntry pGrand = new PivotAxisEntry();
                pGrand.ValueType = PivotGridValueType.GrandTotal;
                pGrand.Path = new object[0];
                pGrand.Rows = oRows;
                oEntries.Add(pGrand);
            }
        }

        private void BuildChildren(Node pParent, List<PivotGridField> oFields, int nLevel)
        {
            PivotGridField pField = oFields[nLevel];
            bool bBound = m_pTable != null && m_pTable.Columns.Contains(pField.FieldName);
            Dictionary<object, Node> oByValue = new Dictionary<object, Node>();
            List<Node> oChildren = new List<Node>();

            foreach (int nRow in pParent.Rows)
            {
                object pValue = bBound ? m_pTable.Rows[nRow][pField.FieldName] : DBNull.Value;
                object pKey = Key(pValue);
                Node pNode;
                if (!oByValue.TryGetValue(pKey, out pNode))
                {
                    pNode = new Node();
                    pNode.Value = pValue;
                    oByValue.Add(pKey, pNode);
                    oChildren.Add(pNode);
                }

                pNode.Rows.Add(nRow);
            }

            SortNodes(pField, oChildren);
            oChildren = ApplyTopValues(pField, oChildren);

            if (nLevel + 1 < oFields.Count)
            {
                foreach (Node pNode in oChildren)
                {
                    if (!pNode.Others)
                    {
                        BuildChildren(pNode, oFields, nLevel + 1);
                    }
                }
            }

            pParent.Children = oChildren;
        }

        /// <summary>
        /// Orders the values of a field: by the summary of the field named in SortBySummaryInfo (largest first, so
        /// that top values are the largest), through the CustomFieldSort event for SortMode Custom, else by value.
        /// </summary>
        private void SortNodes(PivotGridField pField, List<Node> oNodes)
        {
            PivotGridField pSummaryField = pField.SortBySummaryInfo.Field as PivotGridField;
            Comparison<Node> pByValue = (a, b) => CompareValues(a.Value, b.Value);

            if (pSummaryField != null && m_pTable != null && m_pTable.Columns.Contains(pSummaryField.FieldName))
            {
                Dictionary<Node, object> oSummaries = new Dictionary<Node, object>();
                foreach (Node pNode in oNodes)
                {
                    PivotSummary pSummary = new PivotSummary();
                    foreach (int nRow in pNode.Rows)
                    {
                        pSummary.Add(m_pTable.Rows[nRow][pSummaryField.FieldName]);
                    }

                    oSummaries[pNode] = pSummary.GetValue(pSummaryField.SummaryType);
                }

                // This stub always puts the largest summary first, whereas DevExpress orders
                // values by summary in the direction of the field's SortOrder, which is ascending
                // by default, so in DevExpress the top values follow that direction.
                StableSort(oNodes, (a, b) =>
                {
                    int nResult = CompareValues(oSummaries[b], oSummaries[a]);
                    return nResult != 0 ? nResult : pByValue(a, b);
                });
            }
            else if (pField.SortMode == PivotSortMode.Custom)
            {
                StableSort(oNodes, (a, b) =>
                {
                    PivotGridCustomFieldSortEventArgs e = new PivotGridCustomFieldSortEventArgs(pField, a.Value, b.Value, a.Rows[0], b.Rows[0]);
                    m_pGrid.RaiseCustomFieldSort(e);
                    return e.Handled ? e.Result : pByValue(a, b);
                });
            }
            else
            {
                // This stub always sorts values ascending, whereas DevExpress reverses the order
                // when the field's SortOrder is Descending.
                StableSort(oNodes, pByValue);
            }
        }

        private static void StableSort(List<Node> oNodes, Comparison<Node> pComparison)
        {
            List<KeyValuePair<int, Node>> oIndexed = new List<KeyValuePair<int, Node>>();
            for (int i = 0; i < oNodes.Count; i++)
            {
                oIndexed.Add(new KeyValuePair<int, Node>(i, oNodes[i]));
            }

            oIndexed.Sort((a, b) =>
            {
                int nResult = pComparison(a.Value, b.Value);
                return nResult != 0 ? nResult : a.Key.CompareTo(b.Key);
            });

            for (int i = 0; i < oNodes.Count; i++)
            {
                oNodes[i] = oIndexed[i].Value;
            }
        }

        /// <summary>Keeps the first TopValueCount values (or that percentage of them), the rest gathered in "others" if asked.</summary>
        private List<Node> ApplyTopValues(PivotGridField pField, List<Node> oNodes)
        {
            if (pField.TopValueCount <= 0)
            {
                return oNodes;
            }

            int nKeep = pField.TopValueType == PivotTopValueType.Percent
                ? (int)Math.Ceiling(oNodes.Count * Math.Min(100, pField.TopValueCount) / 100.0)
                : pField.TopValueCount;
            if (nKeep >= oNodes.Count)
            {
                return oNodes;
            }

            List<Node> oKept = oNodes.GetRange(0, nKeep);
            if (pField.TopValueShowOthers)
            {
                Node pOthers = new Node();
                pOthers.Others = true;
                pOthers.Value = PivotGridLocalizer.GetString(PivotGridStringId.TopValueOthersRow);
                for (int i = nKeep; i < oNodes.Count; i++)
                {
                    pOthers.Rows.AddRange(oNodes[i].Rows);
                }

                pOthers.Rows.Sort();
                oKept.Add(pOthers);
            }

            return oKept;
        }

        private void Flatten(Node pParent, List<PivotGridField> oFields, object[] oPath, bool bTotals, List<PivotAxisEntry> oEntries)
        {
            int nLevel = oPath.Length;
            foreach (Node pNode in pParent.Children)
            {
                object[] oChildPath = new object[nLevel + 1];
                oPath.CopyTo(oChildPath, 0);
                oChildPath[nLevel] = pNode.Value;

                bool bHasChildren = pNode.Children != null && pNode.Children.Count > 0;
                bool bCollapsed = bHasChildren && oFields[nLevel].IsValueCollapsed(pNode.Value);

                if (!bHasChildren || bCollapsed)
                {
                    PivotAxisEntry pEntry = new PivotAxisEntry();
                    pEntry.ValueType = PivotGridValueType.Value;
                    pEntry.Path = oChildPath;
                    pEntry.Rows = pNode.Rows;
                    pEntry.Collapsed = bCollapsed;
                    pEntry.Others = pNode.Others;
                    pEntry.HasChildren = bHasChildren;
                    oEntries.Add(pEntry);
                    continue;
                }

                Flatten(pNode, oFields, oChildPath, bTotals, oEntries);

                // A value with a single value below it gets no total: it would repeat that value's row.
                if (bTotals && pNode.Children.Count > 1)
                {
                    PivotAxisEntry pTotal = new PivotAxisEntry();
                    pTotal.ValueType = PivotGridValueType.Total;
                    pTotal.Path = oChildPath;
                    pTotal.Rows = pNode.Rows;
                    pTotal.HasChildren = true;
                    oEntries.Add(pTotal);
                }
            }
        }

        private void Summarize(List<int> oRows)
        {
            int nData = m_oDataFields.Count;
            m_oCells = new PivotSummary[nData][,];
            m_oRowAll = new PivotSummary[nData][];
            m_oColumnAll = new PivotSummary[nData][];
            for (int d = 0; d < nData; d++)
            {
                m_oCells[d] = new PivotSummary[m_oRows.Count, m_oColumns.Count];
                m_oRowAll[d] = new PivotSummary[m_oRows.Count];
                m_oColumnAll[d] = new PivotSummary[m_oColumns.Count];
            }

            if (nData == 0 || m_pTable == null)
            {
                return;
            }

            Dictionary<int, List<int>> oRowMembers = Members(m_oRows);
            Dictionary<int, List<int>> oColumnMembers = Members(m_oColumns);
            int[] nColumns = new int[nData];
            for (int d = 0; d < nData; d++)
            {
                nColumns[d] = m_pTable.Columns.IndexOf(m_oDataFields[d].FieldName);
            }

            List<int> oNone = new List<int>();
            foreach (int nRow in oRows)
            {
                List<int> oInRows;
                List<int> oInColumns;
                if (!oRowMembers.TryGetValue(nRow, out oInRows))
                {
                    oInRows = oNone;
                }

                if (!oColumnMembers.TryGetValue(nRow, out oInColumns))
                {
                    oInColumns = oNone;
                }

                DataRow pRow = m_pTable.Rows[nRow];
                for (int d = 0; d < nData; d++)
                {
                    object pValue = nColumns[d] >= 0 ? pRow[nColumns[d]] : DBNull.Value;
                    foreach (int r in oInRows)
                    {
                        Add(ref m_oRowAll[d][r], pValue);
                        foreach (int c in oInColumns)
                        {
                            Add(ref m_oCells[d][r, c], pValue);
                        }
                    }

                    foreach (int c in oInColumns)
                    {
                        Add(ref m_oColumnAll[d][c], pValue);
                    }
                }
            }
        }

        private static void Add(ref PivotSummary pSummary, object pValue)
        {
            if (pSummary == null)
            {
                pSummary = new PivotSummary();
            }

            pSummary.Add(pValue);
        }

        private static Dictionary<int, List<int>> Members(List<PivotAxisEntry> oEntries)
        {
            Dictionary<int, List<int>> oMembers = new Dictionary<int, List<int>>();
            for (int e = 0; e < oEntries.Count; e++)
            {
                foreach (int nRow in oEntries[e].Rows)
                {
                    List<int> oList;
                    if (!oMembers.TryGetValue(nRow, out oList))
                    {
                        oList = new List<int>();
                        oMembers.Add(nRow, oList);
                    }

                    oList.Add(e);
                }
            }

            return oMembers;
        }

        /// <summary>For each entry, the nearest earlier entry of the same kind and level under the same parent value, or -1.</summary>
        private static int[] FindPreviousSiblings(List<PivotAxisEntry> oEntries)
        {
            int[] nPrevious = new int[oEntries.Count];
            for (int i = 0; i < oEntries.Count; i++)
            {
                nPrevious[i] = -1;
                PivotAxisEntry pEntry = oEntries[i];
                if (pEntry.ValueType == PivotGridValueType.GrandTotal)
                {
                    continue;
                }

                for (int j = i - 1; j >= 0; j--)
                {
                    PivotAxisEntry pOther = oEntries[j];
                    if (pOther.ValueType == pEntry.ValueType && pOther.Level == pEntry.Level && SameParent(pOther, pEntry))
                    {
                        nPrevious[i] = j;
                        break;
                    }
                }
            }

            return nPrevious;
        }

        private static bool SameParent(PivotAxisEntry a, PivotAxisEntry b)
        {
            for (int i = 0; i < a.Level; i++)
            {
                if (!object.Equals(Key(a.Path[i]), Key(b.Path[i])))
                {
                    return false;
                }
            }

            return true;
        }

        public PivotGridField GetDataField(int nColumn)
        {
            return m_oDataFields.Count > 0 ? m_oDataFields[nColumn % DataCount] : null;
        }

        public PivotAxisEntry GetColumnEntry(int nColumn)
        {
            return m_oColumns[nColumn / DataCount];
        }

        public PivotGridValueType GetRowValueType(int nRow)
        {
            return m_oRows[nRow].ValueType;
        }

        public PivotGridValueType GetColumnValueType(int nColumn)
        {
            return GetColumnEntry(nColumn).ValueType;
        }

        private object GetSummary(int d, int r, int c)
        {
            PivotSummary pSummary = m_oCells[d][r, c];
            return pSummary != null ? pSummary.GetValue(m_oDataFields[d].SummaryType) : null;
        }

        /// <summary>The value of a cell, after the display type of its data field.</summary>
        public object GetCellValue(int nColumn, int nRow)
        {
            if (m_oDataFields.Count == 0)
            {
                return null;
            }

            int d = nColumn % DataCount;
            int c = nColumn / DataCount;
            PivotGridField pField = m_oDataFields[d];
            object pValue = GetSummary(d, nRow, c);

            switch (pField.SummaryDisplayType)
            {
                case PivotSummaryDisplayType.AbsoluteVariation:
                case PivotSummaryDisplayType.PercentVariation:
                    object pPrevious = null;
                    if (m_oColumnFields.Count > 0)
                    {
                        pPrevious = m_nPreviousColumn[c] >= 0 ? GetSummary(d, nRow, m_nPreviousColumn[c]) : null;
                    }
                    else if (m_nPreviousRow[nRow] >= 0)
                    {
                        pPrevious = GetSummary(d, m_nPreviousRow[nRow], c);
                    }

                    double dValue;
                    double dPrevious;
                    if (!TryGetNumber(pValue, out dValue) || !TryGetNumber(pPrevious, out dPrevious))
                    {
                        return null;
                    }

                    if (pField.SummaryDisplayType == PivotSummaryDisplayType.AbsoluteVariation)
                    {
                        return dValue - dPrevious;
                    }

                    return dPrevious != 0 ? (object)((dValue - dPrevious) / Math.Abs(dPrevious)) : null;

                case PivotSummaryDisplayType.PercentOfColumn:
                    return Share(pValue, m_oColumnAll[d][c], pField.SummaryType);

                case PivotSummaryDisplayType.PercentOfRow:
                    return Share(pValue, m_oRowAll[d][nRow], pField.SummaryType);
            }

            return pValue;
        }

        private static object Share(object pValue, PivotSummary pWhole, PivotSummaryType nType)
        {
            double dValue;
            double dWhole;
            if (pWhole == null || !TryGetNumber(pValue, out dValue) || !TryGetNumber(pWhole.GetValue(nType), out dWhole) || dWhole == 0)
            {
                return null;
            }

            return dValue / dWhole;
        }

        /// <summary>The text of a cell: its value through the format of its kind of cell, or the data field's empty cell text.</summary>
        public string GetCellText(int nColumn, int nRow)
        {
            PivotGridField pField = GetDataField(nColumn);
            object pValue = GetCellValue(nColumn, nRow);
            if (pField == null)
            {
                return "";
            }

            if (pValue == null || pValue is DBNull)
            {
                return pField.EmptyCellText;
            }

            PivotGridValueType nRowType = GetRowValueType(nRow);
            PivotGridValueType nColumnType = GetColumnValueType(nColumn);
            FormatInfo pFormat = pField.CellFormat;
            if (nRowType == PivotGridValueType.GrandTotal || nColumnType == PivotGridValueType.GrandTotal)
            {
                pFormat = HasFormat(pField.GrandTotalCellFormat) ? pField.GrandTotalCellFormat : pFormat;
            }
            else if (nRowType == PivotGridValueType.Total || nColumnType == PivotGridValueType.Total)
            {
                pFormat = HasFormat(pField.TotalCellFormat) ? pField.TotalCellFormat : pFormat;
            }

            if (!HasFormat(pFormat) && pField.SummaryDisplayType >= PivotSummaryDisplayType.PercentVariation)
            {
                return string.Format("{0:P}", pValue);
            }

            return pFormat.GetDisplayText(pValue);
        }

        private static bool HasFormat(FormatInfo pFormat)
        {
            return !string.IsNullOrEmpty(pFormat.FormatString);
        }

        /// <summary>The value of a row or column field for a cell; null where the cell's row or column does not reach that field.</summary>
        public object GetFieldValue(PivotGridField pField, int nColumn, int nRow)
        {
            int nLevel = m_oRowFields.IndexOf(pField);
            if (nLevel >= 0)
            {
                object[] oPath = m_oRows[nRow].Path;
                return nLevel < oPath.Length ? oPath[nLevel] : null;
            }

            nLevel = m_oColumnFields.IndexOf(pField);
            if (nLevel >= 0)
            {
                object[] oPath = GetColumnEntry(nColumn).Path;
                return nLevel < oPath.Length ? oPath[nLevel] : null;
            }

            return null;
        }

        /// <summary>The text shown for a row or column entry at a level: the field value, its total, or the grand total.</summary>
        public string GetEntryText(PivotAxisEntry pEntry, List<PivotGridField> oFields, int nLevel)
        {
            if (pEntry.ValueType == PivotGridValueType.GrandTotal)
            {
                return PivotGridLocalizer.GetString(PivotGridStringId.GrandTotal);
            }

            PivotGridField pField = oFields[nLevel];
            object pValue = pEntry.Path[nLevel];
            if (pEntry.Others && nLevel == pEntry.Level)
            {
                return Convert.ToString(pValue);
            }

            if (pEntry.ValueType == PivotGridValueType.Total && nLevel == pEntry.Level)
            {
                if (HasFormat(pField.TotalValueFormat))
                {
                    return pField.TotalValueFormat.GetDisplayText(pValue);
                }

                return string.Format(PivotGridLocalizer.GetString(PivotGridStringId.TotalFormat), GetValueText(pField, pValue));
            }

            return GetValueText(pField, pValue);
        }

        public static string GetValueText(PivotGridField pField, object pValue)
        {
            if (pValue == null || pValue is DBNull || (pValue is string && ((string)pValue).Length == 0))
            {
                return pField.EmptyValueText;
            }

            return pField.ValueFormat.GetDisplayText(pValue);
        }

        /// <summary>A value as a dictionary key: null and DBNull are one key.</summary>
        public static object Key(object pValue)
        {
            return pValue ?? DBNull.Value;
        }

        public static bool TryGetNumber(object pValue, out double dValue)
        {
            dValue = 0;
            if (pValue == null || pValue is DBNull || pValue is DateTime || pValue is bool)
            {
                return false;
            }

            if (pValue is string)
            {
                return double.TryParse((string)pValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dValue)
                    || double.TryParse((string)pValue, NumberStyles.Any, CultureInfo.InvariantCulture, out dValue);
            }

            if (pValue is IConvertible)
            {
                try
                {
                    dValue = Convert.ToDouble(pValue, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>Orders two values: empty values first, numbers as numbers, others by their own order or text.</summary>
        public static int CompareValues(object a, object b)
        {
            bool bEmptyA = a == null || a is DBNull;
            bool bEmptyB = b == null || b is DBNull;
            if (bEmptyA || bEmptyB)
            {
                return bEmptyA == bEmptyB ? 0 : (bEmptyA ? -1 : 1);
            }

            if (a.GetType() == b.GetType() && a is IComparable)
            {
                return a is string
                    ? string.Compare((string)a, (string)b, StringComparison.CurrentCulture)
                    : ((IComparable)a).CompareTo(b);
            }

            double dA;
            double dB;
            if (!(a is string) && !(b is string) && TryGetNumber(a, out dA) && TryGetNumber(b, out dB))
            {
                return dA.CompareTo(dB);
            }

            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }
    }
}
