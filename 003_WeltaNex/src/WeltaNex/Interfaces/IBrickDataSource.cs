/*
 * Data behind a brick: its Context and DataTable, plus both Count and FullCount.
 */
using System.Data;
using WeltaNex.Data;

namespace WeltaNex.Interfaces
{
	internal interface IBrickDataSource
	{
		Context Context { get; }
		int Count { get; }
		DataTable DataTable { get; }
		int FullCount { get; }
	}
}
