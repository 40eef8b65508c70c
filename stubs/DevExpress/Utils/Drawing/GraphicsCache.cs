// Stand-in for the DevExpress.Utils.Drawing types that 003 WeltaNex uses (own code, written from its callers).
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Draws on a Graphics for custom cell painting.</summary>
    public class GraphicsCache
    {
        private readonly Graphics m_pGraphics;

        public GraphicsCache(Graphics pGraphics)
        {
            m_pGraphics = pGraphics;
        }

        public Graphics Graphics
        {
            get { return m_pGraphics; }
        }

        public void DrawString(string sText, Font pFont, Brush pBrush, Rectangle pBounds, StringFormat pFormat)
        {
            m_pGraphics.DrawString(sText, pFont, pBrush, pBounds, pFormat);
        }

        public void FillRectangle(Brush pBrush, Rectangle pBounds)
        {
            m_pGraphics.FillRectangle(pBrush, pBounds);
        }
    }
}
