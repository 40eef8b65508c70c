/*
 * Exposes a chart NumericFormat and an integer precision, both of them settable.
 */
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal interface IEditableNumericOptionsOwner
	{
		NumericFormat Format { get; set; }
		int Precision { get; set; }
	}
}
