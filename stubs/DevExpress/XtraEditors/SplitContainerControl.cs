// Stand-in for the DevExpress.XtraEditors types that 003 WeltaNex uses (own code, written from its callers).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>Two panels side by side (Horizontal) or one above the other, with a splitter between them that the mouse drags.</summary>
    public class SplitContainerControl : Control, ISupportInitialize
    {
        private const int SplitterWidth = 5;

        private readonly SplitGroupPanel m_pPanel1 = new SplitGroupPanel();
        private readonly SplitGroupPanel m_pPanel2 = new SplitGroupPanel();
        private SplitPanelVisibility m_nPanelVisibility = SplitPanelVisibility.Both;
        private SplitFixedPanel m_nFixedPanel = SplitFixedPanel.Panel1;
        private bool m_bHorizontal = true;
        private int m_nSplitterPosition = 100;
        private bool m_bDragging;

        public SplitContainerControl()
        {
            Controls.Add(m_pPanel1);
            Controls.Add(m_pPanel2);
        }

        public SplitGroupPanel Panel1
        {
            get { return m_pPanel1; }
        }

        public SplitGroupPanel Panel2
        {
            get { return m_pPanel2; }
        }

        /// <summary>Which panel keeps its size when the control is resized; SplitterPosition is its size.</summary>
        public SplitFixedPanel FixedPanel
        {
            get { return m_nFixedPanel; }
            set { m_nFixedPanel = value; PerformLayout(); }
        }

        /// <summary>True: the panels stand side by side; false: one above the other.</summary>
        public bool Horizontal
        {
            get { return m_bHorizontal; }
            set { m_bHorizontal = value; PerformLayout(); }
        }

        public int SplitterPosition
        {
            get { return m_nSplitterPosition; }
            set { m_nSplitterPosition = Math.Max(0, value); PerformLayout(); }
        }

        public SplitPanelVisibility PanelVisibility
        {
            get { return m_nPanelVisibility; }
            set { m_nPanelVisibility = value; PerformLayout(); }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            Rectangle pArea = ClientRectangle;
            m_pPanel1.Visible = m_nPanelVisibility != SplitPanelVisibility.Panel2;
            m_pPanel2.Visible = m_nPanelVisibility != SplitPanelVisibility.Panel1;

            if (m_nPanelVisibility == SplitPanelVisibility.Panel1)
            {
                m_pPanel1.Bounds = pArea;
                return;
            }

            if (m_nPanelVisibility == SplitPanelVisibility.Panel2)
            {
                m_pPanel2.Bounds = pArea;
                return;
            }

            int nTotal = m_bHorizontal ? pArea.Width : pArea.Height;
            int nFixed = Math.Min(m_nSplitterPosition, Math.Max(0, nTotal - SplitterWidth));
            // SplitFixedPanel.None is handled like Panel1 here, so Panel1 keeps its size when the
            // control is resized; in DevExpress, None makes both panels grow and shrink in
            // proportion.
            int nFirst = m_nFixedPanel == SplitFixedPanel.Panel2 ? nTotal - SplitterWidth - nFixed : nFixed;
            nFirst = Math.Max(0, nFirst);
            int nSecond = Math.Max(0, nTotal - SplitterWidth - nFirst);

            if (m_bHorizontal)
            {
                m_pPanel1.Bounds = new Rectangle(pArea.Left, pArea.Top, nFirst, pArea.Height);
                m_pPanel2.Bounds = new Rectangle(pArea.Left + nFirst + SplitterWidth, pArea.Top, nSecond, pArea.Height);
            }
            else
            {
                m_pPanel1.Bounds = new Rectangle(pArea.Left, pArea.Top, pArea.Width, nFirst);
                m_pPanel2.Bounds = new Rectangle(pArea.Left, pArea.Top + nFirst + SplitterWidth, pArea.Width, nSecond);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            m_bDragging = m_nPanelVisibility == SplitPanelVisibility.Both && e.Button == MouseButtons.Left;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_nPanelVisibility == SplitPanelVisibility.Both)
            {
                Cursor = m_bHorizontal ? Cursors.VSplit : Cursors.HSplit;
            }

            if (m_bDragging)
            {
                int nPos = m_bHorizontal ? e.X : e.Y;
                int nTotal = m_bHorizontal ? ClientSize.Width : ClientSize.Height;
                SplitterPosition = m_nFixedPanel == SplitFixedPanel.Panel2 ? nTotal - nPos - SplitterWidth / 2 : nPos - SplitterWidth / 2;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            m_bDragging = false;
        }
    }

    /// <summary>One panel of a SplitContainerControl.</summary>
    public class SplitGroupPanel : Panel
    {
        private BorderStyles m_nBorderStyle = BorderStyles.Default;

        public new BorderStyles BorderStyle
        {
            get { return m_nBorderStyle; }
            set
            {
                m_nBorderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }

    /// <summary>The panel whose size stays fixed.</summary>
    public enum SplitFixedPanel
    {
        None = 0,
        Panel1 = 1,
        Panel2 = 2
    }

    /// <summary>Which panels of a SplitContainerControl are shown.</summary>
    public enum SplitPanelVisibility
    {
        Both = 0,
        Panel1 = 1,
        Panel2 = 2
    }
}
