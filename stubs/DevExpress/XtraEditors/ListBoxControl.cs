// Stand-in for the DevExpress.XtraEditors types that 003 WeltaNex uses (own code, written from its callers).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A list of items, each shown by its ToString() and painted anew on every Refresh, so edited items show their new text.</summary>
    public class ListBoxControl : Control, ISupportInitialize
    {
        private readonly ArrayList m_pItems = new ArrayList();
        private readonly AppearanceObject m_pAppearance = new AppearanceObject();
        private int m_nSelectedIndex = -1;
        private int m_nUpdateCount;

        public event EventHandler SelectedIndexChanged;

        public ListBoxControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Adding or removing items here neither repaints the control nor adjusts the selection;
        /// the DevExpress item collection updates the control itself when it changes.
        /// </summary>
        public ArrayList Items
        {
            get { return m_pItems; }
        }

        public AppearanceObject Appearance
        {
            get { return m_pAppearance; }
        }

        public int SelectedIndex
        {
            get { return m_nSelectedIndex < m_pItems.Count ? m_nSelectedIndex : -1; }
            set
            {
                int nIndex = value >= 0 && value < m_pItems.Count ? value : -1;
                if (nIndex != m_nSelectedIndex)
                {
                    m_nSelectedIndex = nIndex;
                    Invalidate();
                    OnSelectedIndexChanged(EventArgs.Empty);
                }
            }
        }

        public object SelectedItem
        {
            get { return SelectedIndex >= 0 ? m_pItems[SelectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : m_pItems.IndexOf(value); }
        }

        public void BeginUpdate()
        {
            m_nUpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_nUpdateCount > 0 && --m_nUpdateCount == 0)
            {
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private int ItemHeight
        {
            get { return (m_pAppearance.Font ?? Font).Height + 4; }
        }

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // Rows are counted from the top edge with no scroll offset, and this stub has no
            // scroll bar, so items below the visible height can neither be seen nor clicked; the
            // DevExpress list box scrolls to reach them.
            int nIndex = e.Y / ItemHeight;
            if (nIndex < m_pItems.Count)
            {
                SelectedIndex = nIndex;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Down && SelectedIndex < m_pItems.Count - 1)
            {
                SelectedIndex = SelectedIndex + 1;
            }
            else if (e.KeyCode == Keys.Up && SelectedIndex > 0)
            {
                SelectedIndex = SelectedIndex - 1;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (m_nUpdateCount > 0)
            {
                return;
            }

            Font pFont = m_pAppearance.Font ?? Font;
            int nHeight = ItemHeight;
            for (int i = 0; i < m_pItems.Count; i++)
            {
                Rectangle pBounds = new Rectangle(0, i * nHeight, ClientSize.Width, nHeight);
                bool bSelected = i == SelectedIndex;
                if (bSelected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, pBounds);
                }

                TextRenderer.DrawText(e.Graphics, Convert.ToString(m_pItems[i]), pFont, pBounds,
                    bSelected ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }

            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }
    }
}
