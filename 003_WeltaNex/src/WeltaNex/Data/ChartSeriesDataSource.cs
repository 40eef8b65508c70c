using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPivotGrid.Localization;
using WeltaNex.Reports;

namespace WeltaNex.Data
{
	/// <summary>
	/// One point of a chart series: an argument and its summarized value.
	/// </summary>
	internal class ChartSeriesPointData
	{
		public ChartSeriesPointData(string sArgumentText, double dValue)
		{
			ArgumentText = sArgumentText;
			ValueAsDouble = dValue;
		}

		public string ArgumentText { get; private set; }

		public double ValueAsDouble { get; private set; }
	}

	/// <summary>
	/// One chart series: its name and points.
	/// </summary>
	internal class ChartSeriesData
	{
		public ChartSeriesData(string sName, ChartSeriesPointData[] pPoints)
		{
			Name = sName;
			Points = pPoints;
		}

		public string Name { get; private set; }

		public ChartSeriesPointData[] Points { get; private set; }
	}

	/// <summary>
	/// Groups the rows of the chart's data into series by the legend field and into arguments by
	/// the X-axis field, summarizing the value (Y-axis) field with its pivot field's summary type.
	/// The rows and values are those the pivot grid shows: its filters and top values apply.
	/// With a legend field only, the one series has a point per legend value; with no legend field,
	/// the one series (named after the value field) has a point per X-axis value, or one point.
	/// </summary>
	internal class ChartSeriesDataSource
	{
		public ChartSeriesDataSource(ReportChart pChart, ChartDataSource pDataSource)
		{
			ReportField pLegend = pChart.LegendField;
			ReportField pAxisX = pChart.AxisXField;
			ReportField pAxisY = pChart.AxisYField;
			PivotGridField pValueField = pDataSource.GetPivotField(pAxisY);
			DataTable pTable = pDataSource.DataTable;

			Series = new ChartSeriesData[0];
			if (pAxisY == null || pValueField == null || pTable == null)
				return;

			PivotGridField pLegendField = pDataSource.GetPivotField(pLegend);
			PivotGridField pArgumentField = pDataSource.GetPivotField(pAxisX);
			string sLegendColumn = Column(pLegendField, pTable);
			string sArgumentColumn = Column(pArgumentField, pTable);
			string sValueColumn = Column(pValueField, pTable);
			if (sLegendColumn != null && sArgumentColumn == null)
			{
				// The legend values become the arguments of the one series.
				sArgumentColumn = sLegendColumn;
				pArgumentField = pLegendField;
				sLegendColumn = null;
			}

			var pRows = new List<DataRow>();
			foreach (DataRow pRow in pTable.Rows)
			{
				if (pRow.RowState != DataRowState.Deleted && !IsFilteredOut(pDataSource.PivotGrid, pRow))
					pRows.Add(pRow);
			}
			Dictionary<object, object> pShownSeries = sLegendColumn == null ? null : TopValues(pLegendField, sLegendColumn, pRows);
			Dictionary<object, object> pShownArguments = sArgumentColumn == null ? null : TopValues(pArgumentField, sArgumentColumn, pRows);

			var pSeries = new SortedDictionary<object, SortedDictionary<object, List<object>>>(new ValueComparer());
			foreach (DataRow pRow in pRows)
			{
				object pSeriesKey = sLegendColumn == null ? "" : pRow[sLegendColumn];
				object pArgument = sArgumentColumn == null ? (object)pValueField.Caption : pRow[sArgumentColumn];
				if ((pShownSeries != null && !pShownSeries.TryGetValue(pSeriesKey, out pSeriesKey)) ||
					(pShownArguments != null && !pShownArguments.TryGetValue(pArgument, out pArgument)))
					continue;
				SortedDictionary<object, List<object>> pPoints;
				if (!pSeries.TryGetValue(pSeriesKey, out pPoints))
					pSeries.Add(pSeriesKey, pPoints = new SortedDictionary<object, List<object>>(new ValueComparer()));
				List<object> pValues;
				if (!pPoints.TryGetValue(pArgument, out pValues))
					pPoints.Add(pArgument, pValues = new List<object>());
				pValues.Add(sValueColumn == null ? null : pRow[sValueColumn]);
			}

			var pResult = new List<ChartSeriesData>();
			foreach (KeyValuePair<object, SortedDictionary<object, List<object>>> pEntry in pSeries)
			{
				var pPointData = new List<ChartSeriesPointData>();
				foreach (KeyValuePair<object, List<object>> pPoint in pEntry.Value)
					pPointData.Add(new ChartSeriesPointData(Text(pPoint.Key), Summarize(pPoint.Value, pValueField.SummaryType)));
				string sName = sLegendColumn == null ? pValueField.Caption : Text(pEntry.Key);
				pResult.Add(new ChartSeriesData(sName, pPointData.ToArray()));
			}
			Series = pResult.ToArray();
		}

		public ChartSeriesData[] Series { get; private set; }

		private static string Column(PivotGridField pField, DataTable pTable)
		{
			if (pField == null || !pTable.Columns.Contains(pField.FieldName))
				return null;
			return pField.FieldName;
		}

