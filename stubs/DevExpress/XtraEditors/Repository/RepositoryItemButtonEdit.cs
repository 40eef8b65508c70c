// Stand-in for the DevExpress.XtraEditors.Repository types that 003 WeltaNex uses (own code, written from its callers).
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a ButtonEdit; the editor applies them when initialization ends.</summary>
    public class RepositoryItemButtonEdit : ISupportInitialize
    {
        private readonly AppearanceObject m_pAppearance = new AppearanceObject();
        private readonly EditorButtonCollection m_pButtons = new EditorButtonCollection();
        private bool m_bReadOnly;
        private TextEditStyles m_nTextEditStyle = TextEditStyles.Standard;

        internal event EventHandler Changed;

        public RepositoryItemButtonEdit()
        {
            m_pButtons.Changed += (sender, e) => OnChanged();
        }

        public bool AllowFocused { get; set; } = true;

        public AppearanceObject Appearance
        {
            get { return m_pAppearance; }
        }

        /// <summary>
        /// Stored only: ButtonEdit here never reads BorderStyle, ButtonsStyle or AllowFocused,
        /// while in DevExpress they set the borders, button look and focusing.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }

        public EditorButtonCollection Buttons
        {
            get { return m_pButtons; }
        }

        public BorderStyles ButtonsStyle { get; set; }

        public bool ReadOnly
        {
            get { return m_bReadOnly; }
            set { m_bReadOnly = value; OnChanged(); }
        }

        public TextEditStyles TextEditStyle
        {
            get { return m_nTextEditStyle; }
            set { m_nTextEditStyle = value; OnChanged(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }
}
