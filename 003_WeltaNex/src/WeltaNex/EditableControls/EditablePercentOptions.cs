/*
 * Edits the percent display of several pie series at once, reading from the first series and
 * writing the same value to all of them.
 */
using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditablePercentOptions : EditableObjectBase
  {
    public EditablePercentOptions(Series[] pSeries) : base("EditableString")
    {
      // Each series must carry PiePointOptions and the array must hold at least one entry, since
      // the properties read index 0 and every element.
      m_pOptions = new PiePointOptions[pSeries.Length];
      for (int i = 0; i < pSeries.Length; ++i)
      {
        m_pOptions[i] = pSeries[i].PointOptions as PiePointOptions;
      }
    }

    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string ValueAsPercent
    {
      get
      {
        bool bValueAsPercent = m_pOptions[0].PercentOptions.ValueAsPercent;
        // With two series set to true and false the values differ, so the getter returns an empty
        // string.
        for (int i = 1; i < m_pOptions.Length; ++i)
        {
          if (m_pOptions[i].PercentOptions.ValueAsPercent != bValueAsPercent)
            return (""); // Returing a empty string to not being able to return any of the values.
        }

        return (TrueFalse(bValueAsPercent));
      }

      set
      {
        if (value.Length > 0)
        {
          bool bValueAsPercent = TrueFalse(value);
          foreach (PiePointOptions pOptions in m_pOptions)
          {
            pOptions.PercentOptions.ValueAsPercent = bValueAsPercent;
            // The number format follows the flag, Percent when true and Number when false, so the
            // labels match the chosen mode.
            pOptions.ValueNumericOptions.Format = bValueAsPercent ? NumericFormat.Percent : NumericFormat.Number;
          }
        }
      }
    }

    public int ValuePercentPrecision
    {
      // Only the first series is read here.
      get { return (m_pOptions[0].PercentOptions.PercentageAccuracy); }
      set
      {
        foreach (PiePointOptions pOptions in m_pOptions)
        {
          pOptions.PercentOptions.PercentageAccuracy = value;
        }
      }
    }

    private PiePointOptions[] m_pOptions;
  }

}
