// Stands in for DevExpress.XtraPrintingLinks.PrintableComponentLink: pages a printable component (the pivot grid or
// the chart) into its printing system's document with the paper, orientation, margins, header and footer it holds.
using System;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraPrintingLinks
{
	public class PrintableComponentLink
	{
		private readonly PageHeaderFooter m_pHeaderFooter = new PageHeaderFooter();

		/// <summary>Raised before the pages are made, so the header and footer can be filled in.</summary>
		public event EventHandler BeforeCreateAreas;

		public PrintableComponentLink(PrintingSystem pPrintingSystem)
		{
			PrintingSystem = pPrintingSystem ?? throw new ArgumentNullException("pPrintingSystem");
		}

		public IPrintable Component { get; set; }

		public bool Landscape { get; set; }

		/// <summary>Margins in hundredths of an inch.</summary>
		public Margins Margins { get; } = new Margins(100, 100, 100, 100);

		/// <summary>The header and footer (a PageHeaderFooter).</summary>
		public object PageHeaderFooter
		{
			get { return m_pHeaderFooter; }
		}

		public PaperKind PaperKind { get; set; } = PaperKind.Letter;

		public PrintingSystem PrintingSystem { get; private set; }

		/// <summary>Pages the component into PrintingSystem.Document.</summary>
		public void CreateDocument()
		{
			PrintingSystem.Link = this;
			if (BeforeCreateAreas != null)
				BeforeCreateAreas(this, EventArgs.Empty);
			DocumentBuilder.Build(PrintingSystem.Document, Component, PaperKind, Landscape, Margins, m_pHeaderFooter);
			PrintingSystem.OnDocumentChanged();
		}
	}
}
