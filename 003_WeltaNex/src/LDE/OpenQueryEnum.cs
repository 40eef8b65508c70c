/*
 * Mirrors a COM query-open option enumeration: Explicit and Count both equal 2, and every later
 * member is a single bit, from 4 up to 524288.
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.OpenQueryEnum")]
	public enum OpenQueryEnum
	{
		lkOpenQueryDefault,
		lkOpenQueryDistinct,
		lkOpenQueryExplicit,
		lkOpenQueryCount = 2,
		lkOpenQueryIncludeText = 4,
		lkOpenQueryMetadata = 65536,
		lkOpenQueryFileInfo = 131072,
		lkOpenQueryDescriptive = 262144,
		lkOpenQueryRawLinks = 524288,
	}
}
