/*
 * Exposes the first series' label border for editing; Modified then copies its color, thickness
 * and visibility to every other series, and does nothing when there is only one series.
 */
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal class SeriesLabelRectangularBorderOwner : IEditableRectangularBorderOwner
	{
		private DevExpress.XtraCharts.Series[] m_pSeries;

		public SeriesLabelRectangularBorderOwner(DevExpress.XtraCharts.Series[] pSeries)
		{
			m_pSeries = pSeries;
		}

		public RectangularBorder Border
		{
			get
			{
				return m_pSeries[0].Label.Border;
			}
		}

		public void Modified()
		{
			for (int i = 1; i < m_pSeries.Length; ++i)
			{
				m_pSeries[i].Label.Border.Color = m_pSeries[0].Label.Border.Color;
				m_pSeries[i].Label.Border.Thickness = m_pSeries[0].Label.Border.Thickness;
				m_pSeries[i].Label.Border.Visible = m_pSeries[0].Label.Border.Visible;
			}
		}
	}
}
