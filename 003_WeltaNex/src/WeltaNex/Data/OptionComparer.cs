#region Using directives

using WeltaNex.Reports;
using WeltaNex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

#endregion

namespace WeltaNex.Data
{
    /// <summary>
    /// DataTable comparer for option fields: values sort in the order of the field's options, not
    /// by their text.
    /// </summary>
    internal class OptionComparer : ICustomComparer
    {
        #region Members

        private ReportField m_pField;
        /// <summary>
        /// Position of each option text in the field's option list.
        /// </summary>
        private Dictionary<string, int> m_pOrder = new Dictionary<string, int>();

        #endregion

        #region Properties

        /// <summary>
        /// Sets field; its binding must be one option field, e.g. "[category]".
        /// </summary>
        public ReportField Field
        {
            set
            {
                ComReferences pComReferences = new ComReferences();
                try
                {
                    m_pField = value;
                    m_pOrder.Clear();
                    StringCollection pFields = value.Report.Pivot.Fields.GetLimeFields(value.DataBinding, false);
                    if (pFields.Count != 1)
                    {
                        throw new AddinException("Invalid data binding. Must be one option field.");
                    }
                    LDE.Fields pFieldsObj = pComReferences.AddRef(value.Report.GetClass().Fields);
                    LDE.Field pField = pComReferences.AddRef(pFieldsObj.Lookup(pFields[0], LDE.LookupFieldEnum.lkLookupFieldByPath));
                    LDE.Options pOptions = pComReferences.AddRef(pField[LDE.FieldOptionsEnum.lkFieldOptionsAll]);
                    for (int i = 1; i <= pOptions.Count; i++)
                    {
                        LDE.Option pOption = pComReferences.AddRef(pOptions.Item(i));
                        if (!m_pOrder.ContainsKey(pOption.Text))
                        {
                            m_pOrder.Add(pOption.Text, i);
                        }
                    }
                }
                finally
                {
                    pComReferences.Terminate();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method for handling CustomCompare event. Values that are no option of the field are left
        /// to the grid.
        /// </summary>
        public void Compare(CustomCompareArgs e, DataTable pData)
        {
            int n1, n2;
            e.Handled = false;
            string s1 = pData.Rows[e.ListSourceRowIndex1][m_pField.FieldName] as string;
            string s2 = pData.Rows[e.ListSourceRowIndex2][m_pField.FieldName] as string;
            if (s1 != null && s2 != null && m_pOrder.TryGetValue(s1, out n1) && m_pOrder.TryGetValue(s2, out n2))
            {
                e.Result = n1.CompareTo(n2);
                e.Handled = true;
            }
        }

        #endregion
    }
}
