/*
 * Brick editor lifecycle, in which InitializeEditor receives the host IBricksEditor, the Bricks
 * and a preview flag.
 */
using WeltaNex.Controls;

namespace WeltaNex.Interfaces
{
	internal interface IBrickEditorInitialize
	{
		void ActivateEditor();
		void DeactivateEditor();
		void InitializeEditor(IBricksEditor pEditor, Bricks pBricks, bool bPreview);
		void InitializeMenues();
		void InitializeToolbarItems();
		void Terminate();
	}
}
