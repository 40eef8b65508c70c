/*
 * Bit flags for grid areas; the combined members are unions, with All equal to 15.
 */
namespace WeltaNex.Controls
{
	internal enum AreaEnum
	{
		Column = 1,
		Data = 2,
		Filter = 4,
		Row = 8,
		ColumnRow = (Column | Row),
		ColumnFilterRow = (Column | Filter | Row),
		All = (Column | Data | Filter | Row),
	}
}
