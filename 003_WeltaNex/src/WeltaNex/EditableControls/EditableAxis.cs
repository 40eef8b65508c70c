/*
 * Exposes the properties of a 2D chart axis as editable properties, with category attributes and
 * string-based true/false converters. Boolean axis settings are shown as strings, and the
 * TrueFalse helpers convert them in both directions. The GridLines and Label sub-objects are
 * created on first access and cached, while Title is rebuilt on every read. Several members cast
 * the axis to Axis2D, so the wrapped axis must be of that type.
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
    class EditableAxis : EditableObjectBase
    {
        /// <summary>
        /// The wrapped axis is shared with the chart, so every set changes the chart at once.
        /// </summary>
        private Axis m_pAxis;
        /// <summary>
        /// These two caches stay null until first read, then keep returning the same wrapper.
        /// </summary>
        private EditableAxisLabel m_pLabel;
        private EditableGridLines m_pGridLines;

        public EditableAxis(Axis pAxis)
            : base("EditableString")
        {
            m_pAxis = pAxis;
        }

        [Browsable(false)]
        public override object OwnerObject
        {
            // Exposes the raw axis rather than this wrapper.
            get { return m_pAxis; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public Color Color
        {
            // The as cast gives null for a non-Axis2D axis, so this getter and setter would then
            // throw NullReferenceException.
            get { return (m_pAxis as Axis2D).Color; }
            set { (m_pAxis as Axis2D).Color = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableGridLines GridLines
        {
            get
            {
                // Lazy creation means repeated reads return one shared EditableGridLines instance.
                if (m_pGridLines == null)
                {
                    m_pGridLines = new EditableGridLines(m_pAxis.GridLines);
                }

                return m_pGridLines;
            }
        }

        [TypeConverter(typeof(TrueFalseConverter))]
        public string Interlaced
        {
            // TrueFalse maps the bool to its string form, and the setter maps the string back to a
            // bool.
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
        public EditableAxisLabel Label
        {
            get
            {
                if (m_pLabel == null)
                {
                    // Created from the Axis2D label on first access only.
                    m_pLabel = new EditableAxisLabel((m_pAxis as Axis2D).Label);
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

        [LocalizedCategory("LocalizedObjectCategory.Behavior"), TypeConverter(typeof(TrueFalseConverter))]
        public string Reverse
        {
            get { return TrueFalse(m_pAxis.Reverse); }
            set { m_pAxis.Reverse = TrueFalse(value); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public int Thickness
        {
            get { return (m_pAxis as Axis2D).Thickness; }
            set { (m_pAxis as Axis2D).Thickness = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public EditableAxisTitle Title
        {
            // Unlike Label, a new EditableAxisTitle is built on each read, always over the same
            // AxisTitle.
            get { return new EditableAxisTitle((m_pAxis as Axis2D).Title); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance"), TypeConverter(typeof(TrueFalseConverter))]
        public string Visible
        {
            get { return TrueFalse((m_pAxis as Axis2D).Visible); }
            set { (m_pAxis as Axis2D).Visible = TrueFalse(value); }
        }

        public override string ToString()
        {
            // The display text is loaded from localized resources. EditableAxisX and EditableAxisY
            // override it.
            return AddinLocalizer.LoadString("ToString.EditableAxis");
        }
    }
}
