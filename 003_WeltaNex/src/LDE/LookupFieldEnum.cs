/*
 * Mirrors a COM field-lookup enumeration: values run 0 to 4, skip 5, and continue from ByID at 6
 * up to ByLocalNamePath at 11.
 */
using System.Runtime.InteropServices;
using LDE;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.LookupFieldEnum")]
	public enum LookupFieldEnum
	{
		lkLookupFieldUnspecified,
		lkLookupFieldByIndex,
		lkLookupFieldByName,
		lkLookupFieldByLocalName,
		lkLookupFieldByPath,
		lkLookupFieldByID = 6,
		lkLookupFieldByType,
		lkLookupFieldByLabel,
		lkLookupFieldByRelation,
		lkLookupFieldByNamePath,
		lkLookupFieldByLocalNamePath,
	}
}
