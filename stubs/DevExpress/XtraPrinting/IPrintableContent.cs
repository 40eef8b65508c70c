// Stands in for DevExpress.XtraPrinting: the way a PrintableComponentLink asks its component for the content to page,
// print and export. PivotGridControl and ChartControl implement it (explicitly) next to IPrintable.
using System.Drawing;

namespace DevExpress.XtraPrinting
{
	/// <summary>
	/// Content of a printable component.
	/// A table component (the pivot grid) gives rows of cell text; the link pages them by rows, repeats the first
	/// <c>nHeaderRows</c> rows on every page and writes them to HTML, XLS, XLSX and RTF.
	/// A picture component (the chart) sets <see cref="PrintAsPicture"/>: pages, PDF and images hold what
	/// <see cref="PaintPrint"/> draws, the rows (series data) go to the table exports.
	/// </summary>
	public interface IPrintableContent
	{
		/// <summary>Rows of cell text (jagged rows allowed); the first nHeaderRows rows are headings.</summary>
		string[][] GetPrintRows(out int nHeaderRows);

		/// <summary>True when the component prints as a picture drawn by PaintPrint rather than as its rows.</summary>
		bool PrintAsPicture { get; }

		/// <summary>Draws the component into bounds; pages, images and PDF pictures are drawn in hundredths of an inch.</summary>
		void PaintPrint(Graphics g, Rectangle bounds);
	}
}
