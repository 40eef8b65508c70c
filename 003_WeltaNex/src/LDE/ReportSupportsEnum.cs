/*
 * Mirrors a COM report-capability enumeration of single-bit values from 1 to 32; PrintPreview gets
 * 2 implicitly.
 */
using System.Runtime.InteropServices;

namespace LDE
{
	[TypeIdentifier("64495462-2BFB-11D4-847A-0050DA346D7F", "LDE.ReportSupportsEnum")]
	public enum ReportSupportsEnum
	{
		lkReportSupportsPrintOut = 1,
		lkReportSupportsPrintPreview,
		lkReportSupportsConfigure = 4,
		lkReportSupportsContext = 8,
		lkReportSupportsClass = 16,
		lkReportSupportsPrintInspector = 32,
	}
}
