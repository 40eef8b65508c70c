/*
 * Picks the view wrapper from the first series' view, testing 3D bar before plain bar, with the
 * general wrapper as fallback and null for a null or empty array.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal static class EditableSeriesViewFactory
	{
		[SuppressMessage("Microsoft.Maintainability", "CA1502: Method '' has a cyclomatic complexity of '12'.")]
		public static EditableSeriesView Create(DevExpress.XtraCharts.Series[] pSeries)
		{
			if (pSeries != null && pSeries.Length > 0)
			{
				SeriesViewBase pView = pSeries[0].View;
				// Order matters: the first matching test wins.
				if ((pView as Bar3DSeriesView) != null)
				{
					return new Editable3DBarSeriesView(pSeries);
				}
				else if ((pView as BarSeriesView) != null)
				{
					return new EditableBarSeriesView(pSeries);
				}
				return new EditableSeriesView(pSeries);
			}
			return null;
		}
	}
}
