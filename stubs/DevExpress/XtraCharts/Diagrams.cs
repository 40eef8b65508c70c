// Stands in for DevExpress.XtraCharts' diagrams: XYDiagram (2D axes), XYDiagram3D (3D axes), SimpleDiagram and
// SimpleDiagram3D (pies). ChartControl.Diagram is the one that matches the view type of its series.
using System.Drawing;
using System.Xml.Serialization;

namespace DevExpress.XtraCharts
{
	public class Diagram
	{
		/// <summary>The diagram class that draws series of nViewType.</summary>
		internal static System.Type GetDiagramType(ViewType nViewType)
		{
			switch (nViewType)
			{
				case ViewType.Pie:
					return typeof(SimpleDiagram);
				case ViewType.Pie3D:
					return typeof(SimpleDiagram3D);
				case ViewType.ManhattanBar:
				case ViewType.Line3D:
				case ViewType.StepLine3D:
					return typeof(XYDiagram3D);
			}
			// Gantt views fall through to a plain XYDiagram here, whereas DevExpress gives them a
			// GanttDiagram.
			return typeof(XYDiagram);
		}
	}

	public class XYDiagramPane
	{
		public Color BackColor { get; set; } = Color.White;
		public Color BorderColor { get; set; } = Color.Gray;
		public bool BorderVisible { get; set; } = true;
		public RectangleFillStyle FillStyle { get; } = new RectangleFillStyle();
		public Shadow Shadow { get; } = new Shadow();
	}

	public class XYDiagram : Diagram
	{
		public AxisX AxisX { get; } = new AxisX();
		public AxisY AxisY { get; } = new AxisY();
		public XYDiagramPane DefaultPane { get; } = new XYDiagramPane();
		public bool Rotated { get; set; }
	}

	public class XYDiagram3D : Diagram
	{
		public AxisX3D AxisX { get; } = new AxisX3D();
		public AxisY3D AxisY { get; } = new AxisY3D();
		public Color BackColor { get; set; } = Color.White;
		public RectangleFillStyle3D FillStyle { get; } = new RectangleFillStyle3D();
		/// <summary>
		/// These perspective, depth and series-spacing settings are kept but not read when
		/// painting, and 3D diagrams are drawn flat, unlike in DevExpress.
		/// </summary>
		public int PerspectiveAngle { get; set; } = 50;
		public bool PerspectiveEnabled { get; set; } = true;
		public int PlaneDepthFixed { get; set; } = 15;
		[XmlIgnore]
		public bool RuntimeRotation { get; set; }
		public double SeriesDistance { get; set; } = 1.0;
		public int SeriesDistanceFixed { get; set; } = 5;
		public int SeriesIndentFixed { get; set; } = 5;
	}

	public class SimpleDiagram : Diagram
	{
		public int Dimension { get; set; } = 3;
		public LayoutDirection LayoutDirection { get; set; } = LayoutDirection.Horizontal;
	}

	public class SimpleDiagram3D : Diagram
	{
		public int Dimension { get; set; } = 3;
		public LayoutDirection LayoutDirection { get; set; } = LayoutDirection.Horizontal;
		public int PerspectiveAngle { get; set; } = 30;
		public bool PerspectiveEnabled { get; set; } = true;
	}
}
