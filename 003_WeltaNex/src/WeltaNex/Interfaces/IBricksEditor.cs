/*
 * Host shell for brick editors: it reports the active editor and the preview mode, and it manages
 * the preview and status text. Editors use it to find, enable, check or remove menu items,
 * addressed by menu and item name, and toolbar buttons, addressed by button name.
 */
using System.Windows.Forms;

namespace WeltaNex.Interfaces
{
	internal interface IBricksEditor
	{
		IBrickEditor ActiveEditor { get; }
		int PreviewMode { get; }

		void ActivateEditor(IBrickEditorInitialize pEditor);
		void ChangePreviewSize();
		void ClosePreview();
		void EnableDisableMenuItem(string sMenu, string sItem, bool bEnable);
		void EnableDisableToolbarButton(string sButton, bool bEnable);
		ToolStripMenuItem GetMenuItem(string sMenu, string sItem);
		ToolStripItem GetToolbarButton(string sButton);
		void RemoveMenuItem(string sMenu, string sItem);
		void RemoveToolbarButton(string sButton);
		void ResetStatusText();
		void SetCheckedStatusOnToolbarButton(string sButton, bool bChecked);
		void SetStatusText(string sText);
	}
}
