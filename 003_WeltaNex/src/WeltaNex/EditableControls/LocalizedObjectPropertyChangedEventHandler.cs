/*
 * Handler signature for property changes, taking LocalizedPropertyChangedEventArgs.
 */
namespace WeltaNex.EditableControls
{
	internal delegate void LocalizedObjectPropertyChangedEventHandler(object sender, LocalizedPropertyChangedEventArgs e);
}
