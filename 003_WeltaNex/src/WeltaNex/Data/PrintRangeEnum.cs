/*
 * Print range choices where Both (3) equals Pivot plus Chart.
 */
namespace WeltaNex.Data
{
	public enum PrintRangeEnum
	{
		Pivot = 1,
		Chart = 2,
		Both = 3
	}
}
