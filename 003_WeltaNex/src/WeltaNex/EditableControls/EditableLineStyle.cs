/*
 * Exposes a chart LineStyle's dash style and thickness for editing, writing each change straight
 * to the wrapped object; unlike the other wrappers here it calls the base class's parameterless
 * constructor.
 */
using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditableLineStyle : EditableObjectBase
  {
    public EditableLineStyle(LineStyle pStyle)
    {
      m_pStyle = pStyle;
    }

    public DashStyle DashStyle
    {
      get { return (m_pStyle.DashStyle); }
      set { m_pStyle.DashStyle = value; }
    }

    public int Thickness
    {
      get { return (m_pStyle.Thickness); }
      set { m_pStyle.Thickness = value; }
    }

    public override string ToString()
    {
      return ("");
    }

    private LineStyle m_pStyle;
  }
}
