// Stands in for DevExpress.XtraPrinting's page layout: pages a component's content (table rows or a picture) on paper
// of a size, orientation and margins, with the header and footer on every page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using DevExpress.Utils;

namespace DevExpress.XtraPrinting
{
	internal static class DocumentBuilder
	{
		private const float CellPadding = 16f;

		/// <summary>Paper size in hundredths of an inch for a paper kind, portrait.</summary>
		internal static SizeF GetPaperSize(PaperKind nKind)
		{
			switch (nKind)
			{
				case PaperKind.A3: return new SizeF(1169, 1654);
				case PaperKind.A4: return new SizeF(827, 1169);
				case PaperKind.A5: return new SizeF(583, 827);
				case PaperKind.B4: return new SizeF(984, 1390);
				case PaperKind.B5: return new SizeF(717, 1012);
				case PaperKind.Legal: return new SizeF(850, 1400);
				case PaperKind.Executive: return new SizeF(725, 1050);
				case PaperKind.Tabloid: return new SizeF(1100, 1700);
			}
			return new SizeF(850, 1100);
		}

		/// <summary>Pages the content of pComponent.</summary>
		internal static void Build(Document pDocument, IPrintable pComponent, PaperKind nPaperKind, bool bLandscape, Margins pMargins, PageHeaderFooter pHeaderFooter)
		{
			SizeF pPaper = GetPaperSize(nPaperKind);
			if (bLandscape)
				pPaper = new SizeF(pPaper.Height, pPaper.Width);
			Rectangle rMargins = new Rectangle(pMargins.Left, pMargins.Top, pMargins.Right, pMargins.Bottom);
			RectangleF rContent = new RectangleF(pMargins.Left, pMargins.Top, pPaper.Width - pMargins.Left - pMargins.Right, pPaper.Height - pMargins.Top - pMargins.Bottom);
			IPrintableContent pContent = pComponent as IPrintableContent;
			List<PrintPage> pPages = new List<PrintPage>();
			string[][] pRows = null;
			int nHeaderRows = 0;
			PrintTableStyle pStyle = null;

			Graphics g;
			using (Bitmap pMeasureBitmap = PrintPage.CreateBitmap(new SizeF(1, 1), 100, out g))
			using (g)
			{
				float fHeader = GetBandHeight(g, pHeaderFooter.Header), fFooter = GetBandHeight(g, pHeaderFooter.Footer);
				RectangleF rBody = new RectangleF(rContent.X, rContent.Y + fHeader, rContent.Width, rContent.Height - fHeader - fFooter);
				if (rBody.Width < 10 || rBody.Height < 10)
					throw new InvalidOperationException("The margins leave no room on the page.");
				if (pContent != null)
				{
					pRows = pContent.GetPrintRows(out nHeaderRows, out pStyle);
					if (pContent is IPrintablePicture)
					{
						float fScale = Math.Min(1f, pDocument.ScaleFactor);
						PrintPage pPage = new PrintPage { Picture = (IPrintablePicture)pContent, PictureBounds = new RectangleF(rBody.X, rBody.Y, rBody.Width * fScale, rBody.Height * fScale) };
						pPages.Add(pPage);
					}
					else
						pPages.AddRange(PageTable(g, pRows ?? new string[0][], nHeaderRows, pStyle ?? new PrintTableStyle(), rBody, pDocument.ScaleFactor, pDocument.AutoFitToPagesWidth));
				}
				if (pPages.Count == 0)
					pPages.Add(new PrintPage());
				for (int i = 0; i < pPages.Count; i++)
				{
					pPages[i].Size = pPaper;
					pPages[i].Margins = rMargins;
					AddBand(pPages[i], pHeaderFooter.Header, new RectangleF(rContent.X, rContent.Y, rContent.Width, fHeader), i, pPages.Count);
					AddBand(pPages[i], pHeaderFooter.Footer, new RectangleF(rContent.X, rContent.Bottom - fFooter, rContent.Width, fFooter), i, pPages.Count);
				}
			}
			pDocument.SetContent(pPages, pRows, nHeaderRows, pStyle, pContent as IPrintablePicture);
		}

		private static float GetBandHeight(Graphics g, PageArea pArea)
		{
			float fHeight = 0;
			foreach (string s in pArea.Content)
				if (!string.IsNullOrEmpty(s))
					fHeight = Math.Max(fHeight, g.MeasureString(s, pArea.Font).Height);
			return fHeight > 0 ? fHeight + 10 : 0;
		}

		/// <summary>Adds the band's three texts (left, centre, right) with the page tokens filled in.</summary>
		private static void AddBand(PrintPage pPage, PageArea pArea, RectangleF r, int nPage, int nPages)
		{
			if (r.Height <= 0)
				return;
			StringAlignment[] aAlign = { StringAlignment.Near, StringAlignment.Center, StringAlignment.Far };
			StringAlignment nLine = pArea.LineAlignment == BrickAlignment.Far ? StringAlignment.Far
				: pArea.LineAlignment == BrickAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
			for (int i = 0; i < pArea.Content.Count && i < 3; i++)
			{
				if (string.IsNullOrEmpty(pArea.Content[i]))
					continue;
				pPage.Cells.Add(new PrintCell { Bounds = r, Text = FillTokens(pArea.Content[i], nPage, nPages), Font = pArea.Font, Alignment = aAlign[i], LineAlignment = nLine });
			}
		}

