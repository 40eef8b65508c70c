using System;

using WeltaNex.Utils;
using WeltaNex.Controls;
using WeltaNex.Reports;


namespace WeltaNex.EditableControls
{
  /// <summary>
  /// Creates one field editable in class <see cref="WeltaNex.EditableControls.EditableField"/>.
  /// </summary>
  internal class EditableFieldFactory
  {
    /// <summary>
    /// Keeps the report, data context and pivot grid for every field this factory creates; the
    /// pivot grid is read when a field's row or column area is guessed.
    /// </summary>
    public EditableFieldFactory(Report pReport, Data.Context pContext, DevExpress.XtraPivotGrid.PivotGridControl pPivotGrid)
    {
      m_pReport = pReport;
      m_pContext = pContext;
      m_pPivotGrid = pPivotGrid;
    }

    /// <summary>
    /// Creates a editable field.
    /// </summary>
    /// <param name="sFieldName">The name of field in LIME.</param>
    /// <returns>The field <see cref="WeltaNex.EditableControls.EditableField"/></returns>
    public EditableField Create(string sFieldName)
    {
      ComReferences pLocal = null;

      try
      {
        LDE.Field pFieldDE = null;

        // Every COM object fetched below is registered here so that Terminate in the finally block
        // releases it, whether Create returns or throws.
        pLocal = new ComReferences();
        LDE.Fields pFields = (LDE.Fields)pLocal.AddRef(m_pReport.GetClass().Fields);
        // The name is looked up as a path, so a name that does not resolve gives null and is
        // reported as an exception instead of a null field.
        pFieldDE = (LDE.Field)pLocal.AddRef(pFields.Lookup(sFieldName, LDE.LookupFieldEnum.lkLookupFieldByPath));
        if (pFieldDE == null)
        {
          throw new Exception(string.Format("The field {0} does not exist.", sFieldName));
        }
        string sCaption = pFieldDE.LocalName;
        // A duplicate caption gets the first free number appended, starting at 2: with "Sales" and
        // "Sales 2" already present, the new field is captioned "Sales 3".
        if (m_pReport.Pivot.Fields.FieldExists(sCaption))
        {
          int nCount = 2;
          while (m_pReport.Pivot.Fields.FieldExists(string.Format("{0} {1}", sCaption, nCount)))
          {
            ++nCount;
          }
          sCaption = string.Format("{0} {1}", sCaption, nCount);
        }

        EditableField pField = new EditableField(m_pReport, m_pContext);
        pField.Caption = sCaption;
        // The binding uses the name that the Fields collection resolves for the path, not the path
        // passed in.
        SetDataBinding(pField, pFieldDE, pFields.Resolve(sFieldName, LDE.ResolveTypeEnum.lkResolveToName));
        // Runs after the data binding, and may replace the caption set above, as it does for a
        // primary key.
        SetGuessedProperties(pField, pFieldDE);
        return pField;
      }
      catch (Exception pException)
      {
        // Rethrowing the caught exception keeps the finally block, so the COM references are
        // released before the caller sees the error.
        throw pException;
      }
      finally
      {
        if (pLocal != null)
        {
          pLocal.Terminate();
        }
      }
    }

    /// <summary>
    /// Set guessed up properties for a field with date and time value.
    /// <para>The WeltaNex developers should be aware of that each pivotgrid has its own
    /// properties that must be modofied with a different methode for each pivotgrid.</para>
    /// </summary>
    /// <param name="pEditableField">The field to be changed.</param>
    /// <param name="pField">The Lime field descrition.</param>
    private void GuessPropertiesForDateTimeValue(EditableField pEditableField, LDE.Field pField)
    {
      // Date types only choose how row and column values are shown; the cells count records, so
      // every date type uses the same "#,0" cell format.
      switch (pField.Type)
      {
        case LDE.FieldTypeEnum.lkFieldTypeDate:
        case LDE.FieldTypeEnum.lkFieldTypeDateFourMonths:
        case LDE.FieldTypeEnum.lkFieldTypeDateSixMonths:
          pEditableField.CellFormat = "#,0";
          pEditableField.ValueFormat = "yyyy-MM-dd";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDateMonth:
          pEditableField.CellFormat = "#,0";
          pEditableField.ValueFormat = "MMM";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDateQuarter:
          pEditableField.CellFormat = "#,0";
          // The backslash makes Q a literal, so a quarter is shown as Q followed by the quarter
          // number.
          pEditableField.ValueFormat = "\\Qq";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDateTime:
        case LDE.FieldTypeEnum.lkFieldTypeDateTimeSeconds:
          pEditableField.CellFormat = "#,0";
          pEditableField.ValueFormat = "yyyy-MM-dd HH:mm";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDateWeek:
          pEditableField.CellFormat = "#,0";
          // The escaped v is printed as a literal before the week part.
          pEditableField.ValueFormat = "\\vww";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDateYear:
          pEditableField.CellFormat = "#,0";
          pEditableField.ValueFormat = "yyyy";
          break;
        case LDE.FieldTypeEnum.lkFieldTypeTime:
          pEditableField.CellFormat = "#,0";
          pEditableField.ValueFormat = "HH:mm";
          break;
        // A URL field keeps its formats and only gets the count summary and area guess below.
        case LDE.FieldTypeEnum.lkFieldTypeLimeURL:
          break;
      }

      // Applies to every type in the switch, including types that have no case.
      pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Count;
      GuessTextValueArea(pEditableField.PivotGridField);
    }

