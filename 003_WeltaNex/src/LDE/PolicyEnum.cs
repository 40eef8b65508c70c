/*
 * Mirrors a COM policy enumeration with implicit values from None (0) to All (3).
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.PolicyEnum")]
	public enum PolicyEnum
	{
		lkPolicyNone,
		lkPolicyAdministrator,
		lkPolicyMyself,
		lkPolicyAll
	}
}
