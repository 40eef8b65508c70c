/*
 * Chooses a comparison strategy for one report field when constructed: an OptionComparer when the
 * field type matches OptionFieldType, a DateComparer when DataType resolves to DateTime and a
 * ValueFormat is set, otherwise none. Compare first resets Handled and then delegates, so without
 * a comparer the arguments stay unhandled.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraPivotGrid;
using WeltaNex.Reports;

namespace WeltaNex.Data
{
    class CustomComparer
    {
        private const int OptionFieldType = 19;

        private ICustomComparer m_pComparer = null;

        public CustomComparer(ReportField pField)
        {
            if (pField.FieldType == OptionFieldType)
            {
                m_pComparer = new OptionComparer();
                m_pComparer.Field = pField;
            }
            else if (typeof(DateTime) == System.Type.GetType(pField.DataType) && pField.ValueFormat.Length > 0)
            {
                m_pComparer = new DateComparer();
                m_pComparer.Field = pField;
            }
        }

        public ICustomComparer Comparer
        {
            get
            {
                return m_pComparer;
            }
        }

        public void Compare(CustomCompareArgs e, DataTable pData)
        {
            e.Handled = false;

            if (m_pComparer != null)
            {
                m_pComparer.Compare(e, pData);
            }
        }
    }
}
