/*
 * Builds one DataFetcher per report pivot field, taking its pivot area from the grid field with
 * the same name; the second constructor also adds each fetcher's columns to the table, in field
 * order, as the fetchers are created.
 */
using DevExpress.XtraPivotGrid;
using WeltaNex.Reports;
using System.Collections.Generic;
using System.Data;

namespace WeltaNex.Data {
	class DataFetchers : List<DataFetcher> {
		public DataFetchers(Report pReport, PivotGridFieldCollection pPivotFields, bool bLogFirstFetchError) {
			foreach (ReportField pField in pReport.Pivot.Fields) {
				DataFetcher pFetcher = new DataFetcher(pReport, pField, pPivotFields.GetFieldByName(pField.Name).Area, bLogFirstFetchError);
				this.Add(pFetcher);
			}
		}

		public DataFetchers(Report pReport, PivotGridFieldCollection pPivotFields, DataTable pTable, bool bLogFirstFetchError) {
			foreach (ReportField pField in pReport.Pivot.Fields) {
				DataFetcher pFetcher = new DataFetcher(pReport, pField, pPivotFields.GetFieldByName(pField.Name).Area, bLogFirstFetchError);
				pFetcher.AppendTableColumns(pTable);
				this.Add(pFetcher);
			}
		}
	}
}
