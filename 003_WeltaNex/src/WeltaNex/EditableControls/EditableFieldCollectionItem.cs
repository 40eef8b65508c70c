using System.ComponentModel;
using WeltaNex.Converters;
using WeltaNex.Dialogs;
using WeltaNex.Reports;
using WeltaNex.Data;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.EditableControls
{
  /// <summary>
  ///   This class represents a field in an editable collection.
  /// </summary>
  [TypeConverter(typeof (ExpandableObjectConverter))]
  internal class EditableFieldCollectionItem : EditableField, IEditableCollectionItem
  {
    /// <summary>
    /// Items are always created with a parent, using the protected constructor, so the field must
    /// already exist in the report.
    /// </summary>
    public EditableFieldCollectionItem(LocalizedObject pParent, WeltaNex.Reports.Report pReport, Context pContext, DevExpress.XtraPivotGrid.PivotGridField pPivotGridField) : base(pParent, pReport, pContext, pPivotGridField)
    {
    }

    /// <summary>
    ///   The name displayed in the collection editor/selector.
    /// </summary>
    [Browsable(false)]
    public string ItemDisplayName
    {
      get
      {
        // The collection editor lists items by caption, which the Caption setter keeps unique and
        // non-empty.
        return this.Caption;
      }
    }

    /// <summary>
    ///   The description of the collection item displayed, if any, in the collection editor/selector.
    /// </summary>
    [Browsable(false)]
    public string ItemDescription
    {
      get
      {
        return "";
      }
    }

    /// <summary>
    ///   The string representation of this object.
    /// </summary>
    public override string ToString()
    {
      // Reading DataBinding creates the binder on first use, so this never works on a null binder.
      return this.DataBinding.LocalizedDataBinding;
    }
  }
}
