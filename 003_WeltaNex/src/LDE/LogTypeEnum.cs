/*
 * Mirrors a COM log-type enumeration: None is -1, and the audit values jump to 4 and 6.
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.LogTypeEnum")]
	public enum LogTypeEnum
	{
		lkLogTypeNone = -1,
		lkLogTypeInformation,
		lkLogTypeWarning,
		lkLogTypeError,
		lkLogTypeAuditSuccess = 4,
		lkLogTypeAuditFailure = 6,
	}
}
