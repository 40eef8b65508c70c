/*
 * Reuses every AxisLabel property of the base wrapper for a 3D axis label by passing the
 * AxisLabel3D to the base constructor, which accepts it as an AxisLabel.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxisLabel3D : EditableAxisLabel
    {
        private AxisLabel3D m_pLabel;

        public EditableAxisLabel3D(AxisLabel3D pLabel)
            : base(pLabel)
        {
            m_pLabel = pLabel;
        }
    }
}