    /// <summary>
    /// Set guessed up properties for a field with interger value.
    /// <para>The WeltaNex developers should be aware of that each pivotgrid has its own
    /// properties that must be modofied with a different methode for each pivotgrid.</para>
    /// </summary>
    /// <param name="pEditableField">The field to be changed.</param>
    /// <param name="nFieldType">The type of the integer value.</param>
    private void GuessPropertiesForLongValue(EditableField pEditableField, LDE.FieldTypeEnum nFieldType)
    {
      // Numeric types are summed or averaged in the data area; any other type is treated like
      // text, counted and placed in a row or column.
      switch (nFieldType)
      {
        case LDE.FieldTypeEnum.lkFieldTypeCurrency:
          pEditableField.ValueFormat = "c";
          pEditableField.CellFormat = "c";
          pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea;
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Sum;
          // An empty cell shows a zero with two decimals in the current culture, for example
          // "0.00", to match the sums around it.
          pEditableField.EmptyCellText = string.Format("{0:0.00}", 0.0);
          break;
        case LDE.FieldTypeEnum.lkFieldTypeDecimal:
          pEditableField.CellFormat = "#,0.00";
          pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea;
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Sum;
          pEditableField.EmptyCellText = string.Format("{0:0.00}", 0.0);
          break;
        case LDE.FieldTypeEnum.lkFieldTypeInteger:
          pEditableField.ValueFormat = "#,0";
          pEditableField.CellFormat = "#,0";
          pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea;
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Sum;
          pEditableField.EmptyCellText = "0";
          break;
        // A grade and a percent are averaged, because adding them across records gives a
        // meaningless total.
        case LDE.FieldTypeEnum.lkFieldTypeGrade:
          pEditableField.ValueFormat = "#,0";
          pEditableField.CellFormat = "#,0";
          pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea;
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Average;
          pEditableField.EmptyCellText = "0";
          break;
        case LDE.FieldTypeEnum.lkFieldTypePercent:
          pEditableField.ValueFormat = "0%";
          pEditableField.CellFormat = "0%";
          pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea;
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Average;
          pEditableField.EmptyCellText = "0";
          break;
        default:
          pEditableField.CellFormat = "#,0";
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Count;
          pEditableField.EmptyCellText = "0";
          GuessTextValueArea(pEditableField.PivotGridField);
          break;
      }
    }

    /// <summary>
    /// Set a text area <see cref="DevExpress.XtraPivotGrid.PivotArea.ColumnArea"/>  and <see cref="DevExpress.XtraPivotGrid.PivotArea.RowArea"/> up.
    /// <para>The WeltaNex developers should be aware of that each pivotgrid has its own
    /// properties that must be modofied with a different methode for each pivotgrid.</para>
    /// </summary>
    /// <param name="pField">The field to check.</param>
    private void GuessTextValueArea(DevExpress.XtraPivotGrid.PivotGridField pField)
    {
      // A new field goes into the column area only when no column field exists yet and at least
      // one column or row field does; every other case adds it to the row area.
      PivotGridAnalyzer pAnalyzer = new PivotGridAnalyzer(m_pReport, m_pPivotGrid);
      int nColumnFields = pAnalyzer.GetFieldCount(AreaEnum.Column);
      int nColumnRowFields = pAnalyzer.GetFieldCount(AreaEnum.ColumnRow);
      if ((nColumnRowFields > 0) && (nColumnFields == 0))
      {
        pField.Area = DevExpress.XtraPivotGrid.PivotArea.ColumnArea;
        // In this branch the column count is zero, so the field goes first in the column area.
        pField.AreaIndex = nColumnFields;
      }
      else
      {
        pField.Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
        // The row index comes from the combined column and row count, not from the row count
        // alone.
        pField.AreaIndex = nColumnRowFields;
      }
    }