		/// <summary>
		/// A row the pivot grid leaves out: its value of a row, column or filter field is one of
		/// that field's excluded filter values.
		/// </summary>
		private static bool IsFilteredOut(PivotGridControl pGrid, DataRow pRow)
		{
			foreach (PivotGridField pField in pGrid.Fields)
			{
				if (pField.Area == PivotArea.DataArea || !pRow.Table.Columns.Contains(pField.FieldName))
					continue;
				foreach (object pExcluded in pField.FilterValues.ValuesExcluded)
				{
					if (object.Equals(pExcluded ?? DBNull.Value, pRow[pField.FieldName]))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The values of the field that the pivot grid shows, each mapped to what it shows: with a
		/// top value count only the first values (by value, or largest summary first when sorted by
		/// a summary), the rest under the "others" text when asked, else left out. Null when the
		/// field shows all its values.
		/// </summary>
		private static Dictionary<object, object> TopValues(PivotGridField pField, string sColumn, List<DataRow> pRows)
		{
			if (pField.TopValueCount <= 0)
				return null;
			PivotGridField pSummaryField = pField.SortBySummaryInfo.Field as PivotGridField;
			string sSummaryColumn = pRows.Count == 0 ? null : Column(pSummaryField, pRows[0].Table);
			var pValues = new SortedDictionary<object, List<object>>(new ValueComparer());
			foreach (DataRow pRow in pRows)
			{
				List<object> pSummaryValues;
				if (!pValues.TryGetValue(pRow[sColumn], out pSummaryValues))
					pValues.Add(pRow[sColumn], pSummaryValues = new List<object>());
				pSummaryValues.Add(sSummaryColumn == null ? null : pRow[sSummaryColumn]);
			}
			List<object> pOrder = pValues.Keys.ToList();
			if (sSummaryColumn != null)
				pOrder = pOrder.OrderByDescending(v => Summarize(pValues[v], pSummaryField.SummaryType)).ToList();
			int nKeep = pField.TopValueType == PivotTopValueType.Percent
				? (int)Math.Ceiling(pOrder.Count * Math.Min(100, pField.TopValueCount) / 100.0)
				: pField.TopValueCount;
			string sOthers = PivotGridLocalizer.Active.GetLocalizedString(PivotGridStringId.TopValueOthersRow);
			var pShown = new Dictionary<object, object>();
			for (int i = 0; i < pOrder.Count; i++)
			{
				if (i < nKeep || pField.TopValueShowOthers)
					pShown.Add(pOrder[i], i < nKeep ? pOrder[i] : sOthers);
			}
			return pShown;
		}

		private static string Text(object pValue)
		{
			if (pValue == null || pValue == DBNull.Value)
				return "";
			if (pValue is DateTime)
				return ((DateTime)pValue).ToShortDateString();
			return Convert.ToString(pValue, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Count counts the values that are not empty, as the pivot grid does; the other summaries
		/// use the numeric values and skip empty ones.
		/// </summary>
		public static double Summarize(List<object> pValues, PivotSummaryType nType)
		{
			if (nType == PivotSummaryType.Count)
				return pValues.Count(v => v != null && v != DBNull.Value);
			var pNumbers = new List<double>();
			foreach (object pValue in pValues)
			{
				if (pValue == null || pValue == DBNull.Value)
					continue;
				try
				{
					pNumbers.Add(Convert.ToDouble(pValue, CultureInfo.InvariantCulture));
				}
				catch (FormatException)
				{
				}
				catch (InvalidCastException)
				{
				}
			}
			if (pNumbers.Count == 0)
				return 0;
			double dSum = 0, dMin = double.MaxValue, dMax = double.MinValue;
			foreach (double d in pNumbers)
			{
				dSum += d;
				dMin = Math.Min(dMin, d);
				dMax = Math.Max(dMax, d);
			}
			double dAverage = dSum / pNumbers.Count;
			switch (nType)
			{
				case PivotSummaryType.Min:
					return dMin;
				case PivotSummaryType.Max:
					return dMax;
				case PivotSummaryType.Average:
					return dAverage;
				case PivotSummaryType.StdDev:
				case PivotSummaryType.Var:
					if (pNumbers.Count < 2)
						return 0;
					double dSquares = 0;
					foreach (double d in pNumbers)
						dSquares += (d - dAverage) * (d - dAverage);
					double dVar = dSquares / (pNumbers.Count - 1);
					return nType == PivotSummaryType.Var ? dVar : Math.Sqrt(dVar);
				default:
					return dSum;
			}
		}

		/// <summary>
		/// Orders values as the pivot grid does: empty first, then numbers, dates or text.
		/// </summary>
		private class ValueComparer : IComparer<object>
		{
			public int Compare(object a, object b)
			{
				bool bEmptyA = a == null || a == DBNull.Value, bEmptyB = b == null || b == DBNull.Value;
				if (bEmptyA || bEmptyB)
					return bEmptyA == bEmptyB ? 0 : (bEmptyA ? -1 : 1);
				if (a.GetType() == b.GetType() && a is IComparable)
					return ((IComparable)a).CompareTo(b);
				return string.Compare(Text(a), Text(b), StringComparison.CurrentCulture);
			}
		}
	}
}
