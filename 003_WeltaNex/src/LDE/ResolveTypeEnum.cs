/*
 * Mirrors a COM enumeration choosing between name (0) and local name (1).
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.ResolveTypeEnum")]
	public enum ResolveTypeEnum
	{
		lkResolveToName,
		lkResolveToLocalName
	}
}
