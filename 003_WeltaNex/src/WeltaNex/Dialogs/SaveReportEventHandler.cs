/*
 * Handler signature for report saving, taking a sender and SaveReportEventArgs.
 */
namespace WeltaNex.Dialogs
{
	internal delegate void SaveReportEventHandler(object sender, SaveReportEventArgs e);
}
