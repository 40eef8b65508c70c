/*
 * Editor bound to one IBrick that receives menu, toolbar, preview-toggle and requery calls.
 * OnMenuItemClick and OnToolbarButtonClick return a bool to their caller.
 */
using System.Windows.Forms;
using WeltaNex.Utils;

namespace WeltaNex.Interfaces
{
	internal interface IBrickEditor
	{
		IBrick Brick { get; }

		void OnMenuDropDown(ToolStripMenuItem pMenu);
		bool OnMenuItemClick(ToolStripMenuItem pItem);
		void OnMenuItemDropDown(ToolStripMenuItem pItem);
		bool OnToolbarButtonClick(ToolStripItem pButton);
		void OnToolbarButtonItemsDropDown(ToolStripItem pButton);
		void OnTogglePreview();
		void Requery(DataRefreshModeEnum nMode);
	}
}
