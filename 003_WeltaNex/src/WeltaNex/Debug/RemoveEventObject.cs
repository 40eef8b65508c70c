/*
 * Delegate signature that takes only a LimeEvents sender and returns nothing.
 */
namespace WeltaNex.Debug
{
	internal delegate void RemoveEventObject(LimeEvents sender);
}
