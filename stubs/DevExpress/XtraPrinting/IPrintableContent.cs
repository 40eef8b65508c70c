// Stands in for DevExpress.XtraPrinting: the way a PrintableComponentLink asks its component for the content to page,
// print and export. PivotGridControl and ChartControl implement it (explicitly) next to IPrintable.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraPrinting
{
	/// <summary>
	/// Content of a printable component.
	/// A table component (the pivot grid) gives rows of cell text and how they print; the link pages them by rows,
	/// repeats the first <c>nHeaderRows</c> rows on every page where the style says so and writes them to HTML, XLS,
	/// XLSX and RTF.
	/// </summary>
	public interface IPrintableContent
	{
		/// <summary>
		/// Rows of cell text (jagged rows allowed); the first nHeaderRows rows are headings. pStyle says how they print
		/// (null: with every line and the headings on every page).
		/// </summary>
		string[][] GetPrintRows(out int nHeaderRows, out PrintTableStyle pStyle);
	}

	/// <summary>
	/// A component that prints as a picture (the chart): pages, PDF and images hold what <see cref="PaintPrint"/> draws,
	/// the rows (series data) go to the table exports.
	/// </summary>
	public interface IPrintablePicture : IPrintableContent
	{
		/// <summary>Draws the component into bounds; pages, images and PDF pictures are drawn in hundredths of an inch.</summary>
		void PaintPrint(Graphics g, Rectangle bounds);
	}

	/// <summary>How a table component's rows print.</summary>
	public class PrintTableStyle
	{
		internal bool HorzLines = true;
		internal bool VertLines = true;
		internal bool HeadersOnEveryPage = true;

		/// <summary>Space in pixels left before a row or a column, by its index in the rows.</summary>
		internal readonly Dictionary<int, int> RowGaps = new Dictionary<int, int>();
		internal readonly Dictionary<int, int> ColumnGaps = new Dictionary<int, int>();

		/// <summary>Appearance (colours) of a cell, by its column and row index in the rows.</summary>
		internal readonly Dictionary<Point, AppearanceObject> Cells = new Dictionary<Point, AppearanceObject>();
	}
}
