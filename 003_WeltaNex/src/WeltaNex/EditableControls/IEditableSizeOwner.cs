/*
 * Contract for objects whose Size can be both read and assigned.
 */
using System.Drawing;

namespace WeltaNex.EditableControls
{
	internal interface IEditableSizeOwner
	{
		Size Size { get; set; }
	}
}
