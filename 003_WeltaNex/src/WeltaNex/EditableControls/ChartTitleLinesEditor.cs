/*
 * Edits a string array of chart title lines: the dialog starts from the current value, and only an
 * OK close replaces the value with the dialog's Lines.
 */
using WeltaNex.Dialogs;
using System.Drawing.Design;
using System.Windows.Forms;
namespace WeltaNex.EditableControls
{
    class ChartTitleLinesEditor : EditorBase
    {
        protected override Form CreateForm()
        {
            // If the current value is not a string array, the as cast passes null to the dialog.
            return new ChartTitleLinesDlg(m_pValue as string[]);
        }

        protected override void OnFormClosed(Form pForm, DialogResult nResult)
        {
            ChartTitleLinesDlg pDlg = null;

            // On Cancel, m_pValue keeps its earlier array.
            if (nResult == DialogResult.OK)
            {
                pDlg = pForm as ChartTitleLinesDlg;

                if (pDlg != null)
                {
                    m_pValue = pDlg.Lines;
                }
            }
        }
    }
}
