/*
 * Combo box that draws each item as an image from an ImageList followed by its text. It also holds
 * back selection-change events when the index has not really changed. The index is recorded on
 * drop-down and key-down and compared in both change handlers, so a selection that ends on the
 * same item raises no event. An item that is not an IComboBoxImageItem, or any failure while
 * drawing, falls back to drawing the combo's Text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WeltaNex.Interfaces;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
  /// <summary>
  ///   Represents a combobox that can show images.
  /// </summary>
  internal class ComboBoxEx : ComboBox
  {
    /// <summary>
    /// -1 means no index has been recorded yet. It is set on drop-down and key-down and after each
    /// SelectedIndexChanged that is raised.
    /// </summary>
    private int m_nSelectedIndex = -1;
    private ImageList m_pImageList;

    /// <summary>
    ///   Gets or sets the imagelist to be used to show images in the combo box.
    /// </summary>
    public ImageList ImageList
    {
      get
      {
        return m_pImageList;
      }
      set
      {
        m_pImageList = value;
      }
    }
    
    /// <summary>
    ///   Handles the DropDown event.
    /// </summary>
    protected override void OnDropDown(EventArgs e)
    {
      m_nSelectedIndex = this.SelectedIndex;

      base.OnDropDown(e);
    }
    
    /// <summary>
    ///   Handles the DrawItem event.
    /// </summary>
    protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs ea)
    {
      IComboBoxImageItem pItem = null;
      Brush pBackgroundBrush = null;
      Brush pTextBrush = null;
      Rectangle pRectangle = ea.Bounds;
      Size pItemSize;
      SizeF pSize;
      float fTextOffset = 0;
      int nIndex = -1;

      if ((ea.State & DrawItemState.Disabled) == DrawItemState.Disabled)
      {
        pBackgroundBrush = SystemBrushes.Control;
        pTextBrush = SystemBrushes.GrayText;
      }
      else
      {
        pBackgroundBrush = SystemBrushes.Window;
        pTextBrush = SystemBrushes.WindowText;
      }

      try
      {
        // Draw background
        ea.Graphics.FillRectangle(pBackgroundBrush, pRectangle);

        // Draw focus rectangle
        if ((ea.State & DrawItemState.NoFocusRect) != DrawItemState.NoFocusRect)
        {
          ea.DrawFocusRectangle();
        }

        // ea.Index is -1 when no item is being drawn, so this indexer throws and the catch draws
        // the combo's Text instead.
        pItem = this.Items[ea.Index] as IComboBoxImageItem;

        if (pItem == null)
        {
          // Items that are not IComboBoxImageItem go through the catch fallback.
          throw new InfoException();
        }

        // Draw image
        if (pItem.Image != -1 && m_pImageList != null)
        {
          if (pItem.Image >= 0 && pItem.Image < m_pImageList.Images.Count)
          {
            nIndex = pItem.Image;
          }
        }

        if (nIndex != -1)
        {
          pItemSize = m_pImageList.ImageSize;
          pSize = ea.Graphics.MeasureString(pItem.Text, ea.Font);

          // Centres the text vertically. A 20-pixel row with 14-pixel text gives an offset of 3,
          // and text taller than the row is clamped to 0.
          fTextOffset = (pRectangle.Height - pSize.Height) / 2;

          if (fTextOffset < 0)
          {
            fTextOffset = 0;
          }

          m_pImageList.Draw(ea.Graphics, pRectangle.Left, pRectangle.Top, nIndex);
          // The text starts just after the image width, on the same top edge.
          ea.Graphics.DrawString(pItem.Text, ea.Font, pTextBrush, pRectangle.Left + pItemSize.Width, pRectangle.Top + fTextOffset);
        }
        else
        {
          ea.Graphics.DrawString(pItem.Text, ea.Font, pTextBrush, pRectangle.Left, pRectangle.Top);
        }
      }
      catch
      {
        ea.Graphics.DrawString(this.Text, ea.Font, pTextBrush, pRectangle.Left, pRectangle.Top);
      }

      // The base handler runs after the custom drawing, whether or not the fallback was used.
      base.OnDrawItem(ea);
    }

    /// <summary>
    ///   Handles the KeyDown event.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      m_nSelectedIndex = this.SelectedIndex;

      base.OnKeyDown(e);
    }

    /// <summary>
    ///   Handles the SelectedIndexChanged event.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      // The event is raised only when the index differs from the recorded one, and then the new
      // index is recorded. For example, choosing item 2 when 2 was recorded raises nothing.
      if (m_nSelectedIndex != SelectedIndex)
      {
        base.OnSelectedIndexChanged(e);

        m_nSelectedIndex = this.SelectedIndex;
      }
    }

    /// <summary>
    ///   Handles the SelectedValueChanged event.
    /// </summary>
    protected override void OnSelectedValueChanged(EventArgs e)
    {
      // Compares against the recorded index but never updates it. Only OnSelectedIndexChanged and
      // the drop-down and key-down handlers change it.
      if (m_nSelectedIndex != this.SelectedIndex)
      {
        base.OnSelectedValueChanged(e);
      }
    }

    /// <summary>
    ///   Refreshes the text of the combobox.
    /// </summary>
    public void RefreshText()
    {
      // Redraws only when an item is selected, so a changed item text shows in the edit portion.
      if (this.SelectedIndex != -1)
      {
        this.RefreshItem(this.SelectedIndex);
      }
    }
  }
}
