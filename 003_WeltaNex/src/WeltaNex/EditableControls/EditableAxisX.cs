/*
 * Specializes the 2D axis wrapper for an X axis, adding no properties and only replacing the
 * display text with the X-axis localized string.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxisX : EditableAxis
    {
        private AxisX m_pAxisX;

        public EditableAxisX(AxisX pAxisX)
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
