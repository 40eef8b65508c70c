/*
 * Base class for property-grid editors that open a modal form. EditValue stores the context,
 * provider and incoming value in fields, gets the Windows Forms editor service from the provider,
 * and shows the form built by the subclass's CreateForm. It then passes the dialog result to
 * OnFormClosed. A subclass returns a new value by assigning m_pValue in OnFormClosed; otherwise
 * the incoming value comes back unchanged, as it also does when there is no provider, service or
 * form.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Windows.Forms;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  abstract class EditorBase : UITypeEditor
  {
    protected ITypeDescriptorContext m_pContext;
    protected IServiceProvider m_pProvider;
    protected object m_pValue;

    protected abstract System.Windows.Forms.Form CreateForm();

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext pContext, IServiceProvider pProvider, object pValue)
    {
      IWindowsFormsEditorService pEditorService = null;
      System.Windows.Forms.Form pForm = null;

      this.m_pContext = pContext;
      this.m_pProvider = pProvider;
      this.m_pValue = pValue;
      if (m_pProvider != null) {
        pEditorService = pProvider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
        if (pEditorService != null) {
          try {
            pForm = CreateForm();
            if (pForm != null) {
              LimeInterop.SetWaitCursor();
              OnFormClosed(pForm, pEditorService.ShowDialog(pForm));
              LimeInterop.SetDefaultCursor();
            }
          } finally {
            // The form is disposed even when CreateForm or the dialog throws; the exception still
            // reaches the caller.
            if (pForm != null)
              pForm.Dispose();
          }
        }
      }
      return m_pValue;
    }

    protected virtual void OnFormClosed(System.Windows.Forms.Form pForm, System.Windows.Forms.DialogResult nResult)
    {
    }
  }
}
