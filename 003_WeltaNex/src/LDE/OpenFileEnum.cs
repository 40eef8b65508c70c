/*
 * Mirrors a COM enumeration of file-open modes, numbered 0 to 3 in declaration order.
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.OpenFileEnum")]
	public enum OpenFileEnum
	{
		lkOpenFileCreateNew,
		lkOpenFileCreateAlways,
		lkOpenFileOpenExisting,
		lkOpenFileOpenAlways
	}
}
