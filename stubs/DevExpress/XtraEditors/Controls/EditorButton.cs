// Stand-in for the DevExpress.XtraEditors.Controls types that 003 WeltaNex uses (own code, written from its callers).
using System;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A button of a ButtonEdit.</summary>
    public class EditorButton
    {
        public string Caption { get; set; } = "";
    }

    /// <summary>The buttons of a ButtonEdit.</summary>
    public class EditorButtonCollection : List<EditorButton>
    {
        internal event EventHandler Changed;

        public new void AddRange(IEnumerable<EditorButton> pButtons)
        {
            base.AddRange(pButtons);
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Tells which button of a ButtonEdit was pressed.</summary>
    public class ButtonPressedEventArgs : EventArgs
    {
        private readonly EditorButton m_pButton;

        public ButtonPressedEventArgs(EditorButton pButton)
        {
            m_pButton = pButton;
        }

        public EditorButton Button
        {
            get { return m_pButton; }
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>Border styles of editors.</summary>
    public enum BorderStyles
    {
        Default = 0,
        NoBorder = 1,
        Simple = 2,
        Flat = 3,
        HotFlat = 4,
        UltraFlat = 5,
        Style3D = 6,
        Office2003 = 7
    }

    /// <summary>Whether the text of an editor can be typed in.</summary>
    public enum TextEditStyles
    {
        Standard = 0,
        DisableTextEditor = 1,
        HideTextEditor = 2
    }
}
