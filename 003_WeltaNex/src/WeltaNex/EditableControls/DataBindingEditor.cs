/*
 * Opens the data binding dialog for the EditableField being edited, and makes that field fire a
 * DataRequery change after an OK close.
 */
using WeltaNex.Dialogs;
using System.Drawing.Design;
using System.Windows.Forms;
namespace WeltaNex.EditableControls
{
    class DataBindingEditor : EditorBase
    {
        protected override Form CreateForm()
        {
            EditableField pField = m_pContext.Instance as EditableField;

            if (pField != null)
            {
                return new DataBinderDlg(pField);
            }

            return null;
        }

        protected override void OnFormClosed(Form pForm, DialogResult nResult)
        {
            // This reads the form's own DialogResult instead of nResult, and casts the instance
            // with no null check.
            if (DialogResult.OK == pForm.DialogResult)
            {
                (m_pContext.Instance as EditableField)
                    .FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
            }
        }
    }
}
