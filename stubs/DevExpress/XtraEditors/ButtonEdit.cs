// Stand-in for the DevExpress.XtraEditors types that 003 WeltaNex uses (own code, written from its callers).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A text box with buttons at its right; a click on a button raises ButtonClick.</summary>
    public class ButtonEdit : Control
    {
        private readonly RepositoryItemButtonEdit m_pProperties = new RepositoryItemButtonEdit();
        private readonly TextBox m_pTextBox = new TextBox();
        private readonly List<Button> m_oButtons = new List<Button>();

        public event ButtonPressedEventHandler ButtonClick;

        public ButtonEdit()
        {
            m_pTextBox.Dock = DockStyle.Fill;
            m_pTextBox.TextChanged += (sender, e) => base.Text = m_pTextBox.Text;
            Controls.Add(m_pTextBox);
            m_pProperties.Changed += OnPropertiesChanged;
        }

        public RepositoryItemButtonEdit Properties
        {
            get { return m_pProperties; }
        }

        public override string Text
        {
            get { return m_pTextBox.Text; }
            set { m_pTextBox.Text = value; base.Text = value; }
        }

        private void OnPropertiesChanged(object sender, EventArgs e)
        {
            // HideTextEditor leaves the text box shown and editable here; DevExpress hides the
            // text area and shows only the buttons.
            m_pTextBox.ReadOnly = m_pProperties.ReadOnly || m_pProperties.TextEditStyle == TextEditStyles.DisableTextEditor;
            if (m_pProperties.Appearance.Font != null)
            {
                m_pTextBox.Font = m_pProperties.Appearance.Font;
            }

            foreach (Button pOld in m_oButtons)
            {
                Controls.Remove(pOld);
                pOld.Dispose();
            }

            m_oButtons.Clear();
            // Properties.Buttons starts empty, so a new editor shows no button; a DevExpress
            // ButtonEdit starts with one ellipsis button.
            foreach (EditorButton pEditorButton in m_pProperties.Buttons)
            {
                EditorButton pThis = pEditorButton;
                Button pButton = new Button();
                pButton.Text = string.IsNullOrEmpty(pEditorButton.Caption) ? "..." : pEditorButton.Caption;
                pButton.Width = 24;
                pButton.Dock = DockStyle.Right;
                pButton.Click += (sender, e) => OnButtonClick(new ButtonPressedEventArgs(pThis));
                m_oButtons.Add(pButton);
                Controls.Add(pButton);
            }
        }

        protected virtual void OnButtonClick(ButtonPressedEventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(this, e);
            }
        }
    }
}
