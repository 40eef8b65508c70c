/*
 * Wraps one or more chart series so their labels can be edited as one object in a property grid:
 * getters read the first series, and setters write every series. Nested properties hand out fresh
 * wrappers over the same series array. Subclasses add or hide properties for each label type, and
 * EditableSeriesLabelFactory picks the subclass.
 */
using System.ComponentModel;
using System.Drawing;
using WeltaNex.Converters;
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	[TypeConverter(typeof(EditableConverter))]
	internal class EditableSeriesLabelBase : EditableObjectBase
	{
		/// <summary>
		/// Must hold at least one series, since every getter indexes element zero, while each
		/// setter writes to all elements.
		/// </summary>
		protected DevExpress.XtraCharts.Series[] m_pSeries;

		public EditableSeriesLabelBase(DevExpress.XtraCharts.Series[] pSeries) : base("EditableString")
		{
			m_pSeries = pSeries;
		}

		public Color BackColor
		{
			get
			{
				return m_pSeries[0].Label.BackColor;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					pSeries.Label.BackColor = value;
				}
			}
		}

		/// <summary>
		/// Returns a new wrapper on each read; its owner's Modified copies color, thickness and
		/// visibility from the first series' border to the others.
		/// </summary>
		public EditableRectangularBorder Border
		{
			get
			{
				return new EditableRectangularBorder(new SeriesLabelRectangularBorderOwner(m_pSeries));
			}
		}

		public EditableFont Font
		{
			get
			{
				return new EditableFont(new SeriesLabelFontOwner(m_pSeries));
			}
		}

		public EditableSeriesLabelBaseLine Line
		{
			get
			{
				return new EditableSeriesLabelBaseLine(m_pSeries);
			}
		}

		public virtual EditableShadow Shadow
		{
			get
			{
				return new EditableShadow(new SeriesLabelShadowOwner(m_pSeries));
			}
		}

		public Color TextColor
		{
			get
			{
				return m_pSeries[0].Label.TextColor;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					pSeries.Label.TextColor = value;
				}
			}
		}

		/// <summary>
		/// Exposed as a string through the inherited TrueFalse helpers; reading shows the first
		/// series only, and writing converts once and applies the result to all series.
		/// </summary>
		[TypeConverter(typeof(TrueFalseConverter))]
		public string Visible
		{
			get
			{
				return TrueFalse(m_pSeries[0].Label.Visible);
			}
			set
			{
				bool bVisible = TrueFalse(value);
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					pSeries.Label.Visible = bVisible;
				}
			}
		}

		/// <summary>
		/// Returns empty text rather than the type name.
		/// </summary>
		public override string ToString()
		{
			return "";
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditableBar3DSeriesLabel : EditableSeriesLabelBase
	{
		public EditableBar3DSeriesLabel(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		/// <summary>
		/// Hidden from the grid and null for 3D bar labels, so no shadow wrapper is offered.
		/// </summary>
		[Browsable(false)]
		public override EditableShadow Shadow
		{
			get
			{
			return null;
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditableLine3DSeriesLabel : EditableSeriesLabelBase
	{
		public EditableLine3DSeriesLabel(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		[Browsable(false)]
		public override EditableShadow Shadow
		{
			get
			{
				return null;
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditablePieSeriesLabel : EditableSeriesLabelBase
	{
		public EditablePieSeriesLabel(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		/// <summary>
		/// Every series is expected to carry a PieSeriesLabel, because the factory chose this class
		/// by inspecting only the first series.
		/// </summary>
		[TypeConverter(typeof(PieSeriesLabelPositionConverter))]
		public string Position
		{
			get
			{
				return PieSeriesLabelPositionConverter.GetString((m_pSeries[0].Label as PieSeriesLabel).Position);
			}
			set
			{
				// The string is converted once before the loop, and then the same enum value is
				// written to each series.
				DevExpress.XtraCharts.PieSeriesLabelPosition cPosition = PieSeriesLabelPositionConverter.GetValue(value);
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.Label as PieSeriesLabel).Position = cPosition;
				}
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditablePointSeriesLabel : EditableSeriesLabelBase
	{
		public EditablePointSeriesLabel(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		public int Angle
		{
			get
			{
				return (m_pSeries[0].Label as PointSeriesLabel).Angle;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.Label as PointSeriesLabel).Angle = value;
				}
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditableSideBySideSeriesLabel : EditableSeriesLabelBase
	{
		public EditableSideBySideSeriesLabel(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}
	}
}
