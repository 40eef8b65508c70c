// Stand-in for the DevExpress.XtraEditors types that 003 WeltaNex uses (own code, written from its callers).
using System;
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
        private readonly FlowLayoutPanel m_pButtonPanel = new FlowLayoutPanel();

        public event ButtonPressedEventHandler ButtonClick;

        public ButtonEdit()
        {
            m_pTextBox.Dock = DockStyle.Fill;
            m_pTextBox.TextChanged += (sender, e) => base.Text = m_pTextBox.Text;
            m_pButtonPanel.Dock = DockStyle.Right;
            m_pButtonPanel.AutoSize = true;
            m_pButtonPanel.WrapContents = false;
            m_pButtonPanel.Margin = Padding.Empty;
            Controls.Add(m_pTextBox);
            Controls.Add(m_pButtonPanel);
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
            m_pTextBox.ReadOnly = m_pProperties.ReadOnly || m_pProperties.TextEditStyle == TextEditStyles.DisableTextEditor;
            if (m_pProperties.Appearance.Font != null)
            {
                m_pTextBox.Font = m_pProperties.Appearance.Font;
            }

            m_pButtonPanel.Controls.Clear();
            foreach (EditorButton pEditorButton in m_pProperties.Buttons)
            {
                EditorButton pThis = pEditorButton;
                Button pButton = new Button();
                pButton.Text = string.IsNullOrEmpty(pEditorButton.Caption) ? "..." : pEditorButton.Caption;
                pButton.Width = 24;
                pButton.Height = Math.Max(m_pTextBox.PreferredHeight, 20);
                pButton.Margin = Padding.Empty;
                pButton.Click += (sender, e) => OnButtonClick(new ButtonPressedEventArgs(pThis));
                m_pButtonPanel.Controls.Add(pButton);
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
