/*
 * Specializes the 3D axis wrapper for an X axis. It adds no properties and reuses the localized
 * X-axis display text of the 2D version.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxisX3D : EditableAxis3D
    {
        private AxisX3D m_pAxisX;

        public EditableAxisX3D(AxisX3D pAxisX)
            : base(pAxisX)
        {
            m_pAxisX = pAxisX;
        }

        public override string ToString()
        {
            return AddinLocalizer.LoadString("ToString.EditableAxisX");
        }
    }
}
