using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using WeltaNex.Converters;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.Reports;
using WeltaNex.Utils;
using DevExpress.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.EditableControls
{
  /// <summary>
  ///   This class represents a LimeAnalyzer field object, which is the base class for
  ///   non-parent (value, column, and row) field objects.
  /// </summary>
  [DefaultProperty("Caption"), TypeConverter(typeof (EditableConverter))]
  internal class EditableField : EditableObjectBase
  {
    protected DevExpress.XtraPivotGrid.PivotGridField m_pPivotGridField;
    protected WeltaNex.Reports.Report m_pReport;
    protected ReportField m_pReportField;
    protected EditableDataBinder m_pDataBinder;
    protected Context m_pContext;
    protected bool m_bDisposed;

    /// <summary>
    ///   The default constructor that takes a report object.
    /// </summary>
    public EditableField(WeltaNex.Reports.Report pReport, Context pContext) : base("EditableString")
    {
      // Probes "idfield0", "idfield1", ... until a name not already in the pivot's fields is
      // found; the loop runs at least once only when "idfield0" is taken.
      int num = 0;
      string str1 = string.Format("column{0}", (object) num);
      string str2 = string.Format("idfield{0}", (object) num);
      while (pReport.Pivot.Fields.FieldExists(str2, LookupReportFieldEnum.Name))
      {
        // The column name is formatted before num is incremented, so the pair stays in step: if
        // idfield0 exists, this pass yields "column0"/"idfield0", and the loop condition then
        // tests that same name again before moving on.
        str1 = string.Format("column{0}", (object) num);
        str2 = string.Format("idfield{0}", (object) num++);
      }
      this.m_pReport = pReport;
      this.m_pContext = pContext;
      // The report field and the pivot grid field get the same Name and FieldName so later lookups
      // by name match both objects.
      this.m_pReportField = new ReportField(this.m_pReport);
      this.m_pReportField.Name = str2;
      this.m_pReportField.FieldName = str1;
      this.m_pPivotGridField = new DevExpress.XtraPivotGrid.PivotGridField();
      this.m_pPivotGridField.Name = str2;
      this.m_pPivotGridField.FieldName = str1;
      // A new field is bound to a data column rather than computed, so it needs a data binding
      // before it shows values.
      this.m_pPivotGridField.UnboundType = UnboundColumnType.Bound;
    }

    /// <summary>
    ///   This constructor takes a pivot grid object in which to wrap this object around.
    /// </summary>
    public EditableField(WeltaNex.Reports.Report pReport, Context pContext, DevExpress.XtraPivotGrid.PivotGridField pPivotGridField) : base("EditableString")
    {
      // The report field is found by the grid field's caption, so captions must stay unique;
      // Caption's setter enforces that.
      this.m_pReportField = pReport.Pivot.Fields.Lookup(pPivotGridField.Caption);
      if (this.m_pReportField == null)
        throw new Exception(AddinLocalizer.LoadString("Exception.FieldDoesNotExist", pPivotGridField.Caption));
      this.m_pReport = pReport;
      this.m_pContext = pContext;
      this.m_pPivotGridField = pPivotGridField;
    }

    /// <summary>
    ///   This constructor takes a pivot grid object in which to wrap this object around.
    /// </summary>
    protected EditableField(LocalizedObject pParent, WeltaNex.Reports.Report pReport, Context pContext, DevExpress.XtraPivotGrid.PivotGridField pPivotGridField) : base(pParent, "EditableString")
    {
      this.m_pReportField = pReport.Pivot.Fields.Lookup(pPivotGridField.Caption);
      if (this.m_pReportField == null)
        throw new Exception(AddinLocalizer.LoadString("Exception.FieldDoesNotExist", pPivotGridField.Caption));
      this.m_pReport = pReport;
      this.m_pContext = pContext;
      this.m_pPivotGridField = pPivotGridField;
    }

    ~EditableField()
    {
      // Called from the finalizer with false, so only the flag and the binder are touched, never
      // other managed state by design of the pattern.
      this.Dispose(false);
    }

    /// <summary>
    ///   Disposes of this object and any associated objects.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Guards against a second dispose of the binder when both Dispose and the finalizer run.
      if (!this.m_bDisposed)
      {
        if (this.m_pDataBinder != null)
        {
          this.m_pDataBinder.Dispose();
          this.m_pDataBinder = (EditableDataBinder) null;
        }
        this.m_bDisposed = true;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    ///   Disposes of this object and any associated objects.
    /// </summary>
    public new void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize((object) this);
    }

    /// <summary>
    ///   The Jalvedor context.
    /// </summary>
    [Browsable(false)]
    public Context Context
    {
      get
      {
        return this.m_pContext;
      }
    }

    /// <summary>
    ///   The column or row field data bind.
    /// </summary>
    [Browsable(false)]
    public EditableDataBinder DataBinding
    {
      get
      {
        if (this.m_pDataBinder == null)
          this.m_pDataBinder = new EditableDataBinder(this);
        return this.m_pDataBinder;
      }
      set
      {
        // Assumes the binder already exists; reading DataBinding first creates it. An unchanged
        // binding returns without a requery.
        if (!(this.m_pDataBinder.DataBinding != value.DataBinding))
          return;
        this.m_pDataBinder.DataBinding = value.DataBinding;
        // A new binding changes the source column, so the data must be fetched again rather than
        // just redrawn.
        this.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
      }
    }

    /// <summary>
    ///   The pivot grid field object this object is wrapped around.
    /// </summary>
    [Browsable(false)]
    public override object OwnerObject
    {
      get
      {
        return (object) this.m_pPivotGridField;
      }
    }

    /// <summary>
    ///   The pivot area of the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public PivotArea PivotArea
    {
      get
      {
        return this.m_pPivotGridField.Area;
      }
      set
      {
        this.m_pPivotGridField.Area = value;
      }
    }

    /// <summary>
    ///   The pivot grid field object this object is wrapped around.
    /// </summary>
    [Browsable(false)]
    public DevExpress.XtraPivotGrid.PivotGridField PivotGridField
    {
      get
      {
        return this.m_pPivotGridField;
      }
    }

    /// <summary>
    ///   For internal use only. The raw cell format for the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public string RawCellFormat
    {
      get
      {
        return this.m_pPivotGridField.CellFormat.FormatString;
      }
    }

    /// <summary>
    ///   For internal use only. The raw data type for the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public string RawDataType
    {
      get
      {
        return this.m_pReportField.DataType;
      }
    }

    /// <summary>
    ///   For internal use only. The raw summary type for the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public PivotSummaryType RawSummaryType
    {
      get
      {
        return this.m_pPivotGridField.SummaryType;
      }
    }

    /// <summary>
    ///   The raw display type for the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public PivotSummaryDisplayType RawSummaryDisplayType
    {
      get
      {
        return this.m_pReportField.SummaryDisplayType;
      }
      set
      {
        // Routes through the string property so the format adjustments and report update there
        // also apply here.
        this.SummaryDisplayType = SummaryDisplayTypeConverter.GetString(value);
      }
    }

    /// <summary>
    ///   For internal use only. The raw value format for the pivot grid field object.
    /// </summary>
    [Browsable(false)]
    public string RawValueFormat
    {
      get
      {
        return this.m_pPivotGridField.ValueFormat.FormatString;
      }
    }

    /// <summary>
    ///   The report object that created this object.
    /// </summary>
    [Browsable(false)]
    public WeltaNex.Reports.Report Report
    {
      get
      {
        return this.m_pReport;
      }
    }

    /// <summary>
    ///   The report field object this object is wrapped around.
    /// </summary>
    [Browsable(false)]
    public ReportField ReportField
    {
      get
      {
        return this.m_pReportField;
      }
    }

    /// <summary>
    ///  boolean to alow filter or not
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Access")]
    [TypeConverter(typeof (TrueFalseConverter))]
    public string AllowFilter
    {
      get
      {
        return this.TrueFalse(this.m_pReportField.AllowFilter);
      }
      set
      {
        this.m_pReportField.AllowFilter = this.TrueFalse(value);
      }
    }

    /// <summary>
    ///  boolean to allow movg or not
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Access")]
    [TypeConverter(typeof (TrueFalseConverter))]
    public string AllowMove
    {
      get
      {
        return this.TrueFalse(this.m_pReportField.AllowMove);
      }
      set
      {
        this.m_pReportField.AllowMove = this.TrueFalse(value);
      }
    }

    /// <summary>
    ///   The pivot area of the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [TypeConverter(typeof (PivotAreaConverter))]
    public string Area
    {
      get
      {
        return PivotAreaConverter.GetString(this.m_pPivotGridField.Area);
      }
      set
      {
        this.m_pPivotGridField.Area = PivotAreaConverter.GetValue(value);
      }
    }

    /// <summary>
    ///   The caption of the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public string Caption
    {
      get
      {
        return this.m_pPivotGridField.Caption;
      }
      set
      {
        // An empty caption is rejected because captions are the lookup key for the report field.
        if (string.Empty == value || value.Length == 0)
          throw new InfoException();
        // The uniqueness check is case-insensitive and skipped when only the case of the current
        // caption changes, e.g. "Sales" to "SALES".
        if (string.Compare(this.Caption, value, true) != 0 && this.m_pReport.Pivot.Fields.FieldExists(value))
          throw new ResInfoException("Exception.CaptionNotUnique");
        // Grid and report captions are set together so the lookup by caption keeps finding this
        // field.
        this.m_pPivotGridField.Caption = value;
        this.m_pReportField.Caption = value;
      }
    }

    /// <summary>
    ///   The cell display format for the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    [TypeConverter(typeof (CellFormatConverter))]
    public string CellFormat
    {
      get
      {
        return FormatConverter.GetString(this.m_pPivotGridField.CellFormat.FormatString);
      }
      set
      {
        // The converter maps the displayed text to a raw format string; an empty result clears the
        // format and switches the type to None.
        value = FormatConverter.GetValue(value);
        if (value.Length > 0)
        {
          this.m_pReportField.CellFormat = value;
          this.m_pPivotGridField.CellFormat.FormatString = value;
          this.m_pPivotGridField.CellFormat.FormatType = FormatType.Custom;
        }
        else
        {
          this.m_pReportField.CellFormat = "";
          this.m_pPivotGridField.CellFormat.FormatString = "";
          this.m_pPivotGridField.CellFormat.FormatType = FormatType.None;
        }
        // Date fields need a requery when their format changes, other types only a redraw.
        if (string.Compare(this.m_pReportField.DataType, "system.datetime", true) != 0)
          this.FirePropertyValueChanged(PropertyChangeRequiresEnum.Refresh);
        else
          this.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
      }
    }

    /// <summary>
    ///   The data type of the pivot grid field field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    [TypeConverter(typeof (SystemConverter))]
    public string DataType
    {
      get
      {
        return SystemConverter.GetString(this.m_pReportField.DataType);
      }
      set
      {
        string sNewType = SystemConverter.GetValue(value);
        if (!(this.m_pReportField.DataType != sNewType))
          return;
        Type type2 = Type.GetType(sNewType);
        // Summary display types other than Default are kept only for double and int; switching to
        // any other type resets it first.
        if (typeof (double) != type2 && typeof (int) != type2 && this.m_pPivotGridField.SummaryDisplayType != PivotSummaryDisplayType.Default)
          this.m_pPivotGridField.SummaryDisplayType = PivotSummaryDisplayType.Default;
        this.m_pReportField.DataType = sNewType;
        // A new data type changes the column's values, so the data must be requeried.
        this.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
      }
    }

    /// <summary>
    ///   A value to display when no data is available for the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    public string DefaultValue
    {
      get
      {
        return this.m_pReportField.DefaultValue;
      }
      set
      {
        // Any failure from the report field is logged and replaced by an InfoException for the
        // property grid.
        try
        {
          this.m_pReportField.DefaultValue = value;
        }
        catch (Exception ex)
        {
          Jalvedor.DebugPrint(ex);
          throw new InfoException();
        }
      }
    }

    /// <summary>
    ///   The text to be shown when no data is available for the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public string EmptyCellText
    {
      get
      {
        return this.m_pPivotGridField.EmptyCellText;
      }
      set
      {
        this.m_pPivotGridField.EmptyCellText = value;
      }
    }

    /// <summary>
    ///   The text to be shown instead of null data in the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public string EmptyValueText
    {
      get
      {
        return this.m_pPivotGridField.EmptyValueText;
      }
      set
      {
        this.m_pPivotGridField.EmptyValueText = value;
      }
    }

    /// <summary>
    ///   The column field data bind represented as a string.
    /// </summary>
    [Editor(typeof (DataBindingEditor), typeof (UITypeEditor))]
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    public string LocalizedDataBinding
    {
      get
      {
        if (this.m_pDataBinder == null)
          this.m_pDataBinder = new EditableDataBinder(this);
        return this.m_pDataBinder.LocalizedDataBinding;
      }
    }

    /// <summary>
    ///   Will fields show an empty value.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    [TypeConverter(typeof (TrueFalseConverter))]
    public string ShowEmptyValue
    {
      get
      {
        return this.TrueFalse(this.m_pReportField.ShowEmptyValue);
      }
      set
      {
        this.m_pReportField.ShowEmptyValue = this.TrueFalse(value);
        this.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
      }
    }

    /// <summary>
    ///   The summary display type for the pivot grid field object.
    /// </summary>
    [TypeConverter(typeof (SummaryDisplayTypeConverter))]
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    public string SummaryDisplayType
    {
      get
      {
        return SummaryDisplayTypeConverter.GetString(this.m_pPivotGridField.SummaryDisplayType);
      }
      set
      {
        PivotSummaryDisplayType pivotSummaryDisplayType = SummaryDisplayTypeConverter.GetValue(value);
        if (pivotSummaryDisplayType == this.m_pPivotGridField.SummaryDisplayType)
          return;
        // The current data type picks the default numeric format; types other than double and int
        // keep their cell format for Default and AbsoluteVariation.
        Type type2 = Type.GetType(this.RawDataType);
        switch (pivotSummaryDisplayType)
        {
          case PivotSummaryDisplayType.Default:
          case PivotSummaryDisplayType.AbsoluteVariation:
            if (typeof (double) == type2)
            {
              this.CellFormat = AddinLocalizer.GetString("DecimalText", "Formats");
              break;
            }
            if (typeof (int) == type2)
            {
              this.CellFormat = AddinLocalizer.GetString("NumericText", "Formats");
              break;
            }
            break;
          case PivotSummaryDisplayType.PercentVariation:
          case PivotSummaryDisplayType.PercentOfColumn:
          case PivotSummaryDisplayType.PercentOfRow:
            // Percentage displays always get the percent format, whatever the data type.
            this.CellFormat = AddinLocalizer.GetString("PercentText", "Formats");
            break;
        }
        // Written after CellFormat is set, since that setter raises its own refresh or requery
        // notification.
        this.m_pPivotGridField.SummaryDisplayType = pivotSummaryDisplayType;
        this.m_pReportField.SummaryDisplayType = pivotSummaryDisplayType;
      }
    }

    /// <summary>
    ///   The summary type for the pivot grid field object.
    /// </summary>
    [TypeConverter(typeof (SummaryTypeConverter))]
    [LocalizedCategory("LocalizedObjectCategory.Data")]
    public string SummaryType
    {
      get
      {
        return SummaryTypeConverter.GetString(this.m_pPivotGridField.SummaryType);
      }
      set
      {
        PivotSummaryType pivotSummaryType = SummaryTypeConverter.GetValue(value);
        // For date fields, a cell format that does not fit the new summary is replaced: Max and
        // Min still give dates, other summaries give numbers.
        if (typeof (DateTime) == Type.GetType(this.m_pReportField.DataType) && !FormatConverter.IsValid(typeof (DateTime), this.RawCellFormat, pivotSummaryType))
        {
          if (pivotSummaryType == PivotSummaryType.Max || pivotSummaryType == PivotSummaryType.Min)
          {
            // The format is written straight to both objects so no change notification is raised
            // here.
            this.m_pReportField.CellFormat = AddinLocalizer.LoadString("Formats.DateValue");
            this.m_pPivotGridField.CellFormat.FormatString = AddinLocalizer.LoadString("Formats.DateValue");
            this.m_pPivotGridField.CellFormat.FormatType = FormatType.Custom;
          }
          else
          {
            this.m_pReportField.CellFormat = AddinLocalizer.LoadString("Formats.NumericValue");
            this.m_pPivotGridField.CellFormat.FormatString = AddinLocalizer.LoadString("Formats.NumericValue");
            this.m_pPivotGridField.CellFormat.FormatType = FormatType.Custom;
          }
        }
        // Only the grid field stores the summary type; the report field is not updated here.
        this.m_pPivotGridField.SummaryType = pivotSummaryType;
      }
    }

    public override string ToString()
    {
      return AddinLocalizer.LoadString("ToString.EditableField", this.m_pPivotGridField.Caption);
    }

    /// <summary>
    ///   The value display format for the pivot grid field object.
    /// </summary>
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    [TypeConverter(typeof (FormatConverter))]
    public string ValueFormat
    {
      get
      {
        return FormatConverter.GetString(this.m_pPivotGridField.ValueFormat.FormatString);
      }
      set
      {
        value = FormatConverter.GetValue(value);
        // Same rules as CellFormat: an empty value clears the format and sets the type to None.
        if (value.Length > 0)
        {
          this.m_pReportField.ValueFormat = value;
          this.m_pPivotGridField.ValueFormat.FormatString = value;
          this.m_pPivotGridField.ValueFormat.FormatType = FormatType.Custom;
        }
        else
        {
          this.m_pReportField.ValueFormat = "";
          this.m_pPivotGridField.ValueFormat.FormatString = "";
          this.m_pPivotGridField.ValueFormat.FormatType = FormatType.None;
        }
        // As with CellFormat, date fields requery and other types only refresh.
        if (string.Compare(this.m_pReportField.DataType, "system.datetime", true) != 0)
          this.FirePropertyValueChanged(PropertyChangeRequiresEnum.Refresh);
        else
          this.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
      }
    }

    protected void ChangeDataType(string sNewType)
    {
    }

    protected void RestoreDataType()
    {
    }
  }
}
