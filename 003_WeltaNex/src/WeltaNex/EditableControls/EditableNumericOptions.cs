/*
 * Edits a numeric format and precision through an IEditableNumericOptionsOwner, with
 * NumericOptionsOwner adapting a chart NumericOptions object to that interface. The format travels
 * as text, converted both ways by NumericFormatConverter.
 */
using System.Text;

using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditableNumericOptions : EditableObjectBase
  {
    public EditableNumericOptions(IEditableNumericOptionsOwner pOwner) : base("EditableString")
    {
      m_pOwner = pOwner;
    }

    [System.ComponentModel.TypeConverter(typeof(NumericFormatConverter))]
    public string Format
    {
      get
      {
        try
        {
          return (NumericFormatConverter.GetString(m_pOwner.Format));
        }
        catch
        {
          return ("");
        }
      }

      set
      {
        // An empty string, such as the one shown after a failed read, leaves the current format
        // unchanged.
        if (value.Length > 0)
          m_pOwner.Format = NumericFormatConverter.GetValue(value);
      }
    }

    public int Precision
    {
      get { return (m_pOwner.Precision); }
      set { m_pOwner.Precision = value; }
    }

    public override string ToString()
    {
      return ("");
    }

    private IEditableNumericOptionsOwner m_pOwner;
  }

  internal class NumericOptionsOwner : IEditableNumericOptionsOwner
  {
    /// <summary>
    /// Every get and set passes straight to the wrapped options object, so there is no copy to keep
    /// in step.
    /// </summary>
    public NumericOptionsOwner(NumericOptions pOptions)
    {
      m_pOptions = pOptions;
    }

    public NumericFormat Format
    {
      get { return (m_pOptions.Format); }
      set { m_pOptions.Format = value; }
    }

    public int Precision
    {
      get { return (m_pOptions.Precision); }
      set { m_pOptions.Precision = value; }
    }

    public override string ToString()
    {
      return ("");
    }

    private NumericOptions m_pOptions;
  }
}
