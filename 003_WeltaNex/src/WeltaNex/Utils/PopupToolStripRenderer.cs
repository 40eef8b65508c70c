using System;
using System.Windows.Forms;

namespace WeltaNex.Utils
{
  /// <summary>
  /// Renderer that hands nearly all drawing to a ToolStripProfessionalRenderer. It changes three
  /// things: it enlarges the background rectangle, draws no border, and draws its own dotted grip.
  /// The inner renderer is a static field, so each new instance replaces the renderer shared by all
  /// instances.
  /// </summary>
  public class PopupToolStripRenderer : ToolStripRenderer
  {
    private ProfessionalColorTable m_pColorTable;
    /// <summary>
    /// Static and shared; each constructor call overwrites it.
    /// </summary>
    private static ToolStripRenderer m_pRenderer;

    public PopupToolStripRenderer()
    {
      m_pColorTable = new ProfessionalColorTable();
      m_pRenderer = new ToolStripProfessionalRenderer();
    }

    protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
    {
      // The rectangle starts at (-10, -3), not at the affected bounds' origin, and is 20 wider and
      // 6 taller, so a 100 by 30 strip gets (-10, -3, 120, 36) and the background runs past every
      // edge.
      ToolStripRenderEventArgs pEvent = new ToolStripRenderEventArgs(
        e.Graphics, e.ToolStrip, new System.Drawing.Rectangle(-10, -3, e.AffectedBounds.Width + 20, e.AffectedBounds.Height + 6), e.BackColor);
      m_pRenderer.DrawToolStripBackground(pEvent);
    }

    /// <summary>
    /// Empty so that no border is drawn.
    /// </summary>
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
    }

    protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
    {
      if (m_pRenderer is System.Windows.Forms.ToolStripSystemRenderer) {
        System.Drawing.Pen oPen = new System.Drawing.Pen(System.Drawing.SystemColors.InactiveBorder);
        // A vertical line centred in the item, inset 1 pixel at the top and 2 at the bottom.
        Int32 cnFixedLeft = e.Item.ContentRectangle.Left + (e.Item.ContentRectangle.Width / 2);
        e.Graphics.DrawLine(oPen, cnFixedLeft, e.Item.ContentRectangle.Top + 1, cnFixedLeft, e.Item.ContentRectangle.Bottom - 2);
        oPen.Dispose();
      } else
        m_pRenderer.DrawSeparator(e);
    }

    protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
    {
      if (m_pRenderer is System.Windows.Forms.ToolStripProfessionalRenderer)
      {
        System.Drawing.Rectangle oGripRectangle;

        // A hidden grip draws nothing.
        if (e.GripStyle == ToolStripGripStyle.Hidden)
          return;

        using (System.Drawing.Brush oBrush = new System.Drawing.SolidBrush(m_pColorTable.GripLight))
        {
          // Light 2 by 2 dots start 6 pixels below the top, one every 4 pixels, while gY is below
          // Height minus 11; a height of 25 gives 4 dots, at gY 0, 4, 8 and 12.
          oGripRectangle = new System.Drawing.Rectangle(e.GripBounds.Left, e.GripBounds.Top + 6, 2, 2);

          for (Int32 gY = 0; gY < e.GripBounds.Height - 11; gY += 4)
          {
            e.Graphics.FillRectangle(oBrush, oGripRectangle);
            oGripRectangle.Offset(0, 4);
          }
        }

        using (System.Drawing.Brush oBrush = new System.Drawing.SolidBrush(m_pColorTable.GripDark))
        {
          // Dark dots are drawn second, shifted one pixel left and up, so they cover part of each
          // light dot and leave its lower-right pixels as a highlight.
          oGripRectangle = new System.Drawing.Rectangle(e.GripBounds.Left - 1, e.GripBounds.Top + 5, 2, 2);

          for (Int32 gY = 0; gY < e.GripBounds.Height - 11; gY += 4)
          {
            e.Graphics.FillRectangle(oBrush, oGripRectangle);
            oGripRectangle.Offset(0, 4);
          }
        }
      }
      else
        m_pRenderer.DrawGrip(e);
    }

    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
      // This and the remaining overrides forward the event unchanged to the shared renderer.
      m_pRenderer.DrawButtonBackground(e);
    }

    protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawDropDownButtonBackground(e);
    }

    protected override void OnRenderItemBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawItemBackground(e);
    }

    protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
    {
      m_pRenderer.DrawItemCheck(e);
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
      m_pRenderer.DrawItemText(e);
    }

    protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
    {
      m_pRenderer.DrawItemImage(e);
    }

    protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
    {
      m_pRenderer.DrawArrow(e);
    }

    protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
    {
      m_pRenderer.DrawImageMargin(e);
    }

    protected override void OnRenderLabelBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawLabelBackground(e);
    }

    protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawMenuItemBackground(e);
    }

    protected override void OnRenderOverflowButtonBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawOverflowButtonBackground(e);
    }

    protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
    {
      // DrawSplitButton draws the whole split button, not just its background.
      m_pRenderer.DrawSplitButton(e);
    }

    protected override void OnRenderStatusStripSizingGrip(ToolStripRenderEventArgs e)
    {
      m_pRenderer.DrawStatusStripSizingGrip(e);
    }

    protected override void OnRenderToolStripContentPanelBackground(ToolStripContentPanelRenderEventArgs e)
    {
      m_pRenderer.DrawToolStripContentPanelBackground(e);
    }

    protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
    {
      m_pRenderer.DrawToolStripPanelBackground(e);
    }

    protected override void OnRenderToolStripStatusLabelBackground(ToolStripItemRenderEventArgs e)
    {
      m_pRenderer.DrawToolStripStatusLabelBackground(e);
    }
  }
}
