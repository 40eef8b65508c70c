// Stands in for DevExpress.XtraCharts' enums and delegates used by 003 WeltaNex. Member names are shown and used as
// translation keys; ViewType numbers are stored in reports ("viewtype", default Bar).
namespace DevExpress.XtraCharts
{
	public enum ViewType
	{
		Bar, StackedBar, FullStackedBar, ManhattanBar, Point, Line, StepLine, Line3D, StepLine3D, Area, StackedArea,
		FullStackedArea, Pie, Pie3D, Stock, CandleStick, RangeBar, SideBySideRangeBar, Gantt, SideBySideGantt
	}

	public enum BarSeriesLabelPosition { Top, Center, TopInside, BottomInside }

	public enum ChartTitleDockStyle { Top, Bottom, Left, Right }

	public enum DashStyle { Empty, Solid, Dash, Dot, DashDot, DashDotDot }

	public enum FillMode { Empty, Solid, Gradient, Hatch }

	public enum FillMode3D { Empty, Solid, Gradient }

	public enum LayoutDirection { Horizontal, Vertical }

	public enum LegendAlignmentHorizontal { LeftOutside, Left, Center, Right, RightOutside }

	public enum LegendAlignmentVertical { TopOutside, Top, Center, Bottom, BottomOutside }

	public enum LegendDirection { TopToBottom, BottomToTop, LeftToRight, RightToLeft }

	public enum NumericFormat { General, Scientific, Percent, Currency, FixedPoint, Number }

	public enum PieSeriesLabelPosition { Inside, Outside, TwoColumns, Radial, Tangent }

	public enum PointView { Argument, Values, ArgumentAndValues, SeriesName, Undefined }

	public enum SeriesPointKey { Argument, Value_1, Value_2, Value_3, Value_4 }

	public enum SortingMode { None, Ascending, Descending }

	public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);

	/// <summary>
	/// Raised when the mouse hovers over or clicks a chart element; Cancel refuses the hot-tracking or selection.
	/// </summary>
	public class HotTrackEventArgs : System.EventArgs
	{
		public HotTrackEventArgs(object pObject)
		{
			Object = pObject;
		}

		public object Object { get; private set; }

		public bool Cancel { get; set; }
	}
}

namespace DevExpress.XtraCharts.Printing
{
	/// <summary>How a chart is sized on the printed page. Stored in reports ("sizemode", default Stretch).</summary>
	public enum PrintSizeMode { None, Stretch, Zoom }
}
