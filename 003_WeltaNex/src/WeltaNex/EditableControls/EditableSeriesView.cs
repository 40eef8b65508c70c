/*
 * Wraps one or more chart series so their view settings can be edited together. Setters write
 * every series and getters read the first, though some getters compare all series and return a
 * blank value when they differ. Subclasses add bar and 3D bar settings or hide settings.
 * EditableSeriesViewFactory picks among the base, bar and 3D bar wrappers by looking at the first
 * series' view.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraCharts;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
	[TypeConverter(typeof(EditableConverter))]
	internal class EditableSeriesView : EditableObjectBase
	{
		/// <summary>
		/// Must be non-empty, and each view-specific cast assumes every series has the same view
		/// type as the first.
		/// </summary>
		protected DevExpress.XtraCharts.Series[] m_pSeries;

		public EditableSeriesView(DevExpress.XtraCharts.Series[] pSeries) : base("EditableString")
		{
			m_pSeries = pSeries;
		}

		public virtual Color Color
		{
			get
			{
				return m_pSeries[0].View.Color;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					pSeries.View.Color = value;
				}
			}
		}

		public override string ToString()
		{
			return "";
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditableBarSeriesView : EditableSeriesView
	{
		public EditableBarSeriesView(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		/// <summary>
		/// Reads only the first series, unlike FillStyle, so a mixed selection shows the first
		/// series' width.
		/// </summary>
		public double BarWidth
		{
			get
			{
				return (m_pSeries[0].View as BarSeriesView).BarWidth;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as BarSeriesView).BarWidth = value;
				}
			}
		}

		[TypeConverter(typeof(FillModeConverter))]
		public virtual string FillStyle
		{
			// Compares each fill mode against the first; for three series with modes A, A and B,
			// the loop stops at index 2 and returns an empty string, so a mixed selection shows
			// blank.
			get
			{
				FillMode eFillMode = (m_pSeries[0].View as  BarSeriesView).FillStyle.FillMode;
				for (int i = 1; i < m_pSeries.Length; ++i)
				{
					if ((m_pSeries[i].View as  BarSeriesView).FillStyle.FillMode != eFillMode)
					{
						return "";
					}
				}
				return FillModeConverter.GetString(eFillMode);
			}
			set
			{
				// Converts once before the loop so every series receives the same enum value.
				FillMode eFillMode = FillModeConverter.GetValue(value);
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as BarSeriesView).FillStyle.FillMode = eFillMode;
				}
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class EditableMultiBarSeriesView : EditableBarSeriesView
	{
		public EditableMultiBarSeriesView(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		/// <summary>
		/// Hidden from the grid; reading still passes through to the base, which reports the first
		/// series' color.
		/// </summary>
		[Browsable(false)]
		public override Color Color
		{
			get
			{
				return base.Color;
			}
			set
			{
			}
		}

		[Browsable(false)]
		public override string FillStyle
		{
			get
			{
				return "";
			}
			set
			{
			}
		}
	}

	[TypeConverter(typeof(EditableConverter))]
	internal class Editable3DBarSeriesView : EditableSeriesView
	{
		public Editable3DBarSeriesView(DevExpress.XtraCharts.Series[] pSeries) : base(pSeries)
		{
		}

		/// <summary>
		/// Returns 0 when the series disagree on depth, so depths 1.0 and 2.0 give 0; equal depths
		/// return the shared value.
		/// </summary>
		public double BarDepth
		{
			get
			{
				double dBarDepth = (m_pSeries[0].View as Bar3DSeriesView).BarDepth;
				for (int i = 1; i < m_pSeries.Length; ++i)
				{
					if ((m_pSeries[i].View as Bar3DSeriesView).BarDepth != dBarDepth)
					{
						return 0;
					}
				}
				return dBarDepth;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as Bar3DSeriesView).BarDepth = value;
				}
			}
		}

		[TypeConverter(typeof(TrueFalseConverter))]
		public string BarDepthAuto
		{
			// Returns an empty string when the auto flags differ, otherwise the shared flag
			// converted by TrueFalse.
			get
			{
				bool bBarDepthAuto = (m_pSeries[0].View as Bar3DSeriesView).BarDepthAuto;
				for (int i = 1; i < m_pSeries.Length; ++i)
				{
					if ((m_pSeries[i].View as Bar3DSeriesView) .BarDepthAuto != bBarDepthAuto)
					{
						return "";
					}
				}
				return TrueFalse(bBarDepthAuto);
			}
			set
			{
				bool bBarDepthAuto = TrueFalse(value);
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as Bar3DSeriesView).BarDepthAuto = bBarDepthAuto;
				}
			}
		}

		public double BarWidth
		{
			get
			{
				double dBarWidth = (m_pSeries[0].View as Bar3DSeriesView).BarWidth;
				for (int i = 1; i < m_pSeries.Length; ++i)
				{
					if ((m_pSeries[i].View as Bar3DSeriesView).BarWidth != dBarWidth)
					{
						return 0;
					}
				}
				return dBarWidth;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as Bar3DSeriesView).BarWidth = value;
				}
			}
		}

		[TypeConverter(typeof(FillMode3DConverter))]
		public string FillStyle
		{
			get
			{
				// When the fill modes differ this returns null, whereas the 2D bar wrapper returns
				// an empty string.
				FillMode3D eFillMode = (m_pSeries[0].View as Bar3DSeriesView).FillStyle.FillMode;
				for (int i = 1; i < m_pSeries.Length; ++i)
				{
					if ((m_pSeries[i].View as Bar3DSeriesView).FillStyle.FillMode != eFillMode)
					{
						return null;
					}
				}
				return FillMode3DConverter.GetString(eFillMode);
			}
			set
			{
				FillMode3D eFillMode = FillMode3DConverter.GetValue(value);
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					(pSeries.View as Bar3DSeriesView).FillStyle.FillMode = eFillMode;
				}
			}
		}
	}
}
