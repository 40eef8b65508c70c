/*
 * Exposes the font of an IEditableFontOwner as separate editable properties, each read from the
 * owner's current Font on every get. A System.Drawing Font cannot be changed in place, so every
 * setter builds a new Font from the current one with one part changed and assigns it back through
 * the owner. Style flags travel as strings through TrueFalse and TrueFalseConverter, and a bad
 * family name or size comes out as an InfoException.
 */
using System;
using System.Xml.Serialization;

using System.Drawing;

using WeltaNex.Utils;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal sealed class EditableFont : EditableObjectBase
  {
    /// <summary>
    /// Only the owner is kept and no font is cached, so changes made elsewhere to the owner's font
    /// show up on the next get.
    /// </summary>
    public EditableFont(IEditableFontOwner pOwner) : base("EditableString")
    {
      m_pOwner = pOwner;
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Bold
    {
      get { return (TrueFalse(m_pOwner.Font.Bold)); }
      set
      {
        Font pFont = m_pOwner.Font;
        FontStyle pFontStyle = pFont.Style;
        // Only the Bold bit is set or cleared, so the other flags survive; for example
        // Italic|Underline with Bold turned on becomes Bold|Italic|Underline.
        if (TrueFalse(value))
          pFontStyle |= FontStyle.Bold;
        else
          pFontStyle &= ~FontStyle.Bold;
        // This Font constructor keeps the family, size and unit of the old font and swaps only the
        // style.
        m_pOwner.Font = new Font(pFont, pFontStyle);
      }
    }

    [System.ComponentModel.TypeConverter(typeof(WeltaNex.Converters.FontConverter))]
    public string FontFamily
    {
      get { return (m_pOwner.Font.FontFamily.Name); }
      set
      {
        try
        {
          Font pFont = m_pOwner.Font;
          // The style is carried over, so changing the family keeps bold, italic, strikeout
          // and underline.
          m_pOwner.Font = new Font(new FontFamily(value), pFont.Size, pFont.Style, pFont.Unit);
        }
        catch (Exception pException)
        {
          // An unknown family name makes the FontFamily constructor throw; the cause is logged and
          // an InfoException is thrown in its place.
          Jalvedor.DebugPrint(pException);
          throw new InfoException();
        }
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Italic
    {
      get { return (TrueFalse(m_pOwner.Font.Italic)); }
      set
      {
        Font pFont = m_pOwner.Font;
        FontStyle pFontStyle = pFont.Style;
        if (TrueFalse(value))
          pFontStyle |= FontStyle.Italic;
        else
          pFontStyle &= ~FontStyle.Italic;
        m_pOwner.Font = new Font(pFont, pFontStyle);
      }
    }

    public float Size
    {
      get { return (m_pOwner.Font.Size); }
      set
      {
        try
        {
          Font pFont = m_pOwner.Font;
          // The style is carried over here too, and a size the Font constructor rejects,
          // such as zero, is reported as an InfoException.
          m_pOwner.Font = new Font(pFont.FontFamily, value, pFont.Style, pFont.Unit);
        }
        catch (Exception pException)
        {
          Jalvedor.DebugPrint(pException);
          throw new InfoException();
        }
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Strikeout
    {
      get { return (TrueFalse(m_pOwner.Font.Strikeout)); }
      set
      {
        Font pFont = m_pOwner.Font;
        FontStyle pFontStyle = pFont.Style;
        if (TrueFalse(value))
          pFontStyle |= FontStyle.Strikeout;
        else
          pFontStyle &= ~FontStyle.Strikeout;
        m_pOwner.Font = new Font(pFont, pFontStyle);
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Underline
    {
      get { return (TrueFalse(m_pOwner.Font.Underline)); }
      set
      {
        Font pFont = m_pOwner.Font;
        FontStyle pFontStyle = pFont.Style;
        if (TrueFalse(value))
          pFontStyle |= FontStyle.Underline;
        else
          pFontStyle &= ~FontStyle.Underline;
        m_pOwner.Font = new Font(pFont, pFontStyle);
      }
    }

    public GraphicsUnit Unit
    {
      get { return (m_pOwner.Font.Unit); }
      set
      {
        Font pFont = m_pOwner.Font;
        // Size, family and style are carried over unchanged, so a 12 point font switched to Pixel
        // becomes 12 pixels rather than being converted.
        m_pOwner.Font = new Font(pFont.FontFamily, pFont.Size, pFont.Style, value);
      }
    }
    
    public override string ToString()
    {
      // Units outside the listed cases, such as Display, leave the suffix empty.
      string sUnit = "";
      switch (m_pOwner.Font.Unit)
      {
        case GraphicsUnit.Document:
          sUnit = "doc";
          break;
        case GraphicsUnit.Inch:
          sUnit = "in";
          break;
        case GraphicsUnit.Millimeter:
          sUnit = "mm";
          break;
        case GraphicsUnit.Pixel:
          sUnit = "px";
          break;
        case GraphicsUnit.Point:
          sUnit = "pt";
          break;
        case GraphicsUnit.World:
          sUnit = "world";
          break;
      }
      // Size shows at most two decimals, so Arial at 8.25 points gives "Arial; 8.25pt" and at 10
      // points gives "Arial; 10pt".
      return string.Format("{0}; {1:0.##}{2}", m_pOwner.Font.Name, m_pOwner.Font.Size, sUnit);
    }

    private IEditableFontOwner m_pOwner;
  }
}
