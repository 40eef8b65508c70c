/*
 * Converts between DevExpress pivot summary types and their localized labels from the "Summary"
 * section, and supplies them as an exclusive drop-down list for property grids. Numeric fields
 * (double or int) offer seven summaries; other fields offer only Count, Max and Min. The field's
 * data type is read from the edited EditableField when one is the context instance.
 */
using System;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraCharts;
using DevExpress.XtraPivotGrid;
using WeltaNex.Utils;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;

namespace WeltaNex.Converters
{
	internal class SummaryTypeConverter : TypeConverter
	{
		public static string[] GetOptions()
		{
			return GetOptions(typeof(double));
		}

		/// <summary>
		/// A SortedList is used so the labels come back alphabetically by their localized text. Its
		/// values are unused. Add throws if two localized labels are equal, since keys must be
		/// unique.
		/// </summary>
		public static string[] GetOptions(Type pType)
		{

			SortedList<string, int> pValues = new SortedList<string, int>();
			string[] sValues = null;

			if ((typeof(double) == pType) || (typeof(int) == pType)) {

				pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Average.ToString(), "Summary"), 0);
				pValues.Add(AddinLocalizer.GetString(PivotSummaryType.StdDev.ToString(), "Summary"), 0);
				pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Sum.ToString(), "Summary"), 0);
				pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Var.ToString(), "Summary"), 0);
			}

			// All types
			pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Count.ToString(), "Summary"), 0);
			pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Max.ToString(), "Summary"), 0);
			pValues.Add(AddinLocalizer.GetString(PivotSummaryType.Min.ToString(), "Summary"), 0);

			// Copy to array
			sValues = new string[pValues.Count];

			for (int nPos = 0; nPos < pValues.Count; nPos ++) {
				sValues[nPos] = pValues.Keys[nPos];
			}

			return sValues;
		}

		/// <summary>
		/// Any summary type not listed here, Count included, maps to the Count label.
		/// </summary>
		public static string GetString(PivotSummaryType nValue)
		{
			switch(nValue) {
				case PivotSummaryType.Sum:
					return AddinLocalizer.GetString(PivotSummaryType.Sum.ToString(), "Summary");
				case PivotSummaryType.Min:
					return AddinLocalizer.GetString(PivotSummaryType.Min.ToString(), "Summary");
				case PivotSummaryType.Max:
					return AddinLocalizer.GetString(PivotSummaryType.Max.ToString(), "Summary");
				case PivotSummaryType.Average:
					return AddinLocalizer.GetString(PivotSummaryType.Average.ToString(), "Summary");
				case PivotSummaryType.Var:
					return AddinLocalizer.GetString(PivotSummaryType.Var.ToString(), "Summary");
				case PivotSummaryType.StdDev:
					return AddinLocalizer.GetString(PivotSummaryType.StdDev.ToString(), "Summary");
				default:
					return AddinLocalizer.GetString(PivotSummaryType.Count.ToString(), "Summary");
			}
		}
		/// <summary>
		/// Matches the text against each localized label in turn. Empty or unmatched text falls
		/// back to Count, mirroring GetString's default.
		/// </summary>
		public static PivotSummaryType GetValue(string sText)
		{

			if (sText.Length > 0) {
				if (AddinLocalizer.GetString(PivotSummaryType.Average.ToString(), "Summary") == sText) {
					return PivotSummaryType.Average;
				} else if (AddinLocalizer.GetString(PivotSummaryType.Max.ToString(), "Summary") == sText) {
					return PivotSummaryType.Max;
				} else if (AddinLocalizer.GetString(PivotSummaryType.Min.ToString(), "Summary") == sText) {
					return PivotSummaryType.Min;
				} else if (AddinLocalizer.GetString(PivotSummaryType.StdDev.ToString(), "Summary") == sText) {
					return PivotSummaryType.StdDev;
				} else if (AddinLocalizer.GetString(PivotSummaryType.Sum.ToString(), "Summary") == sText) {
					return PivotSummaryType.Sum;
				} else if (AddinLocalizer.GetString(PivotSummaryType.Var.ToString(), "Summary") == sText) {
					return PivotSummaryType.Var;
				}
			}

			return PivotSummaryType.Count;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// For example, a field whose RawDataType is "System.Double" gets seven options, and one
		/// whose type is "System.String" gets three. An unresolvable type name makes Type.GetType
		/// return null, which also yields the three common options.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			StringCollection pValues = new StringCollection();
			EditableControls.EditableField pControl = null;

			// Get type of data
			if (context != null) {
				pControl = context.Instance as EditableControls.EditableField;
			}

			if (pControl != null) {
				pValues.AddRange(GetOptions(Type.GetType(pControl.RawDataType)));
			} else {
				pValues.AddRange(GetOptions());
			}

			return new StandardValuesCollection(pValues);
		}

		/// <summary>
		/// Numeric types accept every summary. Other types accept only values whose enum position
		/// lies between Count and Max inclusive.
		/// </summary>
		public static bool IsValid(Type pType, PivotSummaryType nSummary)
		{
			// Handles all types
			if ((typeof(double) == pType) || (typeof(int) == pType)) {
				return true;
			}

			// All types
			if ((nSummary >= PivotSummaryType.Count) && (nSummary <= PivotSummaryType.Max)) {
				return true;
			}

			return false;
		}
	}
}
