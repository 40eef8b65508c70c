/*
 * Carries one pair of pivot-grid list-source row indexes into a custom sort comparison, together
 * with the outcome: whoever handles the comparison reads the two indexes, sets Result and marks
 * Handled.
 */
namespace WeltaNex.Data
{
    class CustomCompareArgs
    {
        private bool m_bHandled = false;
        private int m_nListSourceRowIndex1 = 0;
        private int m_nListSourceRowIndex2 = 0;
        private int m_nResult = 0;

        public CustomCompareArgs()
        {
        }

        /// <summary>
        /// Copies only the two row indexes from the DevExpress sort event; Handled starts false and
        /// Result starts at 0.
        /// </summary>
        public CustomCompareArgs(DevExpress.XtraPivotGrid.PivotGridCustomFieldSortEventArgs pArgs)
        {
            m_nListSourceRowIndex1 = pArgs.ListSourceRowIndex1;
            m_nListSourceRowIndex2 = pArgs.ListSourceRowIndex2;
        }
            
        public bool Handled
        {
            get
            {
                return m_bHandled;
            }

            set
            {
                m_bHandled = value;
            }
        }

        public int ListSourceRowIndex1
        {
            get
            {
                return m_nListSourceRowIndex1;
            }

            set
            {
                m_nListSourceRowIndex1 = value;
            }
        }

        public int ListSourceRowIndex2
        {
            get
            {
                return m_nListSourceRowIndex2;
            }

            set
            {
                m_nListSourceRowIndex2 = value;
            }
        }

        public int Result
        {
            get
            {
                return m_nResult;
            }

            set
            {
                m_nResult = value;
            }
        }
    }
}
