/*
 * Specializes the 3D axis wrapper for a Y axis. It only changes the display text to the localized
 * Y-axis string.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxisY3D : EditableAxis3D
    {
        private AxisY3D m_pAxisY;

        public EditableAxisY3D(AxisY3D pAxisY)
            : base(pAxisY)
        {
            m_pAxisY = pAxisY;
        }

        public override string ToString()
        {
            return AddinLocalizer.LoadString("ToString.EditableAxisY");
        }
    }
}
