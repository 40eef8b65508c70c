/*
 * Chart-editor callbacks for context menus, mapping an owner to a LocalizedObject, hot-tracked
 * selection and layout changes.
 */
using System.Windows.Forms;
using WeltaNex.EditableControls;

namespace WeltaNex.Interfaces
{
	internal interface IBrickChartEditor
	{
		void ContextMenuOpening(ToolStripItemCollection pItems);
		LocalizedObject GetEditableObjectFromOwner(object pOwner);
		void HotTrackedObjectSelected(object pObject);
		void LayoutModified();
	}
}
