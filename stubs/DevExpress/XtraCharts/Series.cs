// Stands in for DevExpress.XtraCharts' series, points, views, labels and point options. A series' view type decides
// which view, label and point-options classes it holds and which diagram the chart shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace DevExpress.XtraCharts
{
	public class SeriesViewBase
	{
		public SeriesViewBase()
		{
		}

		internal SeriesViewBase(ViewType nViewType)
		{
			ViewType = nViewType;
		}

		/// <summary>The view type this view draws.</summary>
		[XmlIgnore]
		public ViewType ViewType { get; internal set; }

		/// <summary>Colour of the series; empty takes the palette colour.</summary>
		public Color Color { get; set; } = Color.Empty;

		/// <summary>Creates the view that matches nViewType.</summary>
		internal static SeriesViewBase Create(ViewType nViewType)
		{
			switch (nViewType)
			{
				case ViewType.Bar:
				case ViewType.StackedBar:
				case ViewType.FullStackedBar:
				case ViewType.RangeBar:
				case ViewType.SideBySideRangeBar:
				case ViewType.Gantt:
				case ViewType.SideBySideGantt:
					return new BarSeriesView(nViewType);
				case ViewType.ManhattanBar:
					return new ManhattanBarSeriesView();
			}
			// Every type not listed gets a plain SeriesViewBase in this stub, while DevExpress
			// creates a view class of its own for each type, such as line, area or pie views.
			return new SeriesViewBase(nViewType);
		}
	}

	public class BarSeriesView : SeriesViewBase
	{
		internal BarSeriesView(ViewType nViewType) : base(nViewType)
		{
		}

		public double BarWidth { get; set; } = 0.6;
		public RectangleFillStyle FillStyle { get; } = new RectangleFillStyle { FillMode = FillMode.Solid };
	}

	public class Bar3DSeriesView : SeriesViewBase
	{
		internal Bar3DSeriesView(ViewType nViewType) : base(nViewType)
		{
		}

		public double BarDepth { get; set; } = 0.6;
		public bool BarDepthAuto { get; set; } = true;
		public double BarWidth { get; set; } = 0.6;
		public RectangleFillStyle3D FillStyle { get; } = new RectangleFillStyle3D { FillMode = FillMode3D.Solid };
	}

	public class ManhattanBarSeriesView : Bar3DSeriesView
	{
		public ManhattanBarSeriesView() : base(ViewType.ManhattanBar)
		{
		}
	}

	public class SeriesLabelBase
	{
		public Color BackColor { get; set; } = Color.White;
		public RectangularBorder Border { get; } = new RectangularBorder();
		public Font Font { get; set; } = new Font("Tahoma", 8F);
		public Color LineColor { get; set; } = Color.Gray;
		public int LineLength { get; set; } = 10;
		public LineStyle LineStyle { get; } = new LineStyle();
		public bool LineVisible { get; set; } = true;
		public Shadow Shadow { get; } = new Shadow();
		public Color TextColor { get; set; } = Color.Black;
		public bool Visible { get; set; } = true;

		/// <summary>Creates the label that matches nViewType.</summary>
		internal static SeriesLabelBase Create(ViewType nViewType)
		{
			switch (nViewType)
			{
				case ViewType.Bar:
				case ViewType.StackedBar:
				case ViewType.FullStackedBar:
					return new SideBySideBarSeriesLabel();
				case ViewType.ManhattanBar:
					return new Bar3DSeriesLabel();
				case ViewType.Point:
				case ViewType.Line:
				case ViewType.StepLine:
				case ViewType.Area:
				case ViewType.StackedArea:
				case ViewType.FullStackedArea:
					return new PointSeriesLabel();
				case ViewType.Line3D:
				case ViewType.StepLine3D:
					return new Line3DSeriesLabel();
				case ViewType.Pie:
				case ViewType.Pie3D:
					return new PieSeriesLabel();
			}
			return new SeriesLabelBase();
		}
	}

	public class SideBySideBarSeriesLabel : SeriesLabelBase
	{
	}

	public class Bar3DSeriesLabel : SeriesLabelBase
	{
	}

	public class Line3DSeriesLabel : SeriesLabelBase
	{
	}

	public class PointSeriesLabel : SeriesLabelBase
	{
		public int Angle { get; set; } = 45;
	}

	public class PieSeriesLabel : SeriesLabelBase
	{
		public PieSeriesLabelPosition Position { get; set; } = PieSeriesLabelPosition.Outside;
	}

	public class PointOptions
	{
		public string Pattern { get; set; } = "";
		public PointView PointView { get; set; } = PointView.Values;
		public NumericOptions ValueNumericOptions { get; } = new NumericOptions();

		/// <summary>Creates the point options that match nViewType.</summary>
		internal static PointOptions Create(ViewType nViewType)
		{
			return (nViewType == ViewType.Pie || nViewType == ViewType.Pie3D) ? new PiePointOptions() : new PointOptions();
		}

		/// <summary>A value as its format shows it; a percent format shows its share of dTotal where that isn't 0.</summary>
		internal string FormatValue(double dValue, double dTotal)
		{
			return ValueNumericOptions.FormatValue(ValueNumericOptions.Format == NumericFormat.Percent && dTotal != 0 ? dValue / dTotal : dValue);
		}

		/// <summary>Text of a point's label: the pattern ({A} argument, {V} value, {S} series) or the point view, with the
		/// value formatted against dTotal.</summary>
		internal virtual string GetText(string sSeries, SeriesPoint pPoint, double dTotal)
		{
			string sValue = FormatValue(pPoint.Value, dTotal);
			if (Pattern.Length > 0)
			{
				// Only the exact tokens {A}, {V} and {S} are replaced, so a token with a format
				// specifier such as {V:F2} stays in the text as written; DevExpress patterns apply
				// such specifiers.
				return Pattern.Replace("{A}", pPoint.Argument).Replace("{V}", sValue).Replace("{S}", sSeries);
			}
			switch (PointView)
			{
				case PointView.Argument: return pPoint.Argument;
				case PointView.ArgumentAndValues: return pPoint.Argument + ": " + sValue;
				case PointView.SeriesName: return sSeries;
			}
			return sValue;
		}
	}

	public class PiePointOptions : PointOptions
	{
		public PercentOptions PercentOptions { get; } = new PercentOptions();

		internal override string GetText(string sSeries, SeriesPoint pPoint, double dTotal)
		{
			if (!PercentOptions.ValueAsPercent || dTotal == 0 || Pattern.Length > 0)
			{
				return base.GetText(sSeries, pPoint, dTotal);
			}
			string sValue = (pPoint.Value / dTotal).ToString(
				ValueNumericOptions.Format == NumericFormat.Percent ? "P" + ValueNumericOptions.Precision : "P" + PercentOptions.PercentageAccuracy);
			switch (PointView)
			{
				case PointView.Argument: return pPoint.Argument;
				case PointView.ArgumentAndValues: return pPoint.Argument + ": " + sValue;
				case PointView.SeriesName: return sSeries;
			}
			return sValue;
		}
	}

	public class SeriesPoint
	{
		public SeriesPoint(string sArgument, double dValue)
		{
			Argument = sArgument ?? "";
			Values = new[] { dValue };
		}

		public string Argument { get; set; }

		public double[] Values { get; private set; }

		internal double Value
		{
			get { return Values.Length > 0 ? Values[0] : 0; }
		}
	}

	public class SeriesPointCollection : List<SeriesPoint>
	{
	}

	/// <summary>Settings shared by a series and the chart's series template.</summary>
	public class SeriesBase
	{
		private SeriesViewBase m_pView;

		internal SeriesBase(ViewType nViewType)
		{
			ChangeView(nViewType);
		}

		/// <summary>Gives the series the view, label and point options of nViewType.</summary>
		public void ChangeView(ViewType nViewType)
		{
			View = SeriesViewBase.Create(nViewType);
		}

		[XmlIgnore]
		public SeriesLabelBase Label { get; private set; }

		[XmlIgnore]
		public PointOptions PointOptions { get; private set; }

		public SortingMode SeriesPointsSorting { get; set; } = SortingMode.None;

		public SeriesPointKey SeriesPointsSortingKey { get; set; } = SeriesPointKey.Argument;

		/// <summary>The view; a view of another type brings the label and point options of that type.</summary>
		[XmlIgnore]
		public SeriesViewBase View
		{
			get { return m_pView; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (m_pView == null || m_pView.ViewType != value.ViewType)
				{
					Label = SeriesLabelBase.Create(value.ViewType);
					PointOptions = PointOptions.Create(value.ViewType);
				}
				m_pView = value;
			}
		}

		public bool Visible { get; set; } = true;
	}

	public class Series : SeriesBase
	{
		public Series(string sName, ViewType nViewType) : base(nViewType)
		{
			Name = sName ?? "";
		}

		[XmlIgnore]
		public string Name { get; set; }

		public SeriesPointCollection Points { get; } = new SeriesPointCollection();

		/// <summary>The points in the order SeriesPointsSorting and SeriesPointsSortingKey give.</summary>
		internal List<SeriesPoint> GetSortedPoints()
		{
			List<SeriesPoint> pPoints = new List<SeriesPoint>(Points);
			if (SeriesPointsSorting != SortingMode.None)
			{
				// Every key other than Argument compares the first value, so Value_2, Value_3 and
				// Value_4 sort exactly like Value_1 here; DevExpress sorts by the value the key
				// names.
				Comparison<SeriesPoint> pCompare = SeriesPointsSortingKey == SeriesPointKey.Argument
					? (Comparison<SeriesPoint>)((a, b) => string.Compare(a.Argument, b.Argument, StringComparison.CurrentCulture))
					: (a, b) => a.Value.CompareTo(b.Value);
				pPoints.Sort(SeriesPointsSorting == SortingMode.Ascending ? pCompare : (a, b) => pCompare(b, a));
			}
			return pPoints;
		}
	}

	public class SeriesCollection : List<Series>
	{
	}
}