    /// <summary>
    /// Set databinding for the field.
    /// </summary>
    /// <param name="pEditableField">The field to be changed.</param>
    /// <param name="pField">The Lime field descrition.</param>
    private void SetDataBinding(EditableField pEditableField, LDE.Field pField, string sFieldName)
    {
      // A null default is kept for dates and strings; only numeric types get a zero default.
      object pDefaultValue = null;
      string sDataType = "";
      switch (pField.DataType)
      {
        case LDE.DataTypeEnum.lkDataTypeDouble:
        case LDE.DataTypeEnum.lkDataTypeCurrency:
          sDataType = "System.Double";
          pDefaultValue = 0.0;
          break;
        case LDE.DataTypeEnum.lkDataTypeLong:
        case LDE.DataTypeEnum.lkDataTypeBoolean:
          // A long or boolean value is bound as a number only for types that are counted or
          // summed; any other long type, such as a relation, is bound as a string.
          switch (pField.Type)
          {
            case LDE.FieldTypeEnum.lkFieldTypePrimaryKey:
            case LDE.FieldTypeEnum.lkFieldTypeInteger:
            case LDE.FieldTypeEnum.lkFieldTypeColor:
            case LDE.FieldTypeEnum.lkFieldTypeGrade:
            case LDE.FieldTypeEnum.lkFieldTypeSQL:
              sDataType = "System.Int32";
              pDefaultValue = 0;
              break;
            default:
              sDataType = "System.String";
              break;
          }
          break;
        case LDE.DataTypeEnum.lkDataTypeDateTime:
          sDataType = "System.DateTime";
          break;
        default:
          sDataType = "System.String";
          break;
      }
      // The resolved name is put in square brackets to form the binding expression.
      pEditableField.ReportField.DataBinding = string.Format("[{0}]", sFieldName);
      pEditableField.ReportField.DataType = sDataType;
      pEditableField.ReportField.SetDefaultValue(pDefaultValue);
    }

    /// <summary>
    /// Get guessed up properties.
    /// </summary>
    /// <param name="pEditableField">The field to be changed.</param>
    /// <param name="pField">The Lime field descrition.</param>
    private void SetGuessedProperties(EditableField pEditableField, LDE.Field pField)
    {
      LDE.FieldTypeEnum nFieldType = pField.Type;

      // An SQL field carries no display type of its own, so one is derived from its data type
      // before the switch below; an SQL field with any other data type keeps its SQL type.
      if (LDE.FieldTypeEnum.lkFieldTypeSQL == nFieldType)
      {
        switch (pField.DataType)
        {
          case LDE.DataTypeEnum.lkDataTypeCurrency:
            nFieldType = LDE.FieldTypeEnum.lkFieldTypeCurrency;
            break;
          case LDE.DataTypeEnum.lkDataTypeDouble:
            nFieldType = LDE.FieldTypeEnum.lkFieldTypeDecimal;
            break;
          case LDE.DataTypeEnum.lkDataTypeLong:
          case LDE.DataTypeEnum.lkDataTypeBoolean:
            nFieldType = LDE.FieldTypeEnum.lkFieldTypeInteger;
            break;
        }
      }

      switch (pField.DataType)
      {
        case LDE.DataTypeEnum.lkDataTypeLong:
        case LDE.DataTypeEnum.lkDataTypeDouble:
        case LDE.DataTypeEnum.lkDataTypeCurrency:
        case LDE.DataTypeEnum.lkDataTypeBoolean:
          switch (nFieldType)
          {
            case LDE.FieldTypeEnum.lkFieldTypePrimaryKey:
              SetPrimaryKeyProperties(pEditableField, pField);
              break;
            // A user field stores a number but is shown like text in a row or column, with the
            // summary type left unchanged.
            case LDE.FieldTypeEnum.lkFieldTypeUser:
              GuessTextValueArea(pEditableField.PivotGridField);
              break;
            default:
              GuessPropertiesForLongValue(pEditableField, nFieldType);
              break;
          }
          break;
        case LDE.DataTypeEnum.lkDataTypeDateTime:
          GuessPropertiesForDateTimeValue(pEditableField, pField);
          break;
        default:
          pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Count;
          GuessTextValueArea(pEditableField.PivotGridField);
          break;
      }
    }

    /// <summary>
    /// Set guessed properties for the primary key.
    /// <para>The WeltaNex developers should be aware of that each pivotgrid has its own
    /// properties that must be modofied with a different methode for each pivotgrid.</para>
    /// </summary>
    /// <param name="pEditableField">The field to be changed.</param>
    /// <param name="pField">The Lime field descrition.</param>
    private void SetPrimaryKeyProperties(EditableField pEditableField, LDE.Field pField)
    {
      // A primary key field is replaced by a record count, captioned with the localized count text
      // and a number that keeps the caption unique.
      string sCaption = "";
      int nCount = 2;

      sCaption = AddinLocalizer.LoadString("EditableFieldFactory.Count");
      if (m_pReport.Pivot.Fields.FieldExists(sCaption))
      {
        while (m_pReport.Pivot.Fields.FieldExists(string.Format("{0} {1}", sCaption, nCount)))
        {
          ++nCount;
        }
        sCaption = string.Format("{0} {1}", sCaption, nCount);
      }
      pEditableField.Caption = sCaption;
      pEditableField.ValueFormat = "#,0";
      pEditableField.CellFormat = "#,0";
      pEditableField.PivotArea = DevExpress.XtraPivotGrid.PivotArea.DataArea; 
      pEditableField.PivotGridField.SummaryType = DevExpress.Data.PivotGrid.PivotSummaryType.Count;
      pEditableField.EmptyCellText = "0"; 
    }

    private Data.Context m_pContext;
    private Report m_pReport;
    private DevExpress.XtraPivotGrid.PivotGridControl m_pPivotGrid;
  }
}
