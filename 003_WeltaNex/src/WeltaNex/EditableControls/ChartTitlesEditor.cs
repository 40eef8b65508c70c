/*
 * Opens the chart titles dialog on the chart control, chart brick and current title collection,
 * with no handling on close.
 */
using DevExpress.XtraCharts;
using WeltaNex.Dialogs;
using System.Drawing.Design;
using System.Windows.Forms;
namespace WeltaNex.EditableControls
{
    class ChartTitlesEditor : EditorBase
    {
        protected override Form CreateForm()
        {
            EditableChart pChart = m_pContext.Instance as EditableChart;
            ChartTitleCollection pTitles = m_pValue as ChartTitleCollection;

            // There is no null check, so the edited instance must be an EditableChart.
            return new ChartTitlesDlg(pChart.ChartControl, pChart.ChartBrick, pTitles);
        }
    }
}
