/*
 * Exposes a get-only chart Shadow, which is edited in place, plus a Modified notification.
 */
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal interface IEditableShadowOwner
	{
		Shadow Shadow { get; }

		void Modified();
	}
}
