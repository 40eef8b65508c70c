/*
 * One colouring rule for a pivot cell. The sign of nCondition picks the test: negative means value
 * below the threshold, zero means equal to it, and positive means above it. Draw fills the
 * background and then draws the text in their colours when the test holds, sets Handled, and
 * reports Handled back to the caller. A colour left at its default is skipped, so a rule can
 * colour just one of the two layers.
 */
namespace WeltaNex.Controls
{
    internal class CustomPivotCellDrawerCondition
    {
        private System.Drawing.Color m_pBackColor;
        private int m_nCondition;
        private System.Drawing.Color m_pForeColor;
        private int m_nValue;

        /// <summary>
        /// Only one colour is set. The other keeps the default Color, whose IsEmpty is true, so
        /// that layer is never drawn.
        /// </summary>
        public CustomPivotCellDrawerCondition(int nCondition, int nValue, System.Drawing.Color pColor, bool bForeColor)
        {
            m_nCondition = nCondition;
            m_nValue = nValue;

            if (bForeColor)
            {
                m_pForeColor = pColor;
            }
            else
            {
                m_pBackColor = pColor;
            }
        }

        public CustomPivotCellDrawerCondition(int nCondition, int nValue, System.Drawing.Color pBackColor, System.Drawing.Color pForeColor)
        {
            m_nCondition = nCondition;
            m_nValue = nValue;
            m_pBackColor = pBackColor;
            m_pForeColor = pForeColor;
        }

        public bool Draw(DevExpress.XtraPivotGrid.PivotCustomDrawCellEventArgs e, int p)
        {
            // The background is drawn before the text so the fill does not cover the text.
            DrawBackground(e, p);
            DrawForeground(e, p);
            return e.Handled;
        }

        private void DrawBackground(DevExpress.XtraPivotGrid.PivotCustomDrawCellEventArgs e, int p)
        {
            // IsEmpty is true only for the default Color value, so named colours such as Black
            // still count as set.
            if (m_pBackColor.IsEmpty == false)
            {
                // Example: condition -1, threshold 100000 and p 99999 gives 99999 < 100000, so the
                // cell is filled.
                if (m_nCondition < 0 && p < m_nValue)
                {
                    e.GraphicsCache.FillRectangle(new System.Drawing.SolidBrush(m_pBackColor), e.Bounds);
                    e.Handled = true;
                }
                else if (m_nCondition == 0 && p == m_nValue)
                {
                    e.GraphicsCache.FillRectangle(new System.Drawing.SolidBrush(m_pBackColor), e.Bounds);
                    e.Handled = true;
                }
                else if (m_nCondition > 0 && p > m_nValue)
                {
                    e.GraphicsCache.FillRectangle(new System.Drawing.SolidBrush(m_pBackColor), e.Bounds);
                    e.Handled = true;
                }
            }
        }

        private void DrawForeground(DevExpress.XtraPivotGrid.PivotCustomDrawCellEventArgs e, int p)
        {
            if (m_pForeColor.IsEmpty == false)
            {
                if (m_nCondition < 0 && p < m_nValue)
                {
                    // Draws the cell's display text with the cell's own font and string format,
                    // changing only the brush colour.
                    e.GraphicsCache.DrawString(e.DisplayText, e.Appearance.Font, new System.Drawing.SolidBrush(m_pForeColor), e.Bounds, e.Appearance.GetStringFormat());
                    e.Handled = true;
                }
                else if (m_nCondition == 0 && p == m_nValue)
                {
                    e.GraphicsCache.DrawString(e.DisplayText, e.Appearance.Font, new System.Drawing.SolidBrush(m_pForeColor), e.Bounds, e.Appearance.GetStringFormat());
                    e.Handled = true;
                }
                else if (m_nCondition > 0 && p > m_nValue)
                {
                    e.GraphicsCache.DrawString(e.DisplayText, e.Appearance.Font, new System.Drawing.SolidBrush(m_pForeColor), e.Bounds, e.Appearance.GetStringFormat());
                    e.Handled = true;
                }
            }
        }
    }
}
