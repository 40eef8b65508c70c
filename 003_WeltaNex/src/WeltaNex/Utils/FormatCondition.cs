/*
 * Pairs an editable field with a pivot-grid style format condition and builds a readable label for
 * it. The label is the condition name from FormatConditionConverter followed by one or two values,
 * each formatted according to the field's data type and cell format. Missing values are shown with
 * the localized EmptyValue text. A condition of type None is labelled as new, with its index in
 * the grid.
 */
using System;
using DevExpress.XtraEditors;
using WeltaNex.EditableControls;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraGrid;
using WeltaNex.Converters;
using WeltaNex.Data;

namespace WeltaNex.Utils
{
  class FormatCondition
  {
    EditableField m_pEditableField;
    PivotGridStyleFormatCondition m_pCondition;

    public FormatCondition(EditableField pEditableField, PivotGridStyleFormatCondition pCondition)
    {
      m_pEditableField = pEditableField;
      m_pCondition = pCondition;
    }

    public PivotGridStyleFormatCondition Condition
    {
      get { return m_pCondition; }
    }

    protected string FormatValue(Object pValue)
    {
      Type pType = null;
      Object pConvertedValue = null;
      string sFormat = "";
      string sRet = "";

      try {
        if (pValue != null) {
          // The type is resolved from the DataType name; an unknown name gives null, which falls
          // through to the ToString branch.
          pType = Type.GetType(m_pEditableField.DataType);

          if (typeof(double) == pType)
            pConvertedValue = Convert.ToDouble(pValue, System.Globalization.CultureInfo.InvariantCulture);
          else if (typeof(int) == pType)
            pConvertedValue = Convert.ToDouble(pValue, System.Globalization.CultureInfo.InvariantCulture);
          else if (typeof(DateTime) == pType)
            pConvertedValue = Convert.ToDateTime(pValue, System.Globalization.CultureInfo.InvariantCulture);
          else
            pConvertedValue = pValue.ToString();

          sFormat = FormatConverter.GetValue(m_pEditableField.CellFormat);
          if (sFormat.Length > 0)
            sRet = string.Format(new CustomFormatter(pType), "{0:" + sFormat + "}", pConvertedValue);
          else
            sRet = pConvertedValue.ToString();
        }
      } catch {
        // Any conversion or formatting failure falls back to the raw value's ToString; a null
        // value yields an empty string.
        if (pValue != null) sRet = pValue.ToString();
      }

      return sRet;
    }

    public override string ToString()
    {
      string sValue1 = AddinLocalizer.LoadString("FormatCondition.EmptyValue");
      string sValue2 = AddinLocalizer.LoadString("FormatCondition.EmptyValue");
      string sCondition = "";

      if (m_pCondition == null) return "Empty condition";

      sCondition = FormatConditionConverter.GetString(m_pCondition.Condition);

      switch (m_pCondition.Condition) {
        case FormatConditionEnum.None:
          // The condition's index in the grid's FormatConditions fills the %1 placeholder of the
          // New label.
          return AddinLocalizer.LoadString("FormatCondition.New", m_pCondition.PivotGrid.FormatConditions.IndexOf(m_pCondition).ToString());
        
        case FormatConditionEnum.Between:
        case FormatConditionEnum.NotBetween:
          if (m_pCondition.Value1 != null) sValue1 = FormatValue(m_pCondition.Value1);
          if (m_pCondition.Value2 != null) sValue2 = FormatValue(m_pCondition.Value2);
          return String.Format("{0} {1}, {2}", sCondition, sValue1, sValue2);

        default:
          if (m_pCondition.Value1 != null) sValue1 = FormatValue(m_pCondition.Value1);
          return String.Format("{0} {1}", sCondition, sValue1);
      }
    }
  }
}
