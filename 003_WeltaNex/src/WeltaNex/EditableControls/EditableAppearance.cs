/*
 * Wraps a DevExpress AppearanceObject so its colors and font can be edited as properties. Setting
 * BackColor or TextColor also switches the matching Use flag, so an empty color hands that setting
 * back to the default. Font edits go through AppearanceFontOwner, which reads and writes the
 * appearance's Font.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DevExpress.Utils;
using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    [TypeConverter(typeof(EditableConverter))]
    class EditableAppearance : EditableObjectBase
    {
        /// <summary>
        /// The live appearance object. Every property reads and writes it directly.
        /// </summary>
        private AppearanceObject m_pAppearance;

        public EditableAppearance(AppearanceObject pAppearance)
            : base("EditableString")
        {
            m_pAppearance = pAppearance;
        }

        public Color BackColor
        {
            get { return m_pAppearance.BackColor; }
            set
            {
                m_pAppearance.BackColor = value;
                // Color.Empty clears UseBackColor. Any real color sets it, so the color takes
                // effect.
                m_pAppearance.Options.UseBackColor = !value.IsEmpty;
            }
        }

        public Color BackColor2
        {
            get { return m_pAppearance.BackColor2; }
            // Unlike BackColor, this setter changes no Use flag.
            set { m_pAppearance.BackColor2 = value; }
        }

        public Color BorderColor
        {
            get { return m_pAppearance.BorderColor; }
            set { m_pAppearance.BorderColor = value; }
        }

        public EditableFont Font
        {
            // A new wrapper is built on each get, bound to this same appearance.
            get { return new EditableFont(new AppearanceFontOwner(m_pAppearance)); }
        }

        public Color TextColor
        {
            get { return m_pAppearance.ForeColor; }
            set
            {
                m_pAppearance.ForeColor = value;
                // The same rule as BackColor: an empty color turns UseForeColor off.
                m_pAppearance.Options.UseForeColor = !value.IsEmpty;
            }
        }

        public override string ToString()
        {
            // Gives empty display text for this object.
            return "";
        }
    }

    /// <summary>
    /// Adapts an AppearanceObject to IEditableFontOwner so EditableFont can get and set its Font.
    /// </summary>
    class AppearanceFontOwner : IEditableFontOwner
    {
        private AppearanceObject m_pAppearance;

        public AppearanceFontOwner(AppearanceObject pAppearance)
        {
            m_pAppearance = pAppearance;
        }

        public Font Font
        {
            get { return m_pAppearance.Font; }
            set { m_pAppearance.Font = value; }
        }
    }
}
