/*
 * Wraps a DevExpress AxisLabel so its angle, texts, font, color, staggering and visibility can be
 * edited as properties. The Angle setter also decides antialiasing, and boolean settings pass
 * through the TrueFalse string helpers. Font edits go through AxisLabelFontOwner, which reads and
 * writes the label's Font. EditableAxisLabel3D reuses all of this by passing its AxisLabel3D to
 * this constructor.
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
    class EditableAxisLabel : EditableObjectBase
    {
        private AxisLabel m_pLabel;

        public EditableAxisLabel(AxisLabel pLabel)
            : base("EditableString")
        {
            m_pLabel = pLabel;
        }

        [Browsable(false)]
        public override object OwnerObject
        {
            // Returns the raw label.
            get { return m_pLabel; }
        }

        public int Angle
        {
            get { return m_pLabel.Angle; }
            set
            {
                m_pLabel.Angle = value;
                // Any non-zero angle turns antialiasing on: 45 gives true and 0 gives false.
                // Setting the angle back to 0 turns it off again.
                m_pLabel.Antialiasing = value != 0;
            }
        }

        public string BeginText
        {
            get { return m_pLabel.BeginText; }
            set { m_pLabel.BeginText = value; }
        }

        public string EndText
        {
            get { return m_pLabel.EndText; }
            set { m_pLabel.EndText = value; }
        }

        public EditableFont Font
        {
            // A new EditableFont is built on each get, and all of them write to this label's Font.
            get { return new EditableFont(new AxisLabelFontOwner(m_pLabel)); }
        }

        [TypeConverter(typeof(TrueFalseConverter))]
        public string Staggered
        {
            get { return TrueFalse(m_pLabel.Staggered); }
            // The string is converted back to a bool, so the label only ever stores a bool.
            set { m_pLabel.Staggered = TrueFalse(value); }
        }

        public Color TextColor
        {
            get { return m_pLabel.TextColor; }
            set { m_pLabel.TextColor = value; }
        }

        [TypeConverter(typeof(TrueFalseConverter))]
        public string Visible
        {
            get { return TrueFalse(m_pLabel.Visible); }
            set { m_pLabel.Visible = TrueFalse(value); }
        }

        public override string ToString()
        {
            // Localized display text for the label node.
            return AddinLocalizer.LoadString("ToString.EditableAxisLabel");
        }
    }

    /// <summary>
    /// Adapts an AxisLabel to IEditableFontOwner, passing Font get and set straight through to the
    /// label.
    /// </summary>
    class AxisLabelFontOwner : IEditableFontOwner
    {
        private AxisLabel m_pOwner;

        public AxisLabelFontOwner(AxisLabel pOwner)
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
