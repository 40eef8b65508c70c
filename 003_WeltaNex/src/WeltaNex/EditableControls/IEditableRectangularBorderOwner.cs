/*
 * Exposes a get-only chart Border, which is edited in place, plus a Modified notification.
 */
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal interface IEditableRectangularBorderOwner
	{
		RectangularBorder Border { get; }

		void Modified();
	}
}