		/// <summary>Fills in the page information tokens of a header or footer text.</summary>
		internal static string FillTokens(string sText, int nPage, int nPages)
		{
			DateTime dtNow = DateTime.Now;
			return sText.Replace("[Page # of Pages #]", string.Format("{0} / {1}", nPage + 1, nPages))
				.Replace("[Page #]", (nPage + 1).ToString()).Replace("[Pages #]", nPages.ToString())
				.Replace("[Date Printed]", dtNow.ToShortDateString()).Replace("[Time Printed]", dtNow.ToShortTimeString())
				.Replace("[User Name]", Environment.UserName);
		}

		/// <summary>
		/// Lays the rows out in columns as wide as their widest text and pages them down, then across when the table is
		/// wider than the page; the heading rows repeat on every page or start each column band as the style says, which
		/// also gives the lines, the gaps before rows and columns and the cells' colours.
		/// </summary>
		private static List<PrintPage> PageTable(Graphics g, string[][] pRows, int nHeaderRows, PrintTableStyle pStyle, RectangleF rBody, float fScaleFactor, int nFitPagesWide)
		{
			List<PrintPage> pPages = new List<PrintPage>();
			int nCols = pRows.Length == 0 ? 0 : pRows.Max(r => r == null ? 0 : r.Length);
			if (nCols == 0)
				return pPages;
			using (Font pFont = new Font("Tahoma", 8F), pBold = new Font("Tahoma", 8F, FontStyle.Bold))
			{
				float[] aWidths = new float[nCols];
				for (int r = 0; r < pRows.Length; r++)
					for (int c = 0; pRows[r] != null && c < pRows[r].Length; c++)
						aWidths[c] = Math.Max(aWidths[c], g.MeasureString(pRows[r][c] ?? "", r < nHeaderRows ? pBold : pFont).Width + CellPadding);
				float fRowHeight = g.MeasureString("Ag", pFont).Height + 6;
				float fScale = fScaleFactor;
				if (nFitPagesWide > 0)
					fScale = Math.Min(1f, nFitPagesWide * rBody.Width / aWidths.Sum());
				for (int c = 0; c < nCols; c++)
					aWidths[c] = Math.Min(aWidths[c] * fScale, rBody.Width);
				fRowHeight *= fScale;
				// Gaps are in pixels; the page is in hundredths of an inch.
				float[] aColumnGaps = new float[nCols], aRowGaps = new float[pRows.Length];
				foreach (KeyValuePair<int, int> p in pStyle.ColumnGaps.Where(p => p.Key < nCols))
					aColumnGaps[p.Key] = p.Value * 100f / 96f * fScale;
				foreach (KeyValuePair<int, int> p in pStyle.RowGaps.Where(p => p.Key < pRows.Length))
					aRowGaps[p.Key] = p.Value * 100f / 96f * fScale;
				Font pCellFont = new Font("Tahoma", 8F * fScale), pHeadFont = new Font("Tahoma", 8F * fScale, FontStyle.Bold);

				// Column bands that fit the page width.
				List<int> pBandStarts = new List<int> { 0 };
				float fWidth = 0;
				for (int c = 0; c < nCols; c++)
				{
					float fGap = c > pBandStarts.Last() ? aColumnGaps[c] : 0;
					if (fWidth + fGap + aWidths[c] > rBody.Width + 0.5f && c > pBandStarts.Last())
					{
						pBandStarts.Add(c);
						fWidth = fGap = 0;
					}
					fWidth += fGap + aWidths[c];
				}
				nHeaderRows = Math.Min(nHeaderRows, pRows.Length);
				for (int b = 0; b < pBandStarts.Count; b++)
				{
					int nFirstCol = pBandStarts[b], nEndCol = b + 1 < pBandStarts.Count ? pBandStarts[b + 1] : nCols;
					int nRow = nHeaderRows;
					do
					{
						PrintPage pPage = new PrintPage();
						float y = rBody.Y;
						List<int> pPageRows = Enumerable.Range(0, pStyle.HeadersOnEveryPage || nRow == nHeaderRows ? nHeaderRows : 0).ToList();
						int nFirstRow = nRow;
						float fHeight = pPageRows.Count * fRowHeight;
						while (nRow < pRows.Length && (nRow == nFirstRow || fHeight + aRowGaps[nRow] + fRowHeight <= rBody.Height + 0.5f))
						{
							fHeight += (nRow > nFirstRow ? aRowGaps[nRow] : 0) + fRowHeight;
							pPageRows.Add(nRow++);
						}
						foreach (int r in pPageRows)
						{
							if (r > nFirstRow)
								y += aRowGaps[r];
							float x = rBody.X;
							for (int c = nFirstCol; c < nEndCol; c++)
							{
								if (c > nFirstCol)
									x += aColumnGaps[c];
								string sText = pRows[r] != null && c < pRows[r].Length ? pRows[r][c] ?? "" : "";
								AppearanceObject pLook;
								pStyle.Cells.TryGetValue(new Point(c, r), out pLook);
								pPage.Cells.Add(new PrintCell
								{
									Bounds = new RectangleF(x, y, aWidths[c], fRowHeight), Text = sText, Font = r < nHeaderRows ? pHeadFont : pCellFont,
									Alignment = r >= nHeaderRows && IsNumber(sText) ? StringAlignment.Far : StringAlignment.Near, Border = true, Shaded = r < nHeaderRows,
									HorzLines = pStyle.HorzLines, VertLines = pStyle.VertLines,
									BackColor = pLook == null ? Color.Empty : pLook.BackColor, ForeColor = pLook == null ? Color.Empty : pLook.ForeColor
								});
								x += aWidths[c];
							}
							y += fRowHeight;
						}
						pPages.Add(pPage);
					}
					while (nRow < pRows.Length);
				}
			}
			return pPages;
		}

		internal static bool IsNumber(string sText)
		{
			decimal d;
			return sText.Length > 0 && decimal.TryParse(sText.Replace("%", "").Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out d);
		}
	}
}
