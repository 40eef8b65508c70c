/*
 * Picks the label wrapper class from the first series' label type, falls back to the general
 * wrapper, and returns null for a null or empty array.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal static class EditableSeriesLabelFactory
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1502: Method '' has a cyclomatic complexity of '12'.")]
		public static EditableSeriesLabelBase Create(DevExpress.XtraCharts.Series[] pSeries)
		{
			if (pSeries != null && pSeries.Length > 0)
			{
				SeriesLabelBase pLabel = pSeries[0].Label;
				// The tests run in order and the first match wins, so a type must be tested before
				// any type it derives from; the other series are not inspected.
				if ((pLabel as Bar3DSeriesLabel) != null)
				{
					return new EditableBar3DSeriesLabel(pSeries);
				}
				else if ((pLabel as Line3DSeriesLabel) != null)
				{
					return new EditableLine3DSeriesLabel(pSeries);
				}
				else if ((pLabel as PieSeriesLabel) != null)
				{
					return new EditablePieSeriesLabel(pSeries);
				}
				else if ((pLabel as PointSeriesLabel) != null)
				{
					return new EditablePointSeriesLabel(pSeries);
				}
				else if ((pLabel as SideBySideBarSeriesLabel) != null)
				{
					return new EditableSideBySideSeriesLabel(pSeries);
				}
				return new EditableSeriesLabelBase(pSeries);
			}
			return null;
		}
	}
}
