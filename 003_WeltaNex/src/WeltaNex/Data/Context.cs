/*
 * Binds a report to the data range it runs over and works out how many records that range holds.
 * The range is an explorer, a filter or a pool; for an explorer, a sub-mode picks its selection,
 * its listed items or a filter. Both the counts and the filter returned by GetRange are built by
 * ANDing the report's base filter, and for explorers the records' source filter, onto the range as
 * primary-key IN conditions. Per-mode explorer counts are memoised in the count fields and dropped
 * by ClearHitCounts whenever the range or the range filter changes. A lock filter on the report
 * replaces the range in GetRange.
 */
using System;
using System.Collections.Generic;
using WeltaNex.Utils;
using WeltaNex.Reports;
using Lime;
using LDE;

namespace WeltaNex.Data
{
    class Context : ReportContext
    {
        /// <summary>
        /// Counts keyed by filter GUID, created on first use by GetHitCount(LDE.Filter); null means
        /// nothing is held yet.
        /// </summary>
        private Dictionary<string, int> m_pHitCountCaches = null;
        private Report m_pReport = null;
        /// <summary>
        /// Memoised counts for the All, Filter and Selected explorer modes; -1 marks not yet
        /// computed, so a real count of 0 is kept and not recomputed.
        /// </summary>
        private int m_nAllCount = -1;
        private int m_nFltCount = -1;
        private int m_nSelCount = -1;

        /// <summary>
        /// m_pReport must be set before SetRangeExplorer runs, because that step reads IsNew and
        /// Class from the report; the underlying context object is created fresh here.
        /// </summary>
        public Context(Report pReport)
        {
            m_pReport = pReport;
            m_pContext = (LDE.ReportContext)LimeInterop.CreateObjectNV("LDE.ReportContext");
            SetRangeExplorer();
        }

        /// <summary>
        /// Wraps an existing context and takes over its range; SetReport does its checks here
        /// because m_pReport is still null from its initialiser. A null context throws
        /// AddinException.
        /// </summary>
        public Context(Report pReport, LDE.ReportContext pContext)
        {
            if (pContext == null)
            {
                throw new AddinException("Invalid arg. pContext cannot be null.");
            }

            m_pContext = (LDE.ReportContext)LimeInterop.Cache.AddRefNV(pContext);
            Range = m_pContext.Range;
            SetReport(pReport);
        }
    
        /// <summary>
        /// Backed by the report's XML: each get builds a new LDE.Filter from it, or returns null
        /// when the XML is empty; setting null stores an empty string, which later reads back as no
        /// base filter.
        /// </summary>
        public LDE.Filter BaseFilter
        {
            get
            {
                LDE.Filter result = null;

                if (m_pReport.BaseFilterXml.Length > 0)
                {
                    result = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                    result.XML = m_pReport.BaseFilterXml;
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    m_pReport.BaseFilterXml = value.XML;
                }
                else
                {
                    m_pReport.BaseFilterXml = "";
                }
            }
        }

        /// <summary>
        /// Falls back to the report's class when the base context has none, so counts and filters
        /// still have a class whose primary key name they can use.
        /// </summary>
        public override LDE.Class Class
        {
            get
            {
                LDE.Class result = base.Class;
                if (result == null)
                {
                    result = m_pReport.GetClass();
                }
                
                return result;
            }
        }

        public ExplorerRangeTypeEnum ExplorerRangeType
        {
            get
            {
                return m_nExplorerRangeType;
            }
        }

        public bool HasBaseFilter
        {
            get
            {
                return m_pReport.HasBaseFilter;
            }
        }

        public bool HasLockFilter
        {
            get
            {
                return m_pReport.HasLockFilter;
            }
        }

