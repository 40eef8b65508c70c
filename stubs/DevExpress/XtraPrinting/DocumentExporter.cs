// Stands in for DevExpress.XtraPrinting's export engines: writes a document's pages to PDF (PDFsharp) and images
// (System.Drawing), and its content table (with the chart's picture where the component is a picture) to HTML,
// XLS/XLSX (NPOI) and RTF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using DevExpress.Utils;
using NPOI.SS.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DevExpress.XtraPrinting
{
	internal static class DocumentExporter
	{
		private const float PictureDpi = 150f;

		internal static void ToPdf(Document pDocument, string sFileName, PdfExportOptions pOptions)
		{
			PdfFontResolver.Register();
			using (PdfDocument pPdf = new PdfDocument())
			{
				pPdf.Info.Title = pOptions.DocumentOptions.Title ?? "";
				pPdf.Info.Author = pOptions.DocumentOptions.Author ?? "";
				pPdf.Options.CompressContentStreams = pOptions.Compressed;
				pPdf.Options.NoCompression = !pOptions.Compressed;
				foreach (PrintPage pPage in pDocument.Pages)
				{
					PdfPage pPdfPage = pPdf.AddPage();
					pPdfPage.Width = XUnit.FromPoint(pPage.Size.Width * 0.72);
					pPdfPage.Height = XUnit.FromPoint(pPage.Size.Height * 0.72);
					using (XGraphics g = XGraphics.FromPdfPage(pPdfPage))
					{
						// Draw in hundredths of an inch like the other outputs.
						g.ScaleTransform(0.72);
						XPen pBorder = new XPen(XColors.Gray, 1);
						XBrush pShade = new XSolidBrush(XColor.FromArgb(230, 230, 230));
						foreach (PrintCell c in pPage.Cells)
						{
							XRect r = new XRect(c.Bounds.X, c.Bounds.Y, c.Bounds.Width, c.Bounds.Height);
							if (!c.BackColor.IsEmpty)
								g.DrawRectangle(new XSolidBrush(XColor.FromArgb(c.BackColor.ToArgb())), r);
							else if (c.Shaded)
								g.DrawRectangle(pShade, r);
							foreach (PointF[] pLine in c.GetLines())
								g.DrawLine(pBorder, pLine[0].X, pLine[0].Y, pLine[1].X, pLine[1].Y);
							XFont pFont = new XFont(c.Font.FontFamily.Name, c.Font.SizeInPoints * 100 / 72,
								(c.Font.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (c.Font.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular));
							XRect rText = c.Border ? new XRect(r.X + 3, r.Y, Math.Max(1, r.Width - 6), r.Height) : r;
							string sText = FitText(g, c.Text, pFont, rText.Width);
							XSize s = g.MeasureString(sText, pFont);
							double x = c.Alignment == StringAlignment.Far ? rText.Right - s.Width : c.Alignment == StringAlignment.Center ? rText.X + (rText.Width - s.Width) / 2 : rText.X;
							double y = c.LineAlignment == StringAlignment.Far ? rText.Bottom - s.Height : c.LineAlignment == StringAlignment.Center ? rText.Y + (rText.Height - s.Height) / 2 : rText.Y;
							g.DrawString(sText, pFont, c.ForeColor.IsEmpty ? XBrushes.Black : new XSolidBrush(XColor.FromArgb(c.ForeColor.ToArgb())), new XRect(x, y, s.Width, s.Height), XStringFormats.TopLeft);
						}
						if (pPage.Picture != null)
						{
							using (MemoryStream m = RenderPicture(pPage.Picture, pPage.PictureBounds.Size, pOptions.ImageQuality))
							using (XImage pImage = XImage.FromStream(m))
								g.DrawImage(pImage, pPage.PictureBounds.X, pPage.PictureBounds.Y, pPage.PictureBounds.Width, pPage.PictureBounds.Height);
						}
					}
				}
				pPdf.Save(sFileName);
			}
		}

		/// <summary>Shortens a text with an ellipsis until it fits a width.</summary>
		private static string FitText(XGraphics g, string sText, XFont pFont, double dWidth)
		{
			if (g.MeasureString(sText, pFont).Width <= dWidth)
				return sText;
			for (int n = sText.Length - 1; n > 0; n--)
				if (g.MeasureString(sText.Substring(0, n) + "…", pFont).Width <= dWidth)
					return sText.Substring(0, n) + "…";
			return "";
		}

		/// <summary>The picture component drawn at PictureDpi, as PNG or, below the highest quality, JPEG.</summary>
		private static MemoryStream RenderPicture(IPrintablePicture pPicture, SizeF pSize, PdfJpegImageQuality nQuality)
		{
			MemoryStream m = new MemoryStream();
			using (Bitmap pBitmap = RenderPicture(pPicture, pSize))
			{
				if (nQuality == PdfJpegImageQuality.Highest)
					pBitmap.Save(m, ImageFormat.Png);
				else
				{
					ImageCodecInfo pCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
					using (EncoderParameters pParams = new EncoderParameters(1))
					{
						pParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)nQuality);
						pBitmap.Save(m, pCodec, pParams);
					}
				}
			}
			m.Position = 0;
			return m;
		}

		private static Bitmap RenderPicture(IPrintablePicture pPicture, SizeF pSize)
		{
			Graphics g;
			Bitmap pBitmap = PrintPage.CreateBitmap(pSize, PictureDpi, out g);
			using (g)
				pPicture.PaintPrint(g, new Rectangle(0, 0, (int)pSize.Width, (int)pSize.Height));
			pBitmap.SetResolution(PictureDpi, PictureDpi);
			return pBitmap;
		}

		private static string PictureToBase64Png(IPrintablePicture pPicture, SizeF pSize)
		{
			using (Bitmap pBitmap = RenderPicture(pPicture, pSize))
			using (MemoryStream m = new MemoryStream())
			{
				pBitmap.Save(m, ImageFormat.Png);
				return Convert.ToBase64String(m.ToArray());
			}
		}

		/// <summary>Size of a picture component in the exports: the page's picture area, or 6 x 4 inches.</summary>
		private static SizeF GetPictureSize(Document pDocument)
		{
			PrintPage pPage = pDocument.Pages.FirstOrDefault(p => p.Picture != null);
			return pPage != null ? pPage.PictureBounds.Size : new SizeF(600, 400);
		}

		/// <summary>
		/// This stub takes no image options: every page is drawn at 96 dpi and all pages are
		/// stacked into one picture. DevExpress's image export instead reads ImageExportOptions,
		/// such as its resolution and export mode.
		/// </summary>
		internal static void ToImage(Document pDocument, string sFileName, ImageFormat nFormat)
		{
			// All pages one below the other, at screen resolution.
			List<Bitmap> pPages = pDocument.Pages.Select(p => p.ToBitmap(96f)).ToList();
			try
			{
				int nWidth = pPages.Count == 0 ? 1 : pPages.Max(b => b.Width);
				int nHeight = Math.Max(1, pPages.Sum(b => b.Height));
				using (Bitmap pImage = new Bitmap(nWidth, nHeight))
				{
					using (Graphics g = Graphics.FromImage(pImage))
					{
						g.Clear(Color.White);
						int y = 0;
						foreach (Bitmap b in pPages)
						{
							g.DrawImageUnscaled(b, 0, y);
							y += b.Height;
						}
					}
					try
					{
						pImage.Save(sFileName, nFormat);
					}
					catch (Exception) when (nFormat.Guid == ImageFormat.Emf.Guid || nFormat.Guid == ImageFormat.Wmf.Guid)
					{
						// No metafile encoder here: the picture is saved as PNG, as GDI+ itself does.
						pImage.Save(sFileName, ImageFormat.Png);
					}
				}
			}
			finally
			{
				pPages.ForEach(b => b.Dispose());
			}
		}

		internal static void ToHtml(Document pDocument, string sFileName, HtmlExportOptions pOptions)
		{
			string sTitle = string.IsNullOrEmpty(pOptions.Title) ? Path.GetFileNameWithoutExtension(sFileName) : pOptions.Title;
			if (pOptions.ExportMode == HtmlExportMode.SingleFile || pDocument.Picture != null)
			{
				File.WriteAllText(sFileName, HtmlPage(sTitle, HtmlTable(pDocument.Rows, pDocument.HeaderRows, pDocument.Style) + HtmlPicture(pDocument)), Encoding.UTF8);
				return;
			}
			// Page by page: each page's texts as a table of its own, in one file or a file per page.
			List<string> pBodies = pDocument.Pages.Select(p => HtmlPageTable(p, pDocument.Style)).ToList();
			if (pOptions.ExportMode == HtmlExportMode.SingleFilePageByPage)
				File.WriteAllText(sFileName, HtmlPage(sTitle, string.Join("<hr/>\r\n", pBodies)), Encoding.UTF8);
			else
				for (int i = 0; i < pBodies.Count; i++)
				{
					string sPageFile = i == 0 ? sFileName : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sFileName)),
						Path.GetFileNameWithoutExtension(sFileName) + (i + 1) + Path.GetExtension(sFileName));
					File.WriteAllText(sPageFile, HtmlPage(sTitle, pBodies[i]), Encoding.UTF8);
				}
		}

		private static string HtmlPage(string sTitle, string sBody)
		{
			return "<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\"/>\r\n<title>" + WebUtility.HtmlEncode(sTitle) + "</title>\r\n"
				+ "<style>table{border-collapse:collapse;font-family:Tahoma,sans-serif;font-size:8pt}td,th{border:1px solid #999;padding:2px 4px}th{background:#e6e6e6}td.n{text-align:right}</style>\r\n"
				+ "</head>\r\n<body>\r\n" + sBody + "</body>\r\n</html>\r\n";
		}

		private static string HtmlTable(string[][] pRows, int nHeaderRows, PrintTableStyle pStyle)
		{
			StringBuilder b = new StringBuilder("<table>\r\n");
			for (int r = 0; r < pRows.Length; r++)
			{
				b.Append("<tr>");
				string[] pCells = pRows[r] ?? new string[0];
				for (int c = 0; c < pCells.Length; c++)
				{
					string sText = pCells[c] ?? "";
					string sStyle = HtmlCellStyle(pStyle, c, r);
					b.Append(r < nHeaderRows ? "<th" + sStyle + ">" : DocumentBuilder.IsNumber(sText) ? "<td class=\"n\"" + sStyle + ">" : "<td" + sStyle + ">")
						.Append(WebUtility.HtmlEncode(sText)).Append(r < nHeaderRows ? "</th>" : "</td>");
				}
				b.Append("</tr>\r\n");
			}
			return b.Append("</table>\r\n").ToString();
		}

		/// <summary>The style attribute of a cell: the lines the style leaves out and the cell's colours.</summary>
		private static string HtmlCellStyle(PrintTableStyle pStyle, int nColumn, int nRow)
		{
			AppearanceObject pLook;
			pStyle.Cells.TryGetValue(new Point(nColumn, nRow), out pLook);
			string sStyle = (pStyle.HorzLines ? "" : "border-top:none;border-bottom:none;") + (pStyle.VertLines ? "" : "border-left:none;border-right:none;")
				+ (pLook == null || pLook.BackColor.IsEmpty ? "" : string.Format("background:#{0:x6};", pLook.BackColor.ToArgb() & 0xFFFFFF))
				+ (pLook == null || pLook.ForeColor.IsEmpty ? "" : string.Format("color:#{0:x6};", pLook.ForeColor.ToArgb() & 0xFFFFFF));
			return sStyle.Length == 0 ? "" : " style=\"" + sStyle + "\"";
		}

		/// <summary>A page's texts: the header and footer lines and its table cells row by row, with the cells' colours.</summary>
		private static string HtmlPageTable(PrintPage pPage, PrintTableStyle pDocumentStyle)
		{
			List<string[]> pRows = new List<string[]>();
			PrintTableStyle pStyle = new PrintTableStyle { HorzLines = pDocumentStyle.HorzLines, VertLines = pDocumentStyle.VertLines };
			foreach (IGrouping<float, PrintCell> pLine in pPage.Cells.GroupBy(c => c.Bounds.Y).OrderBy(g => g.Key))
			{
				List<PrintCell> pCells = pLine.OrderBy(c => c.Bounds.X).ToList();
				for (int c = 0; c < pCells.Count; c++)
					pStyle.Cells[new Point(c, pRows.Count)] = new AppearanceObject { BackColor = pCells[c].BackColor, ForeColor = pCells[c].ForeColor };
				pRows.Add(pCells.Select(c => c.Text).ToArray());
			}
			return HtmlTable(pRows.ToArray(), 0, pStyle);
		}

		private static string HtmlPicture(Document pDocument)
		{
			if (pDocument.Picture == null)
				return "";
			return "<p><img alt=\"\" src=\"data:image/png;base64," + PictureToBase64Png(pDocument.Picture, GetPictureSize(pDocument)) + "\"/></p>\r\n";
		}

		internal static void ToExcel(Document pDocument, string sFileName, bool bXlsx, bool bShowGridLines, TextExportMode nMode)
		{
			IWorkbook pBook = bXlsx ? (IWorkbook)new NPOI.XSSF.UserModel.XSSFWorkbook() : new NPOI.HSSF.UserModel.HSSFWorkbook();
			ISheet pSheet = pBook.CreateSheet("Sheet1");
			pSheet.DisplayGridlines = bShowGridLines;
			ICellStyle pHeadStyle = pBook.CreateCellStyle();
			IFont pBold = pBook.CreateFont();
			pBold.IsBold = true;
			pHeadStyle.SetFont(pBold);
			string[][] pRows = pDocument.Rows;
			Dictionary<string, ICellStyle> pColorStyles = new Dictionary<string, ICellStyle>();
			int nCols = 0;
			for (int r = 0; r < pRows.Length; r++)
			{
				IRow pRow = pSheet.CreateRow(r);
				string[] pCells = pRows[r] ?? new string[0];
				nCols = Math.Max(nCols, pCells.Length);
				for (int c = 0; c < pCells.Length; c++)
				{
					ICell pCell = pRow.CreateCell(c);
					string sText = pCells[c] ?? "";
					// In this stub a value is recovered by parsing the displayed text in the
					// current culture, with a trailing percent sign divided by 100. DevExpress's
					// Value mode writes the cell's underlying value instead.
					double d;
					// Value mode writes numbers as numbers; text mode keeps the displayed text.
					if (nMode == TextExportMode.Value && r >= pDocument.HeaderRows && TryParseNumber(sText, out d))
						pCell.SetCellValue(d);
					else
						pCell.SetCellValue(sText);
					AppearanceObject pLook;
					if (r < pDocument.HeaderRows)
						pCell.CellStyle = pHeadStyle;
					else if (pDocument.Style.Cells.TryGetValue(new Point(c, r), out pLook) && (!pLook.BackColor.IsEmpty || !pLook.ForeColor.IsEmpty))
						pCell.CellStyle = GetExcelStyle(pBook, pColorStyles, pLook.BackColor, pLook.ForeColor);
				}
			}
			for (int c = 0; c < nCols; c++)
				pSheet.SetColumnWidth(c, Math.Min(255, Math.Max(8, pRows.Max(r => r != null && c < r.Length && r[c] != null ? r[c].Length : 0) + 2)) * 256);
			if (pDocument.Picture != null)
			{
				SizeF pSize = GetPictureSize(pDocument);
				int nPicture = pBook.AddPicture(Convert.FromBase64String(PictureToBase64Png(pDocument.Picture, pSize)), PictureType.PNG);
				IDrawing pDrawing = pSheet.CreateDrawingPatriarch();
				IClientAnchor pAnchor = pBook.GetCreationHelper().CreateClientAnchor();
				pAnchor.Col1 = 0;
				pAnchor.Row1 = pRows.Length + 1;
				pAnchor.Col2 = Math.Max(6, nCols);
				pAnchor.Row2 = pRows.Length + 1 + (int)(pSize.Height / 20);
				pDrawing.CreatePicture(pAnchor, nPicture);
			}
			using (FileStream f = new FileStream(sFileName, FileMode.Create, FileAccess.Write))
				pBook.Write(f);
		}

		/// <summary>The cell style of a fill and a font colour (either may be empty), one per pair.</summary>
		private static ICellStyle GetExcelStyle(IWorkbook pBook, Dictionary<string, ICellStyle> pStyles, Color pBack, Color pFore)
		{
			string sKey = pBack.ToArgb() + "/" + pFore.ToArgb();
			ICellStyle pStyle;
			if (pStyles.TryGetValue(sKey, out pStyle))
				return pStyle;
			pStyle = pBook.CreateCellStyle();
			IFont pFont = pBook.CreateFont();
			if (pBook is NPOI.XSSF.UserModel.XSSFWorkbook)
			{
				if (!pBack.IsEmpty)
					((NPOI.XSSF.UserModel.XSSFCellStyle)pStyle).SetFillForegroundColor(new NPOI.XSSF.UserModel.XSSFColor(new[] { pBack.R, pBack.G, pBack.B }));
				if (!pFore.IsEmpty)
					((NPOI.XSSF.UserModel.XSSFFont)pFont).SetColor(new NPOI.XSSF.UserModel.XSSFColor(new[] { pFore.R, pFore.G, pFore.B }));
			}
			else
			{
				// XLS holds a palette: the nearest of its colours.
				NPOI.HSSF.UserModel.HSSFPalette pPalette = ((NPOI.HSSF.UserModel.HSSFWorkbook)pBook).GetCustomPalette();
				if (!pBack.IsEmpty)
					pStyle.FillForegroundColor = pPalette.FindSimilarColor(pBack.R, pBack.G, pBack.B).Indexed;
				if (!pFore.IsEmpty)
					pFont.Color = pPalette.FindSimilarColor(pFore.R, pFore.G, pFore.B).Indexed;
			}
			if (!pBack.IsEmpty)
				pStyle.FillPattern = FillPattern.SolidForeground;
			pStyle.SetFont(pFont);
			pStyles[sKey] = pStyle;
			return pStyle;
		}

		/// <summary>Reads a number as shown (group separators, currency, percent).</summary>
		private static bool TryParseNumber(string sText, out double d)
		{
			string s = sText.Trim();
			bool bPercent = s.EndsWith("%");
			if (bPercent)
				s = s.TrimEnd('%').Trim();
			if (s.Length > 0 && double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
			{
				if (bPercent)
					d /= 100;
				return true;
			}
			d = 0;
			return false;
		}

		internal static void ToRtf(Document pDocument, string sFileName)
		{
			const string sHead = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Tahoma;}}";
			StringBuilder b = new StringBuilder(sHead + @"\fs16" + "\r\n");
			List<Color> pColors = new List<Color>();
			Func<Color, int> pColorIndex = c =>
			{
				if (!pColors.Contains(c))
					pColors.Add(c);
				return pColors.IndexOf(c) + 1;
			};
			string[][] pRows = pDocument.Rows;
			int nCols = pRows.Length == 0 ? 0 : pRows.Max(r => r == null ? 0 : r.Length);
			if (nCols > 0)
			{
				int[] aWidths = new int[nCols];
				for (int c = 0; c < nCols; c++)
					aWidths[c] = Math.Max(600, pRows.Max(r => r != null && c < r.Length && r[c] != null ? r[c].Length : 0) * 110 + 200);
				for (int r = 0; r < pRows.Length; r++)
				{
					b.Append(@"\trowd\trgaph60");
					int nRight = 0;
					for (int c = 0; c < nCols; c++)
					{
						AppearanceObject pLook;
						pDocument.Style.Cells.TryGetValue(new Point(c, r), out pLook);
						nRight += aWidths[c];
						if (pLook != null && !pLook.BackColor.IsEmpty)
							b.Append(@"\clcbpat").Append(pColorIndex(pLook.BackColor));
						b.Append(pDocument.Style.HorzLines ? @"\clbrdrt\brdrs\clbrdrb\brdrs" : "").Append(pDocument.Style.VertLines ? @"\clbrdrl\brdrs\clbrdrr\brdrs" : "").Append(@"\cellx").Append(nRight);
					}
					b.Append("\r\n");
					for (int c = 0; c < nCols; c++)
					{
						AppearanceObject pLook;
						pDocument.Style.Cells.TryGetValue(new Point(c, r), out pLook);
						string sText = pRows[r] != null && c < pRows[r].Length ? pRows[r][c] ?? "" : "";
						b.Append(@"\pard\intbl").Append(r >= pDocument.HeaderRows && DocumentBuilder.IsNumber(sText) ? @"\qr " : @"\ql ")
							.Append(pLook != null && !pLook.ForeColor.IsEmpty ? @"\cf" + pColorIndex(pLook.ForeColor) + " " : @"\cf0 ")
							.Append(r < pDocument.HeaderRows ? @"\b " : "").Append(RtfEscape(sText)).Append(r < pDocument.HeaderRows ? @"\b0" : "").Append(@"\cell ");
					}
					b.Append(@"\row" + "\r\n");
				}
				b.Append(@"\pard\par" + "\r\n");
			}
			if (pDocument.Picture != null)
			{
				SizeF pSize = GetPictureSize(pDocument);
				byte[] aPng = Convert.FromBase64String(PictureToBase64Png(pDocument.Picture, pSize));
				b.Append(@"{\pict\pngblip\picwgoal").Append((int)(pSize.Width * 14.4)).Append(@"\pichgoal").Append((int)(pSize.Height * 14.4)).Append("\r\n");
				for (int i = 0; i < aPng.Length; i++)
				{
					b.Append(aPng[i].ToString("x2"));
					if (i % 64 == 63)
						b.Append("\r\n");
				}
				b.Append("}\\par\r\n");
			}
			b.Append("}");
			if (pColors.Count > 0)
				b.Insert(sHead.Length, @"{\colortbl;" + string.Concat(pColors.Select(c => @"\red" + c.R + @"\green" + c.G + @"\blue" + c.B + ";")) + "}");
			File.WriteAllText(sFileName, b.ToString(), Encoding.ASCII);
		}

		private static string RtfEscape(string sText)
		{
			StringBuilder b = new StringBuilder();
			foreach (char ch in sText)
			{
				if (ch == '\\' || ch == '{' || ch == '}')
					b.Append('\\').Append(ch);
				else if (ch > 127)
					b.Append(@"\u").Append((int)(short)ch).Append('?');
				else
					b.Append(ch);
			}
			return b.ToString();
		}
	}
}
