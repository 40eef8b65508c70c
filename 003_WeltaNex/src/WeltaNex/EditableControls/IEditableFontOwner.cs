/*
 * Contract for objects whose Font can be both read and replaced.
 */
using System.Drawing;

namespace WeltaNex.EditableControls
{
	internal interface IEditableFontOwner
	{
		Font Font { get; set; }
	}
}
