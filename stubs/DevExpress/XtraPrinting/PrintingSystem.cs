// Stands in for DevExpress.XtraPrinting.PrintingSystem: holds the document a PrintableComponentLink builds, prints it
// through a System.Drawing.Printing.PrintDocument (StartPrint lets the caller change the printer settings first) and
// exports it to PDF, HTML, XLS, XLSX, RTF and image files.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using DevExpress.XtraPrintingLinks;

namespace DevExpress.XtraPrinting
{
	public class PrintingSystem : Component, ISupportInitialize
	{
		public event PrintDocumentEventHandler StartPrint;

		/// <summary>Raised after the document was paged again.</summary>
		internal event EventHandler DocumentChanged;

		public PrintingSystem()
		{
			Document = new Document(this);
		}

		public PrintingSystem(IContainer pContainer) : this()
		{
			if (pContainer != null)
				pContainer.Add(this);
		}

		public Document Document { get; private set; }

		public XtraPageSettings PageSettings { get; } = new XtraPageSettings();

		/// <summary>The link that built the document last; page setup and scaling page its component again.</summary>
		internal PrintableComponentLink Link { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		internal void RebuildDocument()
		{
			if (Link != null)
				Link.CreateDocument();
		}

		internal void OnDocumentChanged()
		{
			if (DocumentChanged != null)
				DocumentChanged(this, EventArgs.Empty);
		}

		/// <summary>Prints on the default printer.</summary>
		public void Print()
		{
			Print((string)null);
		}

		/// <summary>Prints on the named printer.</summary>
		public void Print(string sPrinterName)
		{
			using (PrintDocument pDocument = CreatePrintDocument(sPrinterName))
				Print(pDocument);
		}

		/// <summary>Raises StartPrint, then prints pDocument.</summary>
		internal void Print(PrintDocument pDocument)
		{
			if (StartPrint != null)
				StartPrint(this, new PrintDocumentEventArgs(pDocument));
			pDocument.Print();
		}

		/// <summary>A PrintDocument that prints the pages of the document in the range and copies its settings say.</summary>
		internal PrintDocument CreatePrintDocument(string sPrinterName)
		{
			PrintDocument pDocument = new PrintDocument();
			pDocument.DocumentName = Localization.PreviewLocalizer.Active.GetLocalizedString(Localization.PreviewStringId.DocumentTitle);
			if (!string.IsNullOrEmpty(sPrinterName))
				pDocument.PrinterSettings.PrinterName = sPrinterName;
			if (Link != null)
			{
				pDocument.DefaultPageSettings.Landscape = Link.Landscape;
				pDocument.DefaultPageSettings.Margins = (Margins)Link.Margins.Clone();
			}
			pDocument.PrinterSettings.FromPage = 1;
			pDocument.PrinterSettings.ToPage = Math.Max(1, Document.PageCount);
			int nPage = 0, nLast = 0;
			pDocument.BeginPrint += (s, e) =>
			{
				PrinterSettings p = pDocument.PrinterSettings;
				bool bRange = p.PrintRange == PrintRange.SomePages || p.FromPage > 1 || (p.ToPage > 0 && p.ToPage < Document.PageCount);
				nPage = bRange ? Math.Max(0, p.FromPage - 1) : 0;
				nLast = bRange && p.ToPage > 0 ? Math.Min(Document.PageCount, p.ToPage) - 1 : Document.PageCount - 1;
			};
			pDocument.PrintPage += (s, e) =>
			{
				if (nPage <= nLast && nPage < Document.PageCount)
				{
					// The printer's Graphics draws in hundredths of an inch from its printable corner, so the hard margins are
					// taken off to draw from the paper's corner.
					e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
					PrintPage pPage = Document.Pages[nPage];
					if (Type.GetType("Mono.Runtime") == null)
						pPage.Paint(e.Graphics);
					else
						// Mono's printer surfaces set text in points where shapes are in hundredths of an inch, so the page
						// goes to the printer as a picture.
						using (Bitmap pBitmap = pPage.ToBitmap(300f))
							e.Graphics.DrawImage(pBitmap, 0, 0, pPage.Size.Width, pPage.Size.Height);
				}
				nPage++;
				e.HasMorePages = nPage <= nLast;
			};
			return pDocument;
		}

		public void ExportToPdf(string sFileName)
		{
			ExportToPdf(sFileName, new PdfExportOptions());
		}

		public void ExportToPdf(string sFileName, PdfExportOptions pOptions)
		{
			DocumentExporter.ToPdf(Document, sFileName, pOptions ?? new PdfExportOptions());
		}

		public void ExportToHtml(string sFileName)
		{
			ExportToHtml(sFileName, new HtmlExportOptions());
		}

		public void ExportToHtml(string sFileName, HtmlExportOptions pOptions)
		{
			DocumentExporter.ToHtml(Document, sFileName, pOptions ?? new HtmlExportOptions());
		}

		public void ExportToXls(string sFileName)
		{
			ExportToXls(sFileName, new XlsExportOptions());
		}

		public void ExportToXls(string sFileName, XlsExportOptions pOptions)
		{
			pOptions = pOptions ?? new XlsExportOptions();
			DocumentExporter.ToExcel(Document, sFileName, false, pOptions.ShowGridLines, pOptions.TextExportMode);
		}

		public void ExportToXlsx(string sFileName)
		{
			ExportToXlsx(sFileName, new XlsxExportOptions());
		}

		public void ExportToXlsx(string sFileName, XlsxExportOptions pOptions)
		{
			pOptions = pOptions ?? new XlsxExportOptions();
			DocumentExporter.ToExcel(Document, sFileName, true, pOptions.ShowGridLines, pOptions.TextExportMode);
		}

		public void ExportToRtf(string sFileName)
		{
			DocumentExporter.ToRtf(Document, sFileName);
		}

		public void ExportToImage(string sFileName, ImageFormat nFormat)
		{
			DocumentExporter.ToImage(Document, sFileName, nFormat);
		}
	}
}
