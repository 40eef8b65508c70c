// Stands in for DevExpress.XtraCharts' chart elements (titles, legend, axes, borders, fills, labels, options).
// They keep what the property grid and 003's chart classes set; ChartPainter draws from them and
// ChartLayoutSerializer saves and loads them.
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace DevExpress.XtraCharts
{
	public class RectangularBorder
	{
		public Color Color { get; set; } = Color.Gray;
		public int Thickness { get; set; } = 1;
		public bool Visible { get; set; } = true;
	}

	public class Shadow
	{
		public Color Color { get; set; } = Color.FromArgb(60, Color.Black);
		public int Size { get; set; } = 2;
		public bool Visible { get; set; }
	}

	public class LineStyle
	{
		public DashStyle DashStyle { get; set; } = DashStyle.Solid;
		public int Thickness { get; set; } = 1;
	}

	public class RectangleFillStyle
	{
		public FillMode FillMode { get; set; } = FillMode.Empty;
	}

	public class RectangleFillStyle3D
	{
		public FillMode3D FillMode { get; set; } = FillMode3D.Empty;
	}

	public class BackgroundImage
	{
		public Image Image { get; set; }
		public bool Stretch { get; set; }
	}

	public class Title
	{
		public bool Antialiasing { get; set; } = true;
		public Font Font { get; set; } = new Font("Tahoma", 12F);
		public string Text { get; set; } = "";
		public Color TextColor { get; set; } = Color.Black;
		public bool Visible { get; set; } = true;
	}

	public class DockableTitle : Title
	{
		public StringAlignment Alignment { get; set; } = StringAlignment.Center;
		public ChartTitleDockStyle Dock { get; set; } = ChartTitleDockStyle.Top;
		public int Indent { get; set; } = 5;
	}

	public class MultilineTitle : DockableTitle
	{
		private string[] m_aLines;

		/// <summary>
		/// The title's text, one element per line; the same array is read back until the text changes, so an editor
		/// that compares what it set with what it reads sees its change.
		/// </summary>
		[XmlIgnore]
		public string[] Lines
		{
			get
			{
				if (m_aLines == null || string.Join(Environment.NewLine, m_aLines) != Text)
					m_aLines = Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
				return m_aLines;
			}
			set
			{
				Text = value == null ? "" : string.Join(Environment.NewLine, value);
				m_aLines = value;
			}
		}
	}

	public class ChartTitle : MultilineTitle
	{
	}

	public class ChartTitleCollection : System.Collections.Generic.List<ChartTitle>
	{
	}

	public class AxisTitle : Title
	{
		public AxisTitle()
		{
			Visible = false;
			Font = new Font("Tahoma", 10F);
		}

		public StringAlignment Alignment { get; set; } = StringAlignment.Center;
	}

	public class Legend
	{
		public LegendAlignmentHorizontal AlignmentHorizontal { get; set; } = LegendAlignmentHorizontal.RightOutside;
		public LegendAlignmentVertical AlignmentVertical { get; set; } = LegendAlignmentVertical.Top;
		public Color BackColor { get; set; } = Color.White;
		public RectangularBorder Border { get; } = new RectangularBorder();
		public LegendDirection Direction { get; set; } = LegendDirection.TopToBottom;
		public Font Font { get; set; } = new Font("Tahoma", 8F);
		public Size MarkerSize { get; set; } = new Size(20, 16);
		public bool MarkerVisible { get; set; } = true;
		public Shadow Shadow { get; } = new Shadow();
		public int SpacingHorizontal { get; set; } = 4;
		public int SpacingVertical { get; set; } = 2;
		public bool Visible { get; set; } = true;
	}

	public class GridLines
	{
		public Color Color { get; set; } = Color.LightGray;
		public LineStyle LineStyle { get; } = new LineStyle();
		public Color MinorColor { get; set; } = Color.WhiteSmoke;
		public LineStyle MinorLineStyle { get; } = new LineStyle();
		public bool MinorVisible { get; set; }
		public bool Visible { get; set; }
	}

	public class NumericOptions
	{
		public NumericFormat Format { get; set; } = NumericFormat.General;
		public int Precision { get; set; } = 2;

		/// <summary>Formats a value by Format and Precision.</summary>
		internal string FormatValue(double dValue)
		{
			switch (Format)
			{
				case NumericFormat.Scientific: return dValue.ToString("E" + Precision);
				case NumericFormat.Percent: return dValue.ToString("P" + Precision);
				case NumericFormat.Currency: return dValue.ToString("C" + Precision);
				case NumericFormat.FixedPoint: return dValue.ToString("F" + Precision);
				case NumericFormat.Number: return dValue.ToString("N" + Precision);
			}
			return dValue.ToString("G");
		}
	}

	public class PercentOptions
	{
		public int PercentageAccuracy { get; set; } = 2;
		public bool ValueAsPercent { get; set; } = true;
	}

	public class AxisRange
	{
		public object MaxValue { get; set; }
	}

	public class AxisLabel
	{
		public int Angle { get; set; }
		public bool Antialiasing { get; set; }
		public string BeginText { get; set; } = "";
		public string EndText { get; set; } = "";
		public Font Font { get; set; } = new Font("Tahoma", 8F);
		public bool Staggered { get; set; }
		public Color TextColor { get; set; } = Color.Black;
		public bool Visible { get; set; } = true;
	}

	public class AxisLabel3D : AxisLabel
	{
	}

	public class Axis
	{
		public GridLines GridLines { get; } = new GridLines();
		public double GridSpacing { get; set; } = 1.0;
		public bool GridSpacingAuto { get; set; } = true;
		public bool Interlaced { get; set; }
		public Color InterlacedColor { get; set; } = Color.FromArgb(245, 245, 245);
		public int MinorCount { get; set; } = 2;
		public NumericOptions NumericOptions { get; } = new NumericOptions();
		public AxisRange Range { get; } = new AxisRange();
		public bool Reverse { get; set; }
	}

	public class Axis2D : Axis
	{
		public Color Color { get; set; } = Color.DimGray;
		public AxisLabel Label { get; } = new AxisLabel();
		public int Thickness { get; set; } = 1;
		public AxisTitle Title { get; } = new AxisTitle();
		public bool Visible { get; set; } = true;
	}

	public class AxisX : Axis2D
	{
	}

	public class AxisY : Axis2D
	{
		public AxisY()
		{
			GridLines.Visible = true;
		}
	}

	public class Axis3D : Axis
	{
		public AxisLabel3D Label { get; } = new AxisLabel3D();
	}

	public class AxisX3D : Axis3D
	{
	}

	public class AxisY3D : Axis3D
	{
		public AxisY3D()
		{
			GridLines.Visible = true;
		}
	}

	/// <summary>Options that size the chart on the printed page.</summary>
	public class ChartOptionsPrint
	{
		public Printing.PrintSizeMode SizeMode { get; set; } = Printing.PrintSizeMode.Stretch;
	}
}
