/*
 * Exposes the first series' label shadow to EditableShadow, whose setters call Modified, which
 * then copies color, size and visibility from that shadow to every other series.
 */
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal class SeriesLabelShadowOwner : IEditableShadowOwner
	{
		private DevExpress.XtraCharts.Series[] m_pSeries;

		public SeriesLabelShadowOwner(DevExpress.XtraCharts.Series[] pSeries)
		{
			m_pSeries = pSeries;
		}

		public Shadow Shadow
		{
			get
			{
				return m_pSeries[0].Label.Shadow;
			}
		}

		public void Modified()
		{
			for (int i = 1; i < m_pSeries.Length; ++i)
			{
				m_pSeries[i].Label.Shadow.Color = m_pSeries[0].Label.Shadow.Color;
				m_pSeries[i].Label.Shadow.Size = m_pSeries[0].Label.Shadow.Size;
				m_pSeries[i].Label.Shadow.Visible = m_pSeries[0].Label.Shadow.Visible;
			}
		}
	}
}
