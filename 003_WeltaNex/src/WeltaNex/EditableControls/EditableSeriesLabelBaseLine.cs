/*
 * Edits the label connector lines of several chart series as one: each getter reads the first
 * series and each setter applies the value to every series in the array. Line style travels as
 * text through DashStyleConverter and visibility through TrueFalse.
 */
using System.Text;

using System.Drawing;
using DevExpress.XtraCharts;
using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditableSeriesLabelBaseLine : EditableObjectBase
  {
    /// <summary>
    /// The array reference is stored as given and must hold at least one series, because every
    /// getter reads index 0.
    /// </summary>
    public EditableSeriesLabelBaseLine(Series[] pSeries) : base("EditableString")
    {
      m_pSeries = pSeries;
    }

    public Color Color
    {
      get { return (m_pSeries[0].Label.LineColor); }
      set
      {
        foreach (Series pSeries in m_pSeries)
        {
          pSeries.Label.LineColor = value;
        }
      }
    }

    public int LineLength
    {
      get { return (m_pSeries[0].Label.LineLength); }
      set
      {
        foreach (Series pSeries in m_pSeries)
        {
          pSeries.Label.LineLength = value;
        }
      }
    }

    [System.ComponentModel.TypeConverter(typeof(DashStyleConverter))]
    public string LineStyle
    {
      get { return (DashStyleConverter.GetString(m_pSeries[0].Label.LineStyle.DashStyle)); }
      set
      {
        // The text is converted once before the loop, so every series gets the same DashStyle
        // value.
        DashStyle nStyle = DashStyleConverter.GetValue(value);
        foreach (Series pSeries in m_pSeries)
        {
          pSeries.Label.LineStyle.DashStyle = nStyle;
        }
      }
    }

    public int LineThickness
    {
      get { return (m_pSeries[0].Label.LineStyle.Thickness); }
      set
      {
        foreach (Series pSeries in m_pSeries)
        {
          pSeries.Label.LineStyle.Thickness = value;
        }
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Visible
    {
      get { return (TrueFalse(m_pSeries[0].Label.LineVisible)); }
      set
      {
        bool bVisible = TrueFalse(value);
        foreach (Series pSeries in m_pSeries)
        {
          pSeries.Label.LineVisible = bVisible;
        }
      }
    }
    
    public override string ToString()
    {
      // An empty string gives this object no summary text of its own.
      return ("");
    }

    public Series[] m_pSeries;
  }
}
