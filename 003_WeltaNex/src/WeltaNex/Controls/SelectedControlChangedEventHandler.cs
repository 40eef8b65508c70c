/*
 * Handler signature that passes a LocalizedObject directly as its argument instead of an
 * EventArgs.
 */
using System;
using WeltaNex.EditableControls;

namespace WeltaNex.Controls
{
	internal delegate void SelectedControlChangedEventHandler(Object sender, LocalizedObject e);
}
