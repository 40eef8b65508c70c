/*
 * Wraps a chart GridLines object for property editing, passing colors and visibility straight
 * through and turning the visibility flags into strings and back with TrueFalse. The major and
 * minor line styles are wrapped in EditableLineStyle objects that are created on first access and
 * then reused.
 */
using System.Xml.Serialization;


using System.Drawing;
using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditableGridLines : EditableObjectBase
  {
    public EditableGridLines(GridLines pGridLines) : base("EditableString")
    {
      m_pGridLines = pGridLines;
    }

    public Color Color
    {
      get { return (m_pGridLines.Color); }
      set { m_pGridLines.Color = value; }
    }

    public EditableLineStyle LineStyle
    {
      get
      {
        // Created once and kept, so every later get returns the same wrapper around the LineStyle
        // read at that first access.
        if (m_pLineStyle == null)
          m_pLineStyle = new EditableLineStyle(m_pGridLines.LineStyle);
        return (m_pLineStyle);
      }
    }

    public Color MinorColor
    {
      get { return (m_pGridLines.MinorColor); }
      set { m_pGridLines.MinorColor = value; }
    }

    public EditableLineStyle MinorLineStyle
    {
      get
      {
        if (m_pMinorLineStyle == null)
          m_pMinorLineStyle = new EditableLineStyle(m_pGridLines.MinorLineStyle);
        return (m_pMinorLineStyle);
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string MinorVisible
    {
      get { return (TrueFalse(m_pGridLines.MinorVisible)); }
      set { m_pGridLines.MinorVisible = TrueFalse(value); }
    }

    public override string ToString()
    {
      // An empty string gives this object no summary text of its own.
      return ("");
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Visible
    {
      get { return (TrueFalse(m_pGridLines.Visible)); }
      set { m_pGridLines.Visible = TrueFalse(value); }
    }

    private GridLines m_pGridLines;
    private EditableLineStyle m_pLineStyle;
    private EditableLineStyle m_pMinorLineStyle;
  }
}
