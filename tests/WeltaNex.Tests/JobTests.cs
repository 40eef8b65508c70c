/*
 * Runs the saved report the way the host does, through the factory object the add-in hands back.
 * Output goes to PDF, HTML, RTF, spreadsheet and image files and to the default printer, and is
 * then read back as text or pixels. Export picks the range the records come from (the whole deal
 * explorer, a selection, a filter or a pool) and names a unique file in the host's folder. Some
 * tests first rewrite the report's saved contents in its host file, so the next run picks up the
 * new header, footer or page setup. Each test gets its own Host, disposed after it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using UglyToad.PdfPig;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>
	/// The report jobs as the host runs them, on the saved report "Deals by stage" of
	/// TestDatabase.xml (class deal: stage on rows, the sum of value as data).
	/// </summary>
	public class JobTests : IDisposable
	{
		const string ReportGuid = "d9b60376-48b9-4a6a-b7c7-e5b28f2dae8b";
		readonly Host m_pHost = new Host();

		public void Dispose() => m_pHost.Dispose();

		LDE.IReport OpenReport(Host host)
		{
			var report = host.Factory.Create();
			report.GUID = ReportGuid;
			report.Refresh(true);
			return report;
		}

		/// <summary>Runs the report into a file with the given range, as PrintOut does for a host that names a file.</summary>
		string Export(string extension, Func<Lime.Explorer, object> range = null, Host host = null)
		{
			// Defaults to the class's own host. The reopening test passes a second host on a
			// copied database.
			host = host ?? m_pHost;
			var report = OpenReport(host);
			var explorer = host.Application.ActiveExplorer = host.Application.Explorers.Item("deal");
			var context = (LDE.ReportContext)host.Application.CreateObject("LDE.ReportContext");
			// With no range the whole explorer is used. Otherwise the caller receives the explorer
			// and returns what the report should run on.
			context.Range = range == null ? explorer : range(explorer);
			context.FileName = Path.Combine(host.Folder, Guid.NewGuid().ToString("N") + extension);
			report.PrintOut(false, context);
			// The host's messages go into the failure text, so a refused export shows why.
			Assert.True(File.Exists(context.FileName), string.Join(" | ", host.Application.Messages));
			return context.FileName;
		}

		/// <summary>
		/// Flattens an output file into searchable text: the page text of a PDF, the cells of a
		/// workbook's first sheet, or the raw file for HTML and RTF.
		/// </summary>
		static string Text(string file)
		{
			switch (Path.GetExtension(file))
			{
				case ".pdf":
					using (var pdf = PdfDocument.Open(file))
						return string.Join(" ", pdf.GetPages().Select(p => p.Text));
				case ".xls":
				case ".xlsx":
					using (var stream = File.OpenRead(file))
					{
						var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);
						// Row numbers run from FirstRowNum to LastRowNum inclusive, hence the + 1.
						// Missing rows come back null and are skipped.
						return string.Join(" ", Enumerable.Range(sheet.FirstRowNum, sheet.LastRowNum - sheet.FirstRowNum + 1)
							.Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()));
					}
				default:
					return File.ReadAllText(file);
			}
		}

		[Theory]
		[InlineData(".pdf")]
		[InlineData(".htm")]
		[InlineData(".rtf")]
		[InlineData(".xls")]
		[InlineData(".xlsx")]
		public void ExportHoldsTheSumsPerStage(string extension)
		{
			// Spreadsheets hold the numbers as numbers, without the thousands separator.
			var text = Text(Export(extension)).Replace(",", "");

			// Lead 1000+3000, Offer 5000, Won 2000+4000+6000, all 21000
			foreach (var number in new[] { "4000", "5000", "12000", "21000" })
				Assert.Contains(number, text);
		}

		[Fact]
		public void PdfExportIsTitledWithTheReportsName()
		{
			using (var pdf = PdfDocument.Open(Export(".pdf")))
				Assert.Equal("Deals by stage", pdf.Information.Title);
		}

		[Fact]
		public void ExportToImageDrawsThePage()
		{
			using (var image = new Bitmap(Export(".png")))
			{
				bool drawn = false;
				// Samples every second pixel in each direction. Any pixel below half brightness
				// counts as drawn, and both loops stop at the first one.
				for (int x = 0; x < image.Width && !drawn; x += 2)
					for (int y = 0; y < image.Height && !drawn; y += 2)
						drawn = image.GetPixel(x, y).GetBrightness() < 0.5f;
				Assert.True(drawn, "the image is blank");
			}
		}

		[Fact]
		public void HeaderAndFooterOfTheReportAreOnItsPages()
		{
			m_pHost.Factory.Create();
			var file = m_pHost.ReportFile(ReportGuid);
			var report = new Reports.Report((byte[])file.Contents);
			// The header and footer are changed in the saved contents, so the export below reads
			// them from the host file.
			report.PreviewPage.Header.Text1 = "Sales meeting";
			report.PreviewPage.Footer.Text2 = "Confidential";
			file.Contents = report.SaveContents(true);
			file.Update();

			var text = Text(Export(".pdf"));

			Assert.Contains("Sales meeting", text);
			Assert.Contains("Confidential", text);
		}

		[Fact]
		public void PageSetupOfTheReportTurnsItsPages()
		{
			// A page counts as landscape when the first page is wider than it is tall.
			Func<string, bool> landscape = pdf => { using (var document = PdfDocument.Open(pdf)) return document.GetPage(1).Width > document.GetPage(1).Height; };
			Assert.True(landscape(Export(".pdf")), "a report is landscape by default");
			var file = m_pHost.ReportFile(ReportGuid);
			var report = new Reports.Report((byte[])file.Contents);
			var page = report.Pivot.PageSettings;
			page.Landscape = false;
			// Assigned back after the change, so the report holds the new setting whether the
			// getter returned its own object or a copy.
			report.Pivot.PageSettings = page;
			file.Contents = report.SaveContents(true);
			file.Update();

			Assert.False(landscape(Export(".pdf")));
		}

		[Fact]
		public void PrintSendsThePagesToThePrinter()
		{
			// The machine's printer writes PDF files to ~/PDF (cups-pdf), as no paper printer is attached.
			var folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			// Files already in the folder are noted, so only the new print is found.
			var before = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf") : new string[0];
			var report = OpenReport(m_pHost);
			var context = (LDE.ReportContext)m_pHost.Application.CreateObject("LDE.ReportContext");
			context.Range = m_pHost.Application.ActiveExplorer = m_pHost.Application.Explorers.Item("deal");
			context.PrinterName = new System.Drawing.Printing.PrinterSettings().PrinterName;

			report.PrintOut(false, context);

			Assert.Empty(m_pHost.Application.Messages);
			// The file can appear after PrintOut returns, so the folder is polled every 200 ms for
			// up to 30 seconds.
			var printed = DateTime.Now.AddSeconds(30);
			string[] added = new string[0];
			while (added.Length == 0 && DateTime.Now < printed)
			{
				System.Threading.Thread.Sleep(200);
				added = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.pdf").Except(before).ToArray() : added;
			}
			Assert.True(added.Length > 0, "nothing printed to " + folder);
			// Waits half a second before deleting the new files.
			System.Threading.Thread.Sleep(500);
			foreach (var pdf in added)
				File.Delete(pdf);
		}

		[Fact]
		public void SelectionInTheExplorerNarrowsTheRecords()
		{
			// The HTML output keeps the thousands separator, so these numbers are matched with
			// their commas.
			var text = Text(Export(".htm", explorer => { explorer.Select(2001, 2002); return explorer; }));

			Assert.Contains("3,000", text); // total of D1 (Lead 1000) and D2 (Won 2000)
			Assert.DoesNotContain("21,000", text);
		}

		[Fact]
		public void FilterRangeGivesItsHits()
		{
			var text = Text(Export(".htm", explorer =>
			{
				var filter = (LDE.Filter)m_pHost.Application.CreateObject("LDE.Filter");
				// For stage 3 the assertions expect Won's total and no Lead row.
				filter.AddCondition("stage", LDE.OperatorEnum.lkOpEqual, 3);
				return filter;
			}));

			Assert.Contains("12,000", text);
			Assert.DoesNotContain("Lead", text);
		}

		[Fact]
		public void PoolRangeGivesItsRecords()
		{
			var text = Text(Export(".htm", explorer =>
			{
				var pool = (LDE.Pool)m_pHost.Application.CreateObject("LDE.Pool");
				pool.Add(new[] { 2005, 2006 });
				return pool;
			}));

			Assert.Contains("11,000", text); // Offer 5000 + Won 6000
			Assert.DoesNotContain("Lead", text);
		}

		[Fact]
		public void SavedReportOpensAgainWithTheSameLayout()
		{
			var before = Text(Export(".htm"));
			var report = OpenReport(m_pHost);
			report.Name = "Deals per stage";
			report.Update();
			// The database is copied before Dispose, because Dispose deletes the host's folder
			// along with its database copy.
			var saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
			File.Copy(m_pHost.DatabaseFile, saved);
			// Disposing here disconnects the add-in before the second Host connects. The Dispose
			// xUnit calls later returns early, since the folder is gone.
			m_pHost.Dispose();

			// A new host session on the database file as the first one left it.
			using (var host = new Host(saved))
			{
				Assert.Equal("Deals per stage", OpenReport(host).Name);
				// The two runs may differ only in the renamed title.
				Assert.Equal(before.Replace("Deals by stage", "Deals per stage"), Text(Export(".htm", host: host)));
			}
			File.Delete(saved);
		}
	}
}