        /// <summary>
        /// Same XML round trip as BaseFilter, against the report's lock filter; GetRange uses it in
        /// place of the range whenever HasLockFilter is set.
        /// </summary>
        public LDE.Filter LockFilter
        {
            get
            {
                LDE.Filter result = null;

                if (m_pReport.LockFilterXml.Length > 0)
                {
                    result = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                    result.XML = m_pReport.LockFilterXml;
                }

                return result;
            }

            set
            {
                if (value != null)
                {
                    m_pReport.LockFilterXml = value.XML;
                }
                else
                {
                    m_pReport.LockFilterXml = "";
                }
            }
        }

        public RangeTypeEnum RangeType
        {
            get
            {
                return m_nRangeType;
            }
        }

        public Report Report
        {
            get
            {
                return m_pReport;
            }
        }

        /// <summary>
        /// Resets every memoised count to its not-computed state; called whenever the range or the
        /// explorer range filter changes.
        /// </summary>
        private void ClearHitCounts()
        {
            m_pHitCountCaches = null;
            m_nAllCount = -1;
            m_nFltCount = -1;
            m_nSelCount = -1;
        }

        /// <summary>
        /// Counts the current range by range type: explorer ranges use the memoised per-mode count
        /// and give 0 in mode None; filter and pool ranges are counted with the base filter
        /// applied. A range object of the wrong kind, or a range type not listed here, yields 0.
        /// </summary>
        public int GetHitCount()
        {
            int result = 0;
            switch (m_nRangeType)
            {
                case RangeTypeEnum.Explorer:
                    if (m_nExplorerRangeType != ExplorerRangeTypeEnum.None)
                    {
                        result = GetHitCount(m_nExplorerRangeType);
                    }
                    break;
                case RangeTypeEnum.Filter:
                    if (m_pRange is LDE.Filter)
                    {
                        result = GetHitCount(m_pRange as LDE.Filter, BaseFilter);
                    }
                    break;
                case RangeTypeEnum.Pool:
                    if (m_pRange is LDE.Pool)
                    {
                        result = GetHitCount(m_pRange as LDE.Pool, BaseFilter);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Memoised count for one explorer mode with the report's base filter. The first call per
        /// mode computes and stores it, and later calls return the stored value until
        /// ClearHitCounts runs. Filter mode uses the stored range filter, else the explorer's
        /// active filter. Any other mode returns 0 and stores nothing.
        /// </summary>
        public int GetHitCount(ExplorerRangeTypeEnum nType)
        {
            int result = 0;

            switch (nType)
            {
                case ExplorerRangeTypeEnum.All:
                    if (m_nAllCount < 0)
                    {
                        m_nAllCount = GetHitCount(false);
                    }
                    result = m_nAllCount;
                    break;
                case ExplorerRangeTypeEnum.Filter:
                    if (m_nFltCount < 0)
                    {
                        if (m_pExplorerRangeFilter != null)
                        {
                            m_nFltCount = GetHitCount(m_pExplorerRangeFilter);
                        }
                        else
                        {
                            m_nFltCount = GetHitCount((LDE.Filter)LimeInterop.Cache.AddRef(GetRangeExplorer().ActiveFilter));
                        }                        
                    }
                    result = m_nFltCount;
                    break;
                case ExplorerRangeTypeEnum.Selected:
                    if (m_nSelCount < 0)
                    {
                        m_nSelCount = GetHitCount(true);
                    }
                    result = m_nSelCount;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Same choice of source per mode as the overload above, but with the given base filter,
        /// and nothing is read from or written to the memo fields.
        /// </summary>
        public int GetHitCount(ExplorerRangeTypeEnum nType, LDE.Filter pBaseFilter)
        {
            int result = 0;

            switch (nType)
            {
                case ExplorerRangeTypeEnum.All:
                    result = GetHitCount(false, pBaseFilter);
                    break;
                case ExplorerRangeTypeEnum.Filter:
                    if (m_pExplorerRangeFilter != null)
                    {
                        result = GetHitCount(m_pExplorerRangeFilter, pBaseFilter);
                    }
                    else
                    {
                        result = GetHitCount((LDE.Filter)LimeInterop.Cache.AddRef(GetRangeExplorer().ActiveFilter), pBaseFilter);
                    }
                    break;
                case ExplorerRangeTypeEnum.Selected:
                    result = GetHitCount(true, pBaseFilter);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Explorer ranges only. Returns the count held under the filter's GUID when there is one;
        /// otherwise counts the filter against the report's base filter.
        /// </summary>
        public int GetHitCount(LDE.Filter pFilter)
        {
            int result = 0;

            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            if (m_pHitCountCaches == null)
            {
                m_pHitCountCaches = new Dictionary<string, int>();
            }

            if (m_pHitCountCaches.ContainsKey(pFilter.GUID))
            {
                result = m_pHitCountCaches[pFilter.GUID];
            }
            else
            {
                result = GetHitCount(pFilter, BaseFilter);
            }

            return result;
        }

        /// <summary>
        /// Counts records of the class that match pFilter inside the base filters, for explorer and
        /// filter ranges. Each filter becomes a primary-key IN condition in a new filter, and AND
        /// operators are appended after the conditions they join. Example: base filter, records
        /// source and a distinct pFilter all non-empty give three conditions and two ANDs. With
        /// neither base present, pFilter is counted on its own.
        /// </summary>
        public int GetHitCount(LDE.Filter pFilter, LDE.Filter pBaseFilter)
        {
            LDE.Class pClass = null;
            LDE.Filter pBFilter = null;
            LDE.Records pRecords = null;
            LDE.Filter pRangeBaseFilter = null;
            int result = 0;

            if (m_nRangeType != RangeTypeEnum.Explorer && m_nRangeType != RangeTypeEnum.Filter)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            pClass = Class;

            // Only an explorer range contributes its records' source filter as a second base; for
            // a filter range pRangeBaseFilter stays null.
            if (m_pRange is Explorer)
            {
                pRecords = (Records)LimeInterop.Cache.AddRef((m_pRange as Explorer).Records);
                pRangeBaseFilter = (LDE.Filter)LimeInterop.Cache.AddRef(pRecords.Source);
            }

            if ((pBaseFilter != null && !pBaseFilter.Empty) || (pRangeBaseFilter != null && !pRangeBaseFilter.Empty))
            {
                pBFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");

                if (pBaseFilter != null && !pBaseFilter.Empty)
                {
                    ((IFilter)pBFilter).AddCondition(
                        pClass.PrimaryKeyName,
                        OperatorEnum.lkOpIn,
                        pBaseFilter,
                        ConditionTypeEnum.lkConditionTypeFilter,
                        FilterDecoratorEnum.lkFilterDecoratorNone);
                }

                if (pRangeBaseFilter != null && !pRangeBaseFilter.Empty)
                {
                    ((IFilter)pBFilter).AddCondition(
                        pClass.PrimaryKeyName,
                        OperatorEnum.lkOpIn,
                        pRangeBaseFilter,
                        ConditionTypeEnum.lkConditionTypeFilter,
                        FilterDecoratorEnum.lkFilterDecoratorNone);

                    // With the base condition already in place the count passes one and the two
                    // are joined by AND; a source condition standing alone gets no operator.
                    if (pBFilter.Count > 1)
                    {
                        pBFilter.AddOperator(OperatorEnum.lkOpAnd);
                    }
                }

                // An empty pFilter adds nothing, and one whose GUID matches the base filter
                // (ignoring case) is skipped so it is not ANDed with itself. The outer test
                // guarantees at least one condition already exists, so the AND below always has
                // two operands.
                if (!pFilter.Empty && (pBaseFilter == null || string.Compare(pFilter.GUID, pBaseFilter.GUID, true) != 0))
                {
                    ((IFilter)pBFilter).AddCondition(
                        pClass.PrimaryKeyName,
                        OperatorEnum.lkOpIn,
                        pFilter,
                        ConditionTypeEnum.lkConditionTypeFilter,
                        FilterDecoratorEnum.lkFilterDecoratorNone);

                    pBFilter.AddOperator(OperatorEnum.lkOpAnd);
                }

                result = (int)(pBFilter.HitCount(pClass));
            }
            else
            {
                result = (int)(pFilter.HitCount(pClass));
            }


            return result;
        }

        /// <summary>
        /// A null pool counts 0. With a non-empty base filter the count is of records in both the
        /// base filter and the pool; otherwise it is the pool's own size.
        /// </summary>
        protected int GetHitCount(LDE.Pool pPool, LDE.Filter pBaseFilter)
        {
            LDE.Class pClass = null;
            IFilter pFilter = null;
            int result = 0;

            pClass = Class;

            if (pPool != null)
            {
                if (pBaseFilter != null && !pBaseFilter.Empty)
                {
                    pFilter = (IFilter)LimeInterop.CreateObject("LDE.Filter");

                    pFilter.AddCondition(pClass.PrimaryKeyName,
                        OperatorEnum.lkOpIn,
                        pBaseFilter,
                        ConditionTypeEnum.lkConditionTypeFilter,
                        FilterDecoratorEnum.lkFilterDecoratorNone);

                    pFilter.AddCondition(pClass.PrimaryKeyName,
                        OperatorEnum.lkOpIn,
                        pPool,
                        ConditionTypeEnum.lkConditionTypePool,
                        FilterDecoratorEnum.lkFilterDecoratorNone);

                    pFilter.AddOperator(OperatorEnum.lkOpAnd);

                    result = (int)pFilter.HitCount(pClass);
                }
                else
                {
                    result = pPool.Count;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the explorer's selection or listed items against the report's base filter.
        /// </summary>
        protected int GetHitCount(bool bSelected)
        {
            return GetHitCount(bSelected, BaseFilter);
        }

        /// <summary>
        /// Starts from the pool size of the selection (bSelected true) or of the listed items. Only
        /// when a non-empty base filter and a non-empty pool are both present is the count narrowed
        /// by a query over the pool, using the base filter ANDed with the explorer's active filter
        /// unless that filter is empty or shares the base filter's GUID. An empty pool returns 0
        /// without querying.
        /// </summary>
        protected int GetHitCount(bool bSelected, LDE.Filter pBaseFilter)
        {
            Explorer pExplorer = null;
            LDE.Class pClass = null;
            LDE.Pool pPool = null;
            LDE.Filter pActiveFilter = null;
            LDE.Filter pFilter = null;
            int nHitCount = 0;

            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            pExplorer = GetRangeExplorer();

            if (bSelected)
            {
                pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((Selection)LimeInterop.Cache.AddRef(pExplorer.Selection)).Pool);
            }
            else
            {
                pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((RecordCollection)LimeInterop.Cache.AddRef(pExplorer.Items)).Pool);
            }

            nHitCount = pPool.Count;

            if (pBaseFilter != null && !pBaseFilter.Empty && pPool.Count > 0)
            {
                pClass = Class;
                pActiveFilter = (LDE.Filter)LimeInterop.Cache.AddRef(pExplorer.ActiveFilter);

                pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                ((IFilter)pFilter).AddCondition(pClass.PrimaryKeyName, OperatorEnum.lkOpIn, pBaseFilter,
                    ConditionTypeEnum.lkConditionTypeFilter, FilterDecoratorEnum.lkFilterDecoratorNone);
                if (!pActiveFilter.Empty && string.Compare(pActiveFilter.GUID, pBaseFilter.GUID, true) != 0)
                {
                    ((IFilter)pFilter).AddCondition(pClass.PrimaryKeyName, OperatorEnum.lkOpIn, pActiveFilter,
                        ConditionTypeEnum.lkConditionTypeFilter, FilterDecoratorEnum.lkFilterDecoratorNone);
                    pFilter.AddOperator(OperatorEnum.lkOpAnd);
                }

                Query pQuery = new Query();
                nHitCount = pQuery.HitCount(pClass, pFilter, pPool);
            }

            return nHitCount;
        }

        /// <summary>
        /// Builds the filter a report should run over. A report lock filter replaces the range
        /// entirely; otherwise explorer selection or items become a pool condition, an explorer
        /// filter or a filter range is copied through its XML so later conditions go into the copy,
        /// and a pool range becomes a pool condition. The report's base filter is then ANDed on.
        /// Returns null for explorer mode None or a range type not listed here.
        /// </summary>
        public LDE.Filter GetRange()
        {
            LDE.Filter pFilter = null;
            LDE.Filter pBaseFilter = null;
            LDE.Filter pRangeBaseFilter = null;
            LDE.Records pRecords = null;
            LDE.Pool pPool = null;
            Explorer pExplorer = null;

            if (m_pReport.HasLockFilter)
            {
                pFilter = LockFilter;
            }
            else
            {
                switch (m_nRangeType)
                {
                    case RangeTypeEnum.Explorer:
                        pExplorer = m_pRange as Explorer;
                        switch (m_nExplorerRangeType)
                        {
                            case ExplorerRangeTypeEnum.Selected:
                                pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((Selection)LimeInterop.Cache.AddRef(pExplorer.Selection)).Pool);
                                pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                                ((IFilter)pFilter).AddCondition(Class.PrimaryKeyName, OperatorEnum.lkOpIn, pPool, 
                                    ConditionTypeEnum.lkConditionTypePool, FilterDecoratorEnum.lkFilterDecoratorNone);
                                break;
                            case ExplorerRangeTypeEnum.All:
                                pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((RecordCollection)LimeInterop.Cache.AddRef(pExplorer.Items)).Pool);
                                pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                                ((IFilter)pFilter).AddCondition(Class.PrimaryKeyName, OperatorEnum.lkOpIn, pPool, 
                                    ConditionTypeEnum.lkConditionTypePool, FilterDecoratorEnum.lkFilterDecoratorNone);
                                break;
                            case ExplorerRangeTypeEnum.Filter:
                                pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                                // Filter mode relies on a range filter having been stored by
                                // SetRangeExplorerRange(LDE.Filter).
                                pFilter.XML = m_pExplorerRangeFilter.XML;

                                pRecords = (Records)LimeInterop.Cache.AddRef(pExplorer.Records);
                                pRangeBaseFilter = (LDE.Filter)LimeInterop.Cache.AddRef(pRecords.Source);
                                // As in GetHitCount, the explorer records' source filter narrows
                                // the copied filter; AND is added only when Count exceeds one
                                // after the new condition, so a copy whose only entry is that
                                // condition is left without an operator.
                                if (pRangeBaseFilter != null && !pRangeBaseFilter.Empty)
                                {
                                    ((IFilter)pFilter).AddCondition(Class.PrimaryKeyName, OperatorEnum.lkOpIn, pRangeBaseFilter, 
                                        ConditionTypeEnum.lkConditionTypeFilter, FilterDecoratorEnum.lkFilterDecoratorNone);
                                    if (pFilter.Count > 1)
                                    {
                                        pFilter.AddOperator(OperatorEnum.lkOpAnd);
                                    }
                                }
                                break;
                        }
                        break;
                    case RangeTypeEnum.Filter:
                        pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                        pFilter.XML = (m_pRange as LDE.Filter).XML;
                        break;
                    case RangeTypeEnum.Pool:
                        pFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                        ((IFilter)pFilter).AddCondition(Class.PrimaryKeyName, OperatorEnum.lkOpIn, m_pRange, 
                            ConditionTypeEnum.lkConditionTypePool, FilterDecoratorEnum.lkFilterDecoratorNone);
                        break;
                }
            }
            
            // The base filter is applied on top of every non-null result, the lock filter
            // included.
            if (pFilter != null)
            {
                pBaseFilter = BaseFilter;
                if (pBaseFilter != null && !pBaseFilter.Empty)
                {
                    ((IFilter)pFilter).AddCondition(Class.PrimaryKeyName, OperatorEnum.lkOpIn, pBaseFilter, 
                        ConditionTypeEnum.lkConditionTypeFilter, FilterDecoratorEnum.lkFilterDecoratorNone);
                    if (pFilter.Count > 1)
                    {
                        pFilter.AddOperator(OperatorEnum.lkOpAnd);
                    }
                }
            }

            return pFilter;
        }

        /// <summary>
        /// Throws unless the range is an explorer.
        /// </summary>
        public Explorer GetRangeExplorer()
        {
            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            return (m_pRange as Explorer);
        }

        /// <summary>
        /// Returns the stored range filter only in Filter mode; in any other mode, or with none
        /// stored, it returns the explorer's active filter.
        /// </summary>
        public LDE.Filter GetRangeExplorerFilter()
        {
            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            if (m_pExplorerRangeFilter != null && m_nExplorerRangeType == ExplorerRangeTypeEnum.Filter)
            {
                return m_pExplorerRangeFilter;
            }

            return (LDE.Filter)LimeInterop.Cache.AddRef(GetRangeExplorer().ActiveFilter);
        }

        /// <summary>
        /// Gives the object that defines the explorer range: the selection or items pool for
        /// Selected and All, otherwise the filter from GetRangeExplorerFilter, so mode None also
        /// yields a filter.
        /// </summary>
        public object GetRangeExplorerRange()
        {
            LDE.Pool pPool = null;

            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }
            
            switch (m_nExplorerRangeType)
            {
                case ExplorerRangeTypeEnum.Selected:
                    pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((Selection)LimeInterop.Cache.AddRef(GetRangeExplorer().Selection)).Pool);
                    break;
                case ExplorerRangeTypeEnum.All:
                    pPool = (LDE.Pool)LimeInterop.Cache.AddRef(((RecordCollection)LimeInterop.Cache.AddRef(GetRangeExplorer().Items)).Pool);
                    break;
                default:
                    return GetRangeExplorerFilter();
            }

            return pPool;
        }

        /// <summary>
        /// True only for an explorer range that is the same object as the application's active
        /// explorer.
        /// </summary>
        public bool IsRangeActiveExplorer()
        {
            if (RangeTypeEnum.Explorer == m_nRangeType &&
                LimeInterop.Cache.AddRef(LimeInterop.Application.ActiveExplorer) == m_pRange)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Picks an explorer mode that covers at least nMinCount records, raised to 1 if lower. For
        /// the active explorer it tries the selection first, then all listed items when they are
        /// fewer than the explorer's records; otherwise, or if neither reaches the minimum, it
        /// falls back to the active filter. Example: nMinCount 0 becomes 1, an empty selection
        /// fails, and 40 items of 200 records give an All count of 40, so All is chosen.
        /// Non-explorer ranges return None and change nothing.
        /// </summary>
        public ExplorerRangeTypeEnum SetDefaultRangeExplorerRange(int nMinCount)
        {
            Explorer pExplorer = null;
            Records pRecords = null;

            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                return ExplorerRangeTypeEnum.None;
            }

            m_nExplorerRangeType = ExplorerRangeTypeEnum.None;
            pExplorer = GetRangeExplorer();

            if (nMinCount < 1)
            {
                nMinCount = 1;
            }

            if (IsRangeActiveExplorer())
            {
                // Counts computed here go straight into the memo fields, so a later GetHitCount
                // for that mode reuses them unless the filter fallback below clears them.
                m_nSelCount = GetHitCount(true);
                if (m_nSelCount >= nMinCount)
                {
                    SetRangeExplorerRange(true);
                }

                if (m_nExplorerRangeType == ExplorerRangeTypeEnum.None)
                {
                    pRecords = (Records)LimeInterop.Cache.AddRef(pExplorer.Records);
                    // All is tried only when the explorer lists fewer items than its records hold;
                    // otherwise the filter fallback is used.
                    if (((RecordCollection)LimeInterop.Cache.AddRef(pExplorer.Items)).Count < pRecords.Count)
                    {
                        m_nAllCount = GetHitCount(false);
                        if (m_nAllCount >= nMinCount)
                        {
                            SetRangeExplorerRange(false);
                        }
                    }
                }
            }

            if (m_nExplorerRangeType == ExplorerRangeTypeEnum.None)
            {
                SetRangeExplorerRange((LDE.Filter)LimeInterop.Cache.AddRef(pExplorer.ActiveFilter));
            }

            return m_nExplorerRangeType;
        }

        /// <summary>
        /// Memoised counts belong to the old range, so they are dropped whenever the base class
        /// accepts a new one.
        /// </summary>
        protected override bool SetRange(Lime.Explorer pExplorer)
        {
            bool result = base.SetRange(pExplorer);
            if (result)
            {
                ClearHitCounts();
            }

            return result;
        }

        /// <summary>
        /// A new report takes the active explorer; a saved report keeps the active explorer only
        /// when its class name matches the report's class, and otherwise uses the explorer looked
        /// up by that class.
        /// </summary>
        private void SetRangeExplorer()
        {
            Explorer pExplorer = (Explorer)LimeInterop.Cache.AddRefNV(LimeInterop.Application.ActiveExplorer);

            if (m_pReport.IsNew)
            {
                SetRange(LimeInterop.Application.ActiveExplorer);
            }
            else
            {
                if (((LDE.Class)LimeInterop.Cache.AddRef(pExplorer.Class)).Name != m_pReport.Class)
                {
                    SetRange(LimeInterop.Explorers.Item(m_pReport.Class));
                }
                else
                {
                    SetRange(pExplorer);
                }
            }
        }

        /// <summary>
        /// Switches to Filter mode with the given filter and drops memoised counts; throws for
        /// non-explorer ranges or a null filter.
        /// </summary>
        public void SetRangeExplorerRange(LDE.Filter pFilter)
        {
            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            if (pFilter == null)
            {
                throw new AddinException("Invalid arg. pFilter cannot be null.");
            }

            m_nExplorerRangeType = ExplorerRangeTypeEnum.Filter;
            m_pExplorerRangeFilter = (LDE.Filter)LimeInterop.Cache.AddRefNV(pFilter);
            ClearHitCounts();
        }

        /// <summary>
        /// Sets Selected or All mode only; memoised counts are left as they are.
        /// </summary>
        public void SetRangeExplorerRange(bool bSelected)
        {
            if (m_nRangeType != RangeTypeEnum.Explorer)
            {
                throw new AddinException("Object is not valid for this operation.");
            }

            m_nExplorerRangeType = bSelected ? ExplorerRangeTypeEnum.Selected : ExplorerRangeTypeEnum.All;
        }

        /// <summary>
        /// Acts only while no report is attached, so a second call leaves the first report in
        /// place. Throws when the report's class differs from the range class (ignoring case), when
        /// a locked report has a file name or chart file name set, or when a locked report runs
        /// over a non-explorer range.
        /// </summary>
        public void SetReport(Report pReport)
        {
            if (m_pReport == null)
            {
                m_pReport = pReport;

                if (m_pReport.GetClass() != null && string.Compare(Class.Name, m_pReport.Class, true) != 0)
                {
                    throw new ResInfoException("Exception.InvalidContextRangeClass", Class.LocalName, m_pReport.GetClass().LocalName);
                }

                if (Range != null && HasLockFilter)
                {
                    if (FileName.Length > 0 || ChartFileName.Length > 0)
                    {
                        throw new ResInfoException("Exception.RangeIsLocked");
                    }
                }

                if (Range != null && RangeType != RangeTypeEnum.Explorer && HasLockFilter)
                {
                    throw new ResInfoException("Exception.RangeIsLocked");
                }
            }
        }
    }
}
