// Stands in for DevExpress.XtraPrinting's enums, event types and option objects used by 003 WeltaNex.
// BrickAlignment numbers are stored in reports ("linealignment"); HtmlExportMode and PdfJpegImageQuality numbers are
// stored in settings ("HtmExportMode" default 0, "PdfPdfJpegImageQuality" default 100).
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Printing;

namespace DevExpress.XtraPrinting
{
	/// <summary>Vertical place of header or footer lines in their band.</summary>
	public enum BrickAlignment { None, Near, Center, Far }

	public enum HtmlExportMode { SingleFile, SingleFilePageByPage, DifferentFiles }

	/// <summary>JPEG quality of pictures in a PDF; Highest keeps them lossless.</summary>
	public enum PdfJpegImageQuality { Lowest = 10, Low = 25, Medium = 50, High = 75, Highest = 100 }

	public enum TextExportMode { Value, Text }

	public enum PrintingSystemCommand
	{
		Print, PageSetup, FirstPage, PreviousPage, NextPage, LastPage, HandTool, Magnifier, ZoomIn, ZoomOut,
		ZoomPageWidth, ZoomTextWidth, ZoomWholePage, ZoomTwoPages
	}

	public delegate void PageEventHandler(object sender, PageEventArgs e);

	public class PageEventArgs : EventArgs
	{
		public PageEventArgs(int nPageIndex)
		{
			PageIndex = nPageIndex;
		}

		public int PageIndex { get; private set; }
	}

	public delegate void PrintDocumentEventHandler(object sender, PrintDocumentEventArgs e);

	/// <summary>Raised before printing starts; its PrintDocument's PrinterSettings may still be changed.</summary>
	public class PrintDocumentEventArgs : EventArgs
	{
		public PrintDocumentEventArgs(PrintDocument pDocument)
		{
			PrintDocument = pDocument;
		}

		public PrintDocument PrintDocument { get; private set; }
	}

	public class PrinterSettingsUsing
	{
		public bool UsePaperKind { get; set; }
	}

	/// <summary>Page settings of a printing system, taken from the default printer.</summary>
	public class XtraPageSettings
	{
		private PaperKind m_nPaperKind = PaperKind.Letter;

		public void AssignDefaultPrinterSettings(PrinterSettingsUsing pUsing)
		{
			if (pUsing != null && pUsing.UsePaperKind)
			{
				try
				{
					PrinterSettings pSettings = new PrinterSettings();
					if (pSettings.IsValid)
						m_nPaperKind = pSettings.DefaultPageSettings.PaperSize.Kind;
				}
				catch (Exception)
				{
					// No printer installed: the paper kind stays as it was.
				}
			}
		}

		public PaperKind PaperKind
		{
			get { return m_nPaperKind; }
		}
	}

	/// <summary>A header or footer: three texts (left, centre, right) set in one font.</summary>
	public class PageArea
	{
		public StringCollection Content { get; } = new StringCollection();
		public Font Font { get; set; } = new Font("Tahoma", 8F);
		public BrickAlignment LineAlignment { get; set; } = BrickAlignment.Near;
	}

	public class PageHeaderFooter
	{
		public PageArea Header { get; } = new PageArea();
		public PageArea Footer { get; } = new PageArea();
	}

	public class ExportOptionsBase
	{
	}

	public class HtmlExportOptions : ExportOptionsBase
	{
		public HtmlExportMode ExportMode { get; set; } = HtmlExportMode.SingleFile;
		public string Title { get; set; } = "";
	}

	public class PdfDocumentOptions
	{
		public string Author { get; set; } = "";
		public string Title { get; set; } = "";
	}

	public class PdfExportOptions : ExportOptionsBase
	{
		public bool Compressed { get; set; } = true;
		public PdfDocumentOptions DocumentOptions { get; } = new PdfDocumentOptions();
		public PdfJpegImageQuality ImageQuality { get; set; } = PdfJpegImageQuality.Highest;
	}

	public class XlsExportOptions : ExportOptionsBase
	{
		public bool ShowGridLines { get; set; }
		public TextExportMode TextExportMode { get; set; } = TextExportMode.Value;
	}

	public class XlsxExportOptions : ExportOptionsBase
	{
		public bool ShowGridLines { get; set; }
		public TextExportMode TextExportMode { get; set; } = TextExportMode.Value;
	}

	public class RtfExportOptions : ExportOptionsBase
	{
	}
}

namespace DevExpress.XtraPrinting.Native
{
	/// <summary>Keeps the namespace, which 003 imports, in the assembly.</summary>
	internal static class NativeNamespace
	{
	}
}
