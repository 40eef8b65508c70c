using System.Windows.Forms;
using WeltaNex.Dialogs;

namespace WeltaNex.EditableControls
{
  /// <summary>
  ///   This class represents the field collection editor.
  /// </summary>
  internal class EditableFieldCollectionEditor : EditorBase
  {
    /// <summary>
    ///   This method performs all the necessary steps to create the editor dialog.
    /// </summary>
    protected override Form CreateForm()
    {
      // The editor opens only for a pivot grid instance editing a collection; otherwise no form is
      // shown and null is returned.
      if (!(this.m_pContext.Instance is EditablePivotGrid instance) || !(this.m_pValue is EditableCollection))
        return (Form) null;
      return (Form) new EditableCollectionEditorDlg("FieldsCaption", new EditableCollectionEditorObject(instance, (EditableCollection) this.m_pValue));
    }
  }
}
