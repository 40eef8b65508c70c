/*
 * Builds the series collection editing dialog for a chart, or returns null when the edited
 * instance is not an EditableChart or the value is not an EditableCollection.
 */
using System.Windows.Forms;
using WeltaNex.Dialogs;

namespace WeltaNex.EditableControls
{
	internal class EditableSeriesCollectionEditor : EditorBase
	{
		protected override Form CreateForm()
		{
			EditableChart pEditChart = m_pContext.Instance as EditableChart;
			EditableCollection pCollection = m_pValue as EditableCollection;
			if(pEditChart != null && pCollection != null)
			{
				var editObject = new EditableSeriesCollectionEditorObject(pEditChart, pCollection);
				EditableCollectionEditorDlg dlg = new EditableCollectionEditorDlg("SeriesCaption", editObject);
				return dlg;
			}
			return null;
		}
	}
}
