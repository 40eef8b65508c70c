/*
 * Comparer contract with a write-only ReportField and a Compare that takes the args plus a
 * DataTable.
 */
using System.Data;
using WeltaNex.Reports;

namespace WeltaNex.Data
{
	internal interface ICustomComparer
	{
		ReportField Field { set; }

		void Compare(CustomCompareArgs e, DataTable pData);
	}
}
