/*
 * Follow-up a property change needs, ranging from Unspecified (0) to DataRequery (3).
 */
namespace WeltaNex.EditableControls
{
	internal enum PropertyChangeRequiresEnum
	{
		Unspecified = 0,
		Refresh,
		DataRefresh,
		DataRequery,
	}
}
