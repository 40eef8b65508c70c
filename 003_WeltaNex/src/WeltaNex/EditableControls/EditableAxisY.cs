/*
 * Extends the 2D axis wrapper for a Y axis with grid spacing, its auto flag and numeric label
 * options, all in the Behavior category, and gives Y-axis display text.
 */
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxisY : EditableAxis
    {
        private AxisY m_pAxisY;

        public EditableAxisY(AxisY pAxisY)
            : base(pAxisY)
        {
            m_pAxisY = pAxisY;
        }

        [LocalizedCategory("LocalizedObjectCategory.Behavior")]
        public double GridSpacing
        {
            get { return m_pAxisY.GridSpacing; }
            set { m_pAxisY.GridSpacing = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Behavior"), TypeConverter(typeof(TrueFalseConverter))]
        public string GridSpacingAuto
        {
            get { return TrueFalse(m_pAxisY.GridSpacingAuto); }
            set { m_pAxisY.GridSpacingAuto = TrueFalse(value); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Behavior")]
        public EditableNumericOptions NumericOptions
        {
            // A new wrapper is built on each read, over the axis's NumericOptions through
            // NumericOptionsOwner.
            get { return new EditableNumericOptions(new NumericOptionsOwner(m_pAxisY.NumericOptions)); }
        }

        public override string ToString()
        {
            return AddinLocalizer.LoadString("ToString.EditableAxisY");
        }
    }
}
