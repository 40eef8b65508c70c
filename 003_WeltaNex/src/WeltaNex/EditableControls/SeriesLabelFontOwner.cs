/*
 * Lets a font editor act on several series labels at once: it reads the first series' font and
 * gives each series its own new Font copied from the assigned one.
 */
using System.Drawing;
using DevExpress.XtraCharts;

namespace WeltaNex.EditableControls
{
	internal class SeriesLabelFontOwner : IEditableFontOwner
	{
		private DevExpress.XtraCharts.Series[] m_pSeries;

		public SeriesLabelFontOwner(DevExpress.XtraCharts.Series[] pSeries)
		{
			m_pSeries = pSeries;
		}

		public Font Font
		{
			get
			{
				return m_pSeries[0].Label.Font;
			}
			set
			{
				foreach (DevExpress.XtraCharts.Series pSeries in m_pSeries)
				{
					pSeries.Label.Font = new Font(value, value.Style);
				}
			}
		}
	}
}
