// Stands in for DevExpress.XtraPrinting.Document and its pages: the pages a link built from its component, each one
// holding its header, footer, table cells or picture, painted in hundredths of an inch.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace DevExpress.XtraPrinting
{
	public class Document
	{
		private readonly PrintingSystem m_pPrintingSystem;
		private float m_fScaleFactor = 1f;
		private int m_nAutoFitToPagesWidth;

		internal Document(PrintingSystem pPrintingSystem)
		{
			m_pPrintingSystem = pPrintingSystem;
		}

		internal List<PrintPage> Pages { get; private set; } = new List<PrintPage>();

		/// <summary>Rows of the component's content (for the table exports) and how many of them are headings.</summary>
		internal string[][] Rows { get; private set; } = new string[0][];
		internal int HeaderRows { get; private set; }

		/// <summary>How the content's rows print.</summary>
		internal PrintTableStyle Style { get; private set; } = new PrintTableStyle();

		/// <summary>The component when it prints as a picture; null for a table.</summary>
		internal IPrintablePicture Picture { get; private set; }

		public int PageCount
		{
			get { return Pages.Count; }
		}

		/// <summary>Scale of the content on the pages; 1 is full size. Changing it pages the document again.</summary>
		public float ScaleFactor
		{
			get { return m_fScaleFactor; }
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value");
				if (m_fScaleFactor != value)
				{
					m_fScaleFactor = value;
					m_pPrintingSystem.RebuildDocument();
				}
			}
		}

		/// <summary>When above 0 the content is scaled to fit this many pages wide. Changing it pages the document again.</summary>
		public int AutoFitToPagesWidth
		{
			get { return m_nAutoFitToPagesWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				if (m_nAutoFitToPagesWidth != value)
				{
					m_nAutoFitToPagesWidth = value;
					m_pPrintingSystem.RebuildDocument();
				}
			}
		}

		internal void SetContent(List<PrintPage> pPages, string[][] pRows, int nHeaderRows, PrintTableStyle pStyle, IPrintablePicture pPicture)
		{
			Pages = pPages;
			Rows = pRows ?? new string[0][];
			HeaderRows = nHeaderRows;
			Style = pStyle ?? new PrintTableStyle();
			Picture = pPicture;
		}
	}

	/// <summary>A piece of text on a page: a header or footer text or a table cell.</summary>
	internal class PrintCell
	{
		internal RectangleF Bounds;
		internal string Text;
		internal Font Font;
		internal StringAlignment Alignment;
		internal StringAlignment LineAlignment = StringAlignment.Center;
		internal bool Border;
		internal bool HorzLines = true;
		internal bool VertLines = true;
		internal bool Shaded;
		internal Color BackColor;
		internal Color ForeColor;

		/// <summary>The lines of a table cell's border (start and end points) that its HorzLines and VertLines keep.</summary>
		internal List<PointF[]> GetLines()
		{
			RectangleF r = Bounds;
			List<PointF[]> pLines = new List<PointF[]>();
			if (Border && HorzLines)
			{
				pLines.Add(new[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top) });
				pLines.Add(new[] { new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom) });
			}
			if (Border && VertLines)
			{
				pLines.Add(new[] { new PointF(r.Left, r.Top), new PointF(r.Left, r.Bottom) });
				pLines.Add(new[] { new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom) });
			}
			return pLines;
		}
	}

	/// <summary>One page, in hundredths of an inch.</summary>
	internal class PrintPage
	{
		internal SizeF Size;
		internal Rectangle Margins;
		internal List<PrintCell> Cells = new List<PrintCell>();
		internal RectangleF PictureBounds;
		internal IPrintablePicture Picture;

		/// <summary>Draws the page on g, whose units must be hundredths of an inch.</summary>
		internal void Paint(Graphics g)
		{
			g.FillRectangle(Brushes.White, 0, 0, Size.Width, Size.Height);
			using (Pen pBorder = new Pen(Color.Gray, 1))
			using (Brush pShade = new SolidBrush(Color.FromArgb(230, 230, 230)))
			{
				foreach (PrintCell c in Cells)
				{
					if (!c.BackColor.IsEmpty)
						using (Brush pBack = new SolidBrush(c.BackColor))
							g.FillRectangle(pBack, c.Bounds);
					else if (c.Shaded)
						g.FillRectangle(pShade, c.Bounds);
					foreach (PointF[] pLine in c.GetLines())
						g.DrawLine(pBorder, pLine[0], pLine[1]);
					using (Brush pText = new SolidBrush(c.ForeColor.IsEmpty ? Color.Black : c.ForeColor))
						DrawText(g, c.Text, c.Font, pText, c.Border ? RectangleF.Inflate(c.Bounds, -3, 0) : c.Bounds, c.Alignment, c.LineAlignment);
				}
			}
			if (Picture != null)
				Picture.PaintPrint(g, Rectangle.Round(PictureBounds));
		}

		/// <summary>
		/// Draws one line of text aligned in r, shortened with an ellipsis to fit. It is drawn at a point, as printer
		/// surfaces under Mono draw no text laid out in a rectangle.
		/// </summary>
		internal static void DrawText(Graphics g, string sText, Font pFont, Brush pBrush, RectangleF r, StringAlignment nAlign, StringAlignment nLineAlign)
		{
			if (string.IsNullOrEmpty(sText))
				return;
			using (StringFormat f = new StringFormat(StringFormat.GenericTypographic) { FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces })
			{
				SizeF s = g.MeasureString(sText, pFont, PointF.Empty, f);
				if (s.Width > r.Width)
				{
					int n = sText.Length;
					while (n > 0 && g.MeasureString(sText.Substring(0, n) + "\u2026", pFont, PointF.Empty, f).Width > r.Width)
						n--;
					sText = n > 0 ? sText.Substring(0, n) + "\u2026" : "";
					s = g.MeasureString(sText, pFont, PointF.Empty, f);
				}
				float x = nAlign == StringAlignment.Far ? r.Right - s.Width : nAlign == StringAlignment.Center ? r.X + (r.Width - s.Width) / 2 : r.X;
				float y = nLineAlign == StringAlignment.Far ? r.Bottom - s.Height : nLineAlign == StringAlignment.Center ? r.Y + (r.Height - s.Height) / 2 : r.Y;
				g.DrawString(sText, pFont, pBrush, new PointF(x, y), f);
			}
		}

		/// <summary>Renders the page to a bitmap of the given resolution.</summary>
		internal Bitmap ToBitmap(float fDpi)
		{
			Graphics g;
			Bitmap pBitmap = CreateBitmap(Size, fDpi, out g);
			using (g)
				Paint(g);
			pBitmap.SetResolution(fDpi, fDpi);
			return pBitmap;
		}

		/// <summary>
		/// A bitmap of pSize (hundredths of an inch) at fDpi and a Graphics on it that draws in hundredths of an inch. The
		/// bitmap says 100 dpi while drawing, so fonts in points come out in hundredths of an inch before the scaling.
		/// </summary>
		internal static Bitmap CreateBitmap(SizeF pSize, float fDpi, out Graphics g)
		{
			Bitmap pBitmap = new Bitmap(Math.Max(1, (int)(pSize.Width * fDpi / 100)), Math.Max(1, (int)(pSize.Height * fDpi / 100)), PixelFormat.Format32bppArgb);
			pBitmap.SetResolution(100, 100);
			g = Graphics.FromImage(pBitmap);
			g.Clear(Color.White);
			g.ScaleTransform(fDpi / 100, fDpi / 100);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			return pBitmap;
		}
	}
}
