/*
 * Combo box entry with an integer Image value and its Text.
 */
namespace WeltaNex.Interfaces
{
	internal interface IComboBoxImageItem
	{
		int  Image { get; }
		string Text { get; }
	}
}
