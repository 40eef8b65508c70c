/*
 * Exposes the properties of a 3D chart axis as editable properties, parallel to the 2D axis
 * wrapper but working on Axis3D directly. Grid spacing and its auto flag live here in the
 * Appearance category. There are no color, thickness, title or visibility members. GridLines and
 * Label are created on first access and cached. Boolean settings go through the TrueFalse helpers
 * as strings for TrueFalseConverter. EditableAxisX3D and EditableAxisY3D derive from it and change
 * only the display text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAxis3D : EditableObjectBase
    {
        /// <summary>
        /// The wrapped 3D axis. All sets write straight into it.
        /// </summary>
        private Axis3D m_pAxis;
        private EditableAxisLabel3D m_pLabel;
        private EditableGridLines m_pGridLines;

        public EditableAxis3D(Axis3D pAxis)
            : base("EditableString")
        {
            m_pAxis = pAxis;
        }

        [Browsable(false)]
        public override object OwnerObject
        {
            // Returns the raw Axis3D.
            get { return m_pAxis; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableGridLines GridLines
        {
            get
            {
                if (m_pGridLines == null)
                {
                    // Built on first read, then reused by later reads.
                    m_pGridLines = new EditableGridLines(m_pAxis.GridLines);
                }

                return m_pGridLines;
            }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public double GridSpacing
        {
            get { return m_pAxis.GridSpacing; }
            // A manual value. Whether it applies together with GridSpacingAuto is left to the
            // axis.
            set { m_pAxis.GridSpacing = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance"), TypeConverter(typeof(TrueFalseConverter))]
        public string GridSpacingAuto
        {
            get { return TrueFalse(m_pAxis.GridSpacingAuto); }
            // The string from TrueFalseConverter is turned back into a bool before it is stored.
            set { m_pAxis.GridSpacingAuto = TrueFalse(value); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance"), TypeConverter(typeof(TrueFalseConverter))]
        public string Interlaced
        {
            get { return TrueFalse(m_pAxis.Interlaced); }
            set { m_pAxis.Interlaced = TrueFalse(value); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public Color InterlacedColor
        {
            get { return m_pAxis.InterlacedColor; }
            set { m_pAxis.InterlacedColor = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public EditableAxisLabel3D Label
        {
            get
            {
                if (m_pLabel == null)
                {
                    // Uses the 3D label wrapper, whose Angle setter also sets antialiasing.
                    m_pLabel = new EditableAxisLabel3D(m_pAxis.Label);
                }

                return m_pLabel;
            }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public int MinorCount
        {
            get { return m_pAxis.MinorCount; }
            set { m_pAxis.MinorCount = value; }
        }

        public override string ToString()
        {
            // Uses the same localized key as the 2D axis.
            return AddinLocalizer.LoadString("ToString.EditableAxis");
        }
    }
}
