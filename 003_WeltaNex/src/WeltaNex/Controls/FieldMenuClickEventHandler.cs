/*
 * Handler signature for field-menu clicks, taking a sender and FieldSelectedEventArgs.
 */
namespace WeltaNex.Controls
{
	internal delegate void FieldMenuClickEventHandler(object sender, FieldSelectedEventArgs e);
}
