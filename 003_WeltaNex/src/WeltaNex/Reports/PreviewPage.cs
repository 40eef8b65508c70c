/*
 * Holds the header and footer settings for a report's print preview and copies them onto a
 * printing PageHeaderFooter when a page is set up. Header and Footer are created on first access,
 * each bound to the same report, so Report can load and save their properties through them.
 * SetupPage applies both areas through SetupArea. HeaderFooterChanged is raised only when a caller
 * invokes FireHeaderFooterChanged.
 */
using System.Collections.Specialized;
using System;
using DevExpress.XtraPrinting;
using System.Drawing;
using WeltaNex.Interfaces;

namespace WeltaNex.Reports
{
	internal class PreviewPage : Properties
	{
		public EventHandler HeaderFooterChanged;
		private PreviewPageArea m_pFooter;
		private PreviewPageArea m_pHeader;

		public PreviewPage(Report pReport) : base(pReport, new StringDictionary())
		{
		}

		public void FireHeaderFooterChanged()
		{
			if (HeaderFooterChanged != null)
			{
				HeaderFooterChanged(this, new EventArgs());
			}
		}

		public PreviewPageArea Footer
		{
			get
			{
				if (m_pFooter == null)
				{
					m_pFooter = new PreviewPageArea(m_pReport);
				}
				return m_pFooter;
			}
		}

		public PreviewPageArea Header
		{
			get
			{
				if (m_pHeader == null)
				{
					m_pHeader = new PreviewPageArea(m_pReport);
				}
				return m_pHeader;
			}
		}

		/// <summary>
		/// The target font is overwritten only when a preview font is set. Existing content is
		/// cleared before the range resolved against the data source is added, so repeated calls
		/// replace the content instead of appending to it.
		/// </summary>
		protected void SetupArea(PreviewPageArea pPreviewArea, PageArea pArea, WeltaNex.Interfaces.IBrickDataSource pDataSource)
		{
			if (pPreviewArea.Font != null)
			{
				pArea.Font = pPreviewArea.Font;
			}
			pArea.LineAlignment = pPreviewArea.LineAlignment;
			if (pArea.Content.Count != 0)
			{
				pArea.Content.Clear();
			}
			pArea.Content.AddRange(pPreviewArea.GetContentRange(pDataSource));
		}

		public void SetupPage(PageHeaderFooter pHeaderFooter, WeltaNex.Interfaces.IBrickDataSource pDataSource)
		{
			if (pHeaderFooter != null)
			{
				SetupArea(this.Header, pHeaderFooter.Header, pDataSource);
				SetupArea(this.Footer, pHeaderFooter.Footer, pDataSource);
			}
		}
	}
}
