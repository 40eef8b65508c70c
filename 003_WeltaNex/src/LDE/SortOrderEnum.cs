/*
 * Mirrors a COM sort-order enumeration: Any is -1, which makes None 0, the default in IView.Add.
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.SortOrderEnum")]
	public enum SortOrderEnum
	{
		lkSortAny = -1,
		lkSortNone,
		lkSortAscending,
		lkSortDescending
	}
}
