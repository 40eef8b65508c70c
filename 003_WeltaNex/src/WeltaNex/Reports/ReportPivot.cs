/*
 * Pivot grid settings of a report: layout text, page settings and two access flags read as
 * PivotFieldAccessEnum. The class also holds the report's field list, which is created once with
 * the pivot and kept across loads, while LoadFields clears and refills it.
 */
using System.Collections.Specialized;
using WeltaNex.Utils;

namespace WeltaNex.Reports
{
	internal class ReportPivot : Properties, WeltaNex.Interfaces.IReportPageSetup
	{
		private ReportFields m_pFields;

		public ReportPivot(Report pReport) : base(pReport, new StringDictionary())
		{
			m_pFields = new ReportFields(pReport);
		}

		public PivotFieldAccessEnum AllowFilterFields
		{
			get
			{
				// Stored as an integer and defaults to 0 when absent. When it is No,
				// ReportField.AllowFilter ignores the per-field flag, and AllowMoveFields acts the
				// same way for moving.
				return (PivotFieldAccessEnum)GetProperty("allowfilterfields", 0);
			}
			set
			{
				SetProperty("allowfilterfields", (int)value);
			}
		}

		public PivotFieldAccessEnum AllowMoveFields
		{
			get
			{
				return (PivotFieldAccessEnum)GetProperty("allowmovefields", 0);
			}
			set
			{
				SetProperty("allowmovefields", (int)value);
			}
		}

		public ReportFields Fields
		{
			get
			{
				return m_pFields;
			}
		}

		public string Layout
		{
			get
			{
				return GetProperty("layout", "");
			}
			set
			{
				SetProperty("layout", value);
			}
		}

		public System.Drawing.Printing.PageSettings PageSettings
		{
			get
			{
				// Built anew on each read from the stored values, with landscape defaulting to
				// true and margins to Jalvedor.cDefaultMargin. Edits to the returned object
				// persist only through the setter.
				System.Drawing.Printing.PageSettings pPageSettings = new System.Drawing.Printing.PageSettings
				{
					Landscape = (GetProperty("landscape", true ? 1 : 0) != 0),
					Margins =
						{
							Bottom = GetProperty("marginbottom", Jalvedor.cDefaultMargin),
							Left = GetProperty("marginleft", Jalvedor.cDefaultMargin),
							Right = GetProperty("marginright", Jalvedor.cDefaultMargin),
							Top = GetProperty("margintop", Jalvedor.cDefaultMargin)
						}

				};
				return pPageSettings;
			}
			set
			{
				SetProperty("landscape", value.Landscape ? 1 : 0);
				SetProperty("marginbottom", value.Margins.Bottom);
				SetProperty("marginleft", value.Margins.Left);
				SetProperty("marginright", value.Margins.Right);
				SetProperty("margintop", value.Margins.Top);
			}
		}
	}
}
