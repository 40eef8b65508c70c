/*
 * Wraps DevExpress chart diagrams in editable objects for a property grid. EditableDiagramFactory
 * picks the wrapper from the diagram's runtime type. Each wrapper forwards its properties straight
 * to the diagram it holds, and boolean settings pass through the base class TrueFalse helper as
 * strings. The XY wrappers create their axis and shadow wrappers on first read and then return the
 * same instance. Their BackColor setters also switch the fill mode, so an empty color turns the
 * fill off.
 */
using System.ComponentModel;
using Nordalix.Translation;
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	static class EditableDiagramFactory
	{
		/// <summary>
		/// Returns null both for a null diagram and for any type other than the four handled here,
		/// so callers must allow for no wrapper.
		/// </summary>
		public static EditableDiagram Create(object pDiagram)
		{
			if (pDiagram != null)
			{
				if (pDiagram is SimpleDiagram)
				{
					return new EditableSimpleDiagram(pDiagram as SimpleDiagram);
				}
				else if (pDiagram is SimpleDiagram3D)
				{
					return new EditableSimpleDiagram3D(pDiagram as SimpleDiagram3D);
				}
				else if (pDiagram is XYDiagram)
				{
					return new EditableXYDiagram(pDiagram as XYDiagram);
				}
				else if (pDiagram is XYDiagram3D)
				{
					return new EditableXYDiagram3D(pDiagram as XYDiagram3D);
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Shared base for the four diagram wrappers. The constructor is protected so only subclasses
	/// are created, and ToString returns an empty string rather than the type name.
	/// </summary>
	[TypeConverter(typeof(Converters.EditableConverter))]
	internal class EditableDiagram : EditableObjectBase
	{
		protected EditableDiagram() : base("EditableString")
		{
		}

		public override string ToString()
		{
			return "";
		}
	}

	#region EditableSimpleDiagram

	[TypeConverter(typeof(Converters.EditableConverter))]
	class EditableSimpleDiagram : EditableDiagram
	{
		/// <summary>
		/// Set once in the constructor; Dimension and LayoutDirection read and write it directly.
		/// </summary>
		private SimpleDiagram m_pDiagram;

		public EditableSimpleDiagram(SimpleDiagram pDiagram)
		{
			m_pDiagram = pDiagram;
		}

		public int Dimension
		{
			get
			{
				return m_pDiagram.Dimension;
			}
			set
			{
				m_pDiagram.Dimension = value;
			}
		}

		public LayoutDirection LayoutDirection
		{
			get
			{
				return m_pDiagram.LayoutDirection;
			}
			set
			{
				m_pDiagram.LayoutDirection = value;
			}
		}
	}

	#endregion EditableSimpleDiagram

	#region EditableSimpleDiagram3D

	/// <summary>
	/// Forwards the same settings as the 2D simple diagram, plus the perspective settings of the 3D
	/// diagram.
	/// </summary>
	[TypeConverter(typeof(Converters.EditableConverter))]
	class EditableSimpleDiagram3D : EditableDiagram
	{
		private SimpleDiagram3D m_pDiagram;

		public EditableSimpleDiagram3D(SimpleDiagram3D pDiagram)
		{
			m_pDiagram = pDiagram;
		}

		public int Dimension
		{
			get
			{
				return m_pDiagram.Dimension;
			}
			set
			{
				m_pDiagram.Dimension = value;
			}
		}

		public LayoutDirection LayoutDirection
		{
			get
			{
				return m_pDiagram.LayoutDirection;
			}
			set
			{
				m_pDiagram.LayoutDirection = value;
			}
		}

		public int PerspectiveAngle
		{
			get
			{
				return m_pDiagram.PerspectiveAngle;
			}
			set
			{
				m_pDiagram.PerspectiveAngle = value;
			}
		}

		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		public string PerspectiveEnabled
		{
			get
			{
				// Text from the grid is turned back into a bool by TrueFalse before it reaches the
				// diagram.
				return this.TrueFalse(m_pDiagram.PerspectiveEnabled);
			}
			set
			{
				m_pDiagram.PerspectiveEnabled = this.TrueFalse(value);
			}
		}
	}

	#endregion EditableSimpleDiagram3D

	#region EditableXYDiagram

	[TypeConverter(typeof(Converters.EditableConverter))]
	class EditableXYDiagram : EditableDiagram
	{
		private XYDiagram m_pDiagram;

		private EditableAxisX m_pAxisX;
		private EditableAxisY m_pAxisY;
		private EditableShadow m_pShadow;

		public EditableXYDiagram(XYDiagram pDiagram)
		{
			m_pDiagram = pDiagram;
		}

		/// <summary>
		/// Hidden from the grid, this hands the underlying XYDiagram to code that reads the base
		/// class OwnerObject property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override object OwnerObject
		{
			get
			{
				return m_pDiagram;
			}
		}

		#region Elements

		[LocalizedCategory("LocalizedObjectCategory.Elements")]
		public EditableControls.EditableAxisX AxisX
		{
			get
			{
				// Built on first read from the diagram's AxisX and cached, so repeated reads
				// return one wrapper.
				if (null == m_pAxisX)
				{
					m_pAxisX = new EditableAxisX(m_pDiagram.AxisX);
				}
				return m_pAxisX;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Elements")]
		public EditableControls.EditableAxisY AxisY
		{
			get
			{
				if (null == m_pAxisY)
				{
					m_pAxisY = new EditableAxisY(m_pDiagram.AxisY);
				}
				return m_pAxisY;
			}
		}

		#endregion Elements

		#region Appearance

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public System.Drawing.Color BackColor
		{
			get
			{
				// The pane color and border settings act only on the diagram's DefaultPane.
				return m_pDiagram.DefaultPane.BackColor;
			}
			set
			{
				m_pDiagram.DefaultPane.BackColor = value;
				// The color is stored first, then the fill mode follows it. Color.Empty sets
				// FillMode.Empty so the pane is left unfilled, and any other color sets Solid so
				// the color shows.
				m_pDiagram.DefaultPane.FillStyle.FillMode = value.IsEmpty ? FillMode.Empty : FillMode.Solid;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public System.Drawing.Color BorderColor
		{
			get
			{
				return m_pDiagram.DefaultPane.BorderColor;
			}
			set
			{
				m_pDiagram.DefaultPane.BorderColor = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		public string BorderVisible
		{
			get
			{
				return this.TrueFalse(m_pDiagram.DefaultPane.BorderVisible);
			}
			set
			{
				m_pDiagram.DefaultPane.BorderVisible = this.TrueFalse(value);
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		public string Rotated
		{
			get
			{
				return this.TrueFalse(m_pDiagram.Rotated);
			}
			set
			{
				m_pDiagram.Rotated = this.TrueFalse(value);
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public EditableControls.EditableShadow Shadow
		{
			get
			{
				// Cached like the axes; wraps the default pane's shadow.
				if (null == m_pShadow)
				{
					m_pShadow = new EditableShadow(m_pDiagram.DefaultPane.Shadow);
				}
				return m_pShadow;
			}
		}

		#endregion Appearance
	}

	#endregion EditableXYDiagram

	#region EditableXYDiagram3D

	/// <summary>
	/// Works like EditableXYDiagram, but colors and fill are set on the diagram object itself
	/// rather than on a pane.
	/// </summary>
	[TypeConverter(typeof(Converters.EditableConverter))]
	class EditableXYDiagram3D : EditableDiagram
	{
		private XYDiagram3D m_pDiagram;
		private EditableAxisX3D m_pAxisX;
		private EditableAxisY3D m_pAxisY;

		public EditableXYDiagram3D(XYDiagram3D pDiagram)
		{
			m_pDiagram = pDiagram;
		}

		#region Elements

		[LocalizedCategory("LocalizedObjectCategory.Elements")]
		public EditableControls.EditableAxisX3D AxisX
		{
			get
			{
				// Built once and cached, as in the 2D diagram.
				if (null == m_pAxisX)
				{
					m_pAxisX = new EditableAxisX3D(m_pDiagram.AxisX);
				}
				return m_pAxisX;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Elements")]
		public EditableControls.EditableAxisY3D AxisY
		{
			get
			{
				if (null == m_pAxisY)
				{
					m_pAxisY = new EditableAxisY3D(m_pDiagram.AxisY);
				}
				return m_pAxisY;
			}
		}
		#endregion Elements

		#region Appearance

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public System.Drawing.Color BackColor
		{
			get
			{
				return m_pDiagram.BackColor;
			}
			set
			{
				m_pDiagram.BackColor = value;
				// Applies the same fill rule as the 2D BackColor, using FillMode3D: an empty color
				// gives FillMode3D.Empty, and any other color gives Solid.
				m_pDiagram.FillStyle.FillMode = value.IsEmpty ? FillMode3D.Empty : FillMode3D.Solid;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public int PerspectiveAngle
		{
			get
			{
				return m_pDiagram.PerspectiveAngle;
			}
			set
			{
				m_pDiagram.PerspectiveAngle = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		public string PerspectiveEnabled
		{
			get
			{
				return this.TrueFalse(m_pDiagram.PerspectiveEnabled);
			}
			set
			{
				m_pDiagram.PerspectiveEnabled = this.TrueFalse(value);
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public int PlaneDepthFixed
		{
			// PlaneDepthFixed, SeriesDistance, SeriesDistanceFixed and SeriesIndentFixed are
			// passed to the diagram unchanged, with no range check here.
			get
			{
				return m_pDiagram.PlaneDepthFixed;
			}
			set
			{
				m_pDiagram.PlaneDepthFixed = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public double SeriesDistance
		{
			get
			{
				return m_pDiagram.SeriesDistance;
			}
			set
			{
				m_pDiagram.SeriesDistance = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public int SeriesDistanceFixed
		{
			get
			{
				return m_pDiagram.SeriesDistanceFixed;
			}
			set
			{
				m_pDiagram.SeriesDistanceFixed = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public int SeriesIndentFixed
		{
			get
			{
				return m_pDiagram.SeriesIndentFixed;
			}
			set
			{
				m_pDiagram.SeriesIndentFixed = value;
			}
		}

		#endregion Appearance

	}

	#endregion EditableXYDiagram3D
}
