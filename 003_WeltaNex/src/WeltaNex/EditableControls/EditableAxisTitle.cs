/*
 * Wraps a DevExpress AxisTitle so its alignment, font, text, color and visibility can be edited.
 * Alignment is converted to and from display strings by StringAlignmentConverter. Visibility is
 * converted with the TrueFalse helpers. Font edits go through AxisTitleFontOwner.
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
    class EditableAxisTitle : EditableObjectBase
    {
        /// <summary>
        /// The live title. Edits apply to it directly.
        /// </summary>
        private AxisTitle m_pAxisTitle;

        public EditableAxisTitle(AxisTitle pAxisTitle)
            : base("EditableString")
        {
            m_pAxisTitle = pAxisTitle;
        }

        [TypeConverter(typeof(StringAlignmentConverter))]
        public string Alignment
        {
            // Its static GetString and GetValue methods map between the title's alignment value
            // and the string offered in the editor.
            get { return StringAlignmentConverter.GetString(m_pAxisTitle.Alignment); }
            set { m_pAxisTitle.Alignment = StringAlignmentConverter.GetValue(value); }
        }

        public EditableFont Font
        {
            // Each read makes a new font wrapper over the same title.
            get { return new EditableFont(new AxisTitleFontOwner(m_pAxisTitle)); }
        }

        public string Text
        {
            get { return m_pAxisTitle.Text; }
            set { m_pAxisTitle.Text = value; }
        }

        public Color TextColor
        {
            get { return m_pAxisTitle.TextColor; }
            set { m_pAxisTitle.TextColor = value; }
        }

        [TypeConverter(typeof(TrueFalseConverter))]
        public string Visible
        {
            get { return TrueFalse(m_pAxisTitle.Visible); }
            // Visible is stored as a bool after conversion from the converter's string.
            set { m_pAxisTitle.Visible = TrueFalse(value); }
        }

        public override string ToString()
        {
            // Empty display text for this object.
            return "";
        }
    }

    /// <summary>
    /// Adapts an AxisTitle to IEditableFontOwner by forwarding Font to the title.
    /// </summary>
    class AxisTitleFontOwner : IEditableFontOwner
    {
        private AxisTitle m_pOwner;

        public AxisTitleFontOwner(AxisTitle pOwner)
        {
            m_pOwner = pOwner;
        }

        public Font Font
        {
            get { return m_pOwner.Font; }
            set { m_pOwner.Font = value; }
        }
    }
}
