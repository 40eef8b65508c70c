/*
 * Opens a chart-fields dialog for the chart brick of the EditableChart being edited, and returns
 * null when the edited instance is not an EditableChart. After the dialog closes, an OK result
 * makes the chart fire a Refresh property change.
 */
using WeltaNex.Dialogs;
using System.Drawing.Design;
using System.Windows.Forms;
namespace WeltaNex.EditableControls
{
    class ChartFieldsEditor : EditorBase
    {
        protected override Form CreateForm()
        {
            EditableChart pChart = m_pContext.Instance as EditableChart;
            if (pChart != null)
            {
                return new ChartFieldsDlg(pChart.ChartBrick);
            }

            return null;
        }

        protected override void OnFormClosed(Form pForm, DialogResult nResult)
        {
            // All three checks must pass: the form must be the fields dialog, the instance a
            // chart, and the result OK, so Cancel triggers no refresh.
            if (pForm is ChartFieldsDlg
                && m_pContext.Instance is EditableChart
                && nResult == DialogResult.OK)
            {
                (m_pContext.Instance as EditableChart).FirePropertyValueChanged(PropertyChangeRequiresEnum.Refresh);
            }
        }

    }
}
