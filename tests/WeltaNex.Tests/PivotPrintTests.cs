/*
 * Opens the saved report in designer bricks with a forced pivot requery, then changes the grid,
 * the chart or the print options in code. Each test checks the effect either in the live grid or
 * in files the host writes. SaveAndExport saves the bricks into the host file, runs the saved
 * report through Host.SaveAndRun and fails on any host message, so each export reflects the
 * changes made before it. Mouse raises the grid's protected mouse handlers by reflection to play
 * clicks and drags. The last test needs no host and checks font edits in a format condition.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraPivotGrid;
using WeltaNex.Controls;
using WeltaNex.Converters;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>
	/// The saved report "Deals by stage" (stage on rows, the sum of value as data) in the designer's grid, its pie
	/// chart exported to HTML, and its print options and format conditions on the exported pages.
	/// </summary>
	public class PivotPrintTests : IDisposable
	{
		const string ReportGuid = "d9b60376-48b9-4a6a-b7c7-e5b28f2dae8b";
		readonly Host m_pHost = new Host();

		public void Dispose() => m_pHost.Dispose();

		/// <summary>The saved report opened in the designer's bricks, on the deals.</summary>
		Bricks OpenReport(out LDE.File file)
		{
			var bricks = m_pHost.EditReport(ReportGuid, out file);
			bricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
			return bricks;
		}

		/// <summary>Saves the report and runs it through the host into a file: the pivot's, or the chart's.</summary>
		string SaveAndExport(Bricks bricks, LDE.File file, string name, bool chart = false)
		{
			var output = m_pHost.SaveAndRun(bricks, file, ReportGuid, name, chart);
			Assert.Empty(m_pHost.Application.Messages);
			return output;
		}

		static void Mouse(Control control, string handler, Point point)
		{
			// OnMouseDown and OnMouseUp are protected on Control, so they are invoked by
			// reflection with one left-button event at the given point.
			typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
		}

		[Fact]
		public void ClickOnADataHeaderLeavesItWhereItIsAndADragMovesIt()
		{
			var bricks = OpenReport(out _);
			var report = bricks.Report;
			var grid = bricks.PivotGridBrick.PivotGridControl;
			// A second data field on value, counted, so the grid has two data headers and this one
			// sits at index 1.
			var count = new EditableFieldFactory(report, bricks.PivotGridBrick.DataSource.Context, grid).Create("value");
			count.PivotArea = PivotArea.DataArea;
			report.Pivot.Fields.Add(count.ReportField);
			grid.Fields.Add(count.PivotGridField);
			count.SummaryType = SummaryTypeConverter.GetString(DevExpress.Data.PivotGrid.PivotSummaryType.Count);
			bricks.Requery(DataRefreshModeEnum.Force);
			var field = count.PivotGridField;
			using (var form = new Form { ClientSize = new Size(600, 400) })
			{
				grid.Dock = DockStyle.Fill;
				form.Controls.Add(grid);
				form.Show();
				Application.DoEvents();
				grid.Refresh();
				// The middle of the count's header, right of the first data field's.
				var points = Enumerable.Range(0, 60).SelectMany(y => Enumerable.Range(0, 600).Select(x => new Point(x, y)))
					.Where(p => grid.CalcHitInfo(p).HeaderField == field).ToList();
				// For example, header pixels spanning x 200 to 299 and y 20 to 39 give the point
				// (249, 29).
				var header = new Point((points.Min(p => p.X) + points.Max(p => p.X)) / 2, (points.Min(p => p.Y) + points.Max(p => p.Y)) / 2);

				Mouse(grid, "OnMouseDown", header);
				// Down and up at the same point make a click, which leaves the field in the data
				// area at index 1.
				Mouse(grid, "OnMouseUp", header);
				Assert.Equal(PivotArea.DataArea, field.Area);
				Assert.Equal(1, field.AreaIndex);

				Mouse(grid, "OnMouseDown", header);
				// Releasing 40 pixels lower at the left edge drops the header over the row area.
				Mouse(grid, "OnMouseUp", new Point(2, header.Y + 40));
				Assert.Equal(PivotArea.RowArea, field.Area);
			}
		}

		[Fact]
		public void PieTableInHtmlShowsTheShares()
		{
			var bricks = OpenReport(out var file);
			bricks.ChartBrick.CreateChart(ViewType.Pie);
			bricks.ChartBrick.Requery(DataRefreshModeEnum.Force);

			// The pattern allows an optional space before the percent sign. The shares are
			// rounded: 4000/21000 = 19.0 %, 5000/21000 = 23.8 % and 12000/21000 = 57.1 %.
			var html = File.ReadAllText(SaveAndExport(bricks, file, "pie.htm", chart: true));

			// Lead 4000, Offer 5000, Won 12000 of 21000.
			foreach (var share in new[] { "19", "24", "57" })
				Assert.Matches(">" + share + @"\s?%<", html);
		}

		[Fact]
		public void PrintOptionsAndFormatConditionReachTheExportedPages()
		{
			var bricks = OpenReport(out var file);
			var grid = bricks.PivotGridBrick.PivotGridControl;
			var options = new EditablePivotGrid(bricks.PivotGridBrick, grid);
			// The print option is set in the converter's text form, as the property grid would set
			// it.
			options.PrintHorzLines = DefaultBooleanConverter.GetText(DevExpress.Utils.DefaultBoolean.False);
			// Red background for Value cells above 10000. Of the three sums only Won's 12000
			// qualifies.
			var condition = new PivotGridStyleFormatCondition { Field = grid.Fields.Cast<PivotGridField>().Single(f => f.Caption == "Value"), Condition = FormatConditionEnum.Greater, Value1 = 10000 };
			condition.Appearance.BackColor = Color.Red;
			grid.FormatConditions.Add(condition);

			var html = File.ReadAllText(SaveAndExport(bricks, file, "pivot.htm"));
			var rtf = File.ReadAllText(SaveAndExport(bricks, file, "pivot.rtf"));

			// Won's cell is red and Lead's keeps the default grey, and neither has a top or bottom
			// border once horizontal lines are off.
			Assert.Contains(">Won</td><td class=\"n\" style=\"border-top:none;border-bottom:none;background:#ff0000;", html);
			Assert.Contains(">Lead</td><td class=\"n\" style=\"border-top:none;border-bottom:none;background:#e1e1e1;", html);
			// No top cell borders in the RTF, but left borders remain, so only the horizontal
			// lines are dropped. The colour table holds the same grey as 225, 225, 225, with red
			// last.
			Assert.DoesNotContain(@"\clbrdrt", rtf);
			Assert.Contains(@"\clbrdrl", rtf);
			Assert.Contains(@"{\colortbl;\red225\green225\blue225;\red0\green0\blue0;\red255\green0\blue0;}", rtf);
			using (var page = new Bitmap(SaveAndExport(bricks, file, "pivot.png")))
			{
				// The top of the red cell: the pixel above it is the cell above, not a line.
				var red = Enumerable.Range(0, page.Height).SelectMany(y => Enumerable.Range(0, page.Width).Select(x => new Point(x, y)))
					.First(p => page.GetPixel(p.X, p.Y).ToArgb() == Color.Red.ToArgb());
				Assert.True(page.GetPixel(red.X + 10, red.Y - 1).GetBrightness() > 0.8f, "a horizontal line over the cell");
			}
		}

		[Fact]
		public void FormatConditionFontKeepsItsStyleWhenItsSizeUnitOrFamilyChanges()
		{
			// No host is needed: the appearance comes from a new condition, and EditableAppearance
			// wraps it.
			var appearance = new PivotGridStyleFormatCondition().Appearance;
			appearance.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold | FontStyle.Italic);
			var font = new EditableAppearance(appearance).Font;

			// A Font can't be changed in place, so each edit puts a new Font on the appearance,
			// and the style is checked after every one.
			font.Size = 12;
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, appearance.Font.Style);
			font.Unit = GraphicsUnit.Pixel;
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, appearance.Font.Style);
			font.FontFamily = FontFamily.GenericSerif.Name;
			Assert.Equal(FontStyle.Bold | FontStyle.Italic, appearance.Font.Style);
		}
	}
}
