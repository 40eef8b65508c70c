/*
 * Drives the chart brick of one saved report through the designer and checks it two ways. One test
 * adds a title in the titles dialog, saves the report into its host file and reopens it to read
 * the title back. The other changes the pivot grid's filter, top values and data field, and reads
 * the chart's points after each change. Both start from Open, which builds the bricks on a Host
 * and requeries the pivot grid before the chart. The second test works on a temporary copy of the
 * test database with one extra deal, and deletes that copy afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPivotGrid;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>
	/// The chart of the saved report "Deals by stage" in the designer's bricks: its titles edited in
	/// the titles dialog, and its points against the pivot grid's filter, top values and count.
	/// </summary>
	public class ChartJobTests
	{
		/// <summary>
		/// Every test here opens the same saved report by this key, through Host.EditReport.
		/// </summary>
		const string ReportGuid = "d9b60376-48b9-4a6a-b7c7-e5b28f2dae8b";

		/// <summary>Plays the user who types the lines in the title-lines dialog.</summary>
		sealed class Typist : IWindowsFormsEditorService
		{
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }

			/// <summary>
			/// Stands in for the modal dialog. Instead of showing it, it fills the txtLines box
			/// with one line and answers OK, so the editor takes that text as the new value.
			/// </summary>
			public DialogResult ShowDialog(Form dialog)
			{
				dialog.Controls["txtLines"].Text = "Sales by stage";
				return DialogResult.OK;
			}
		}

		/// <summary>The property grid's row of the named property, edited as its "..." button does.</summary>
		static void EditRow(PropertyGrid grid, string property)
		{
			// The selected item can sit anywhere in the tree, so the walk climbs to the root first
			// and searches every row from there.
			GridItem root = grid.SelectedGridItem;
			while (root.Parent != null)
				root = root.Parent;
			var items = new List<GridItem> { root };
			// Breadth-first walk: items grows while the loop runs, so Count is read again on each
			// pass and every nested row is visited once.
			for (int i = 0; i < items.Count; i++)
				items.AddRange(items[i].GridItems.Cast<GridItem>());
			// First throws when no row has that property name, so the test fails instead of
			// editing nothing.
			var row = items.First(item => item.PropertyDescriptor != null && item.PropertyDescriptor.Name == property);
			// EditValue is looked up by reflection, with the editor service as its only parameter.
			// Invoking it runs the property's editor, which calls Typist.ShowDialog.
			row.GetType().GetMethod("EditValue", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IWindowsFormsEditorService) }, null)
				.Invoke(row, new object[] { new Typist() });
		}

		static Bricks Open(Host host, out LDE.File file)
		{
			var bricks = host.EditReport(ReportGuid, out file);
			// The pivot grid is requeried before the chart because the chart's points are read
			// from the pivot's data.
			bricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
			bricks.ChartBrick.Requery(DataRefreshModeEnum.Force);
			return bricks;
		}

		[Fact]
		public void TitleAddedInTheTitlesDialogIsSavedAndReopened()
		{
			using (var host = new Host())
			{
				var bricks = Open(host, out LDE.File file);
				var report = bricks.Report;
				var chart = bricks.ChartBrick.Chart.ChartControl;
				// Cleared so the assertion after the dialog shows that the title edit itself
				// marked the report modified.
				report.Modified = false;
				using (var dialog = new ChartTitlesDlg(chart, bricks.ChartBrick, chart.Titles))
				{
					dialog.Show();
					((Button)dialog.Controls["btnAdd"]).PerformClick();
					EditRow((PropertyGrid)dialog.Controls["ctlProperties"], "Lines");
					// Each title is listed as its position and its text, so one title with one
					// line reads 1: Sales by stage.
					Assert.Equal("1: Sales by stage", ((ListBox)dialog.Controls["lstTitles"]).Items[0]);
				}

				// The designer saves only a modified report.
				Assert.True(report.Modified);
				// bricks.Save writes the designer state into the report. Its saved contents then
				// go into the host file, and file.Update stores them for the next Open to read.
				bricks.Save();
				file.Contents = report.SaveContents(true);
				file.Update();

				// The second Open reads the file by the same key into new bricks, so the title
				// comes from the saved contents and not from the old chart.
				var reopened = Open(host, out file);
				Assert.Equal(new[] { "Sales by stage" }, reopened.ChartBrick.Chart.ChartControl.Titles.Select(t => t.Text));
			}
		}

		[Fact]
		public void ChartShowsThePivotsFilteredTopAndCountedValues()
		{
			// One more deal in stage Offer, not closed.
			var database = Path.Combine(Path.GetTempPath(), "weltanex-chartjob-" + Guid.NewGuid().ToString("N") + ".xml");
			var document = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDatabase.xml"));
			// The extra record has value 500 and no closed attribute. By the expected points it
			// joins Offer, whose sum goes from 5000 to 5500.
			document.Root.Elements("class").Single(c => (string)c.Attribute("name") == "deal")
				.Add(new XElement("record", new XAttribute("id", "2007"), new XAttribute("title", "D7"), new XAttribute("value", "500"), new XAttribute("stage", "2")));
			document.Save(database);
			// The unique temp file name keeps runs apart, and the finally block deletes it even
			// when an assertion fails.
			try
			{
				// Given a path, Host uses that file as it is instead of copying TestDatabase.xml
				// into its own folder.
				using (var host = new Host(database))
				{
					var bricks = Open(host, out LDE.File file);
					var fields = bricks.PivotGridBrick.PivotGridControl.Fields.Cast<PivotGridField>();
					var stage = fields.Single(f => f.Caption == "Stage");
					var value = fields.Single(f => f.Caption == "Value");
					// Requeries the chart with the default mode, then flattens every series'
					// points into sorted Argument=value strings, so the assertions don't depend on
					// series or point order.
					string[] Points()
					{
						bricks.ChartBrick.Requery(DataRefreshModeEnum.Default);
						return bricks.ChartBrick.Chart.ChartControl.Series.SelectMany(s => s.Points)
							.Select(p => p.Argument + "=" + p.Values[0]).OrderBy(p => p).ToArray();
					}

					// Excluding Lead leaves Offer (5000 + 500 = 5500) and Won (12000).
					stage.FilterValues.ValuesExcluded = new object[] { "Lead" };
					Assert.Equal(new[] { "Offer=5500", "Won=12000" }, Points());

					stage.FilterValues.ValuesExcluded = null;
					// Top values rank the stages by the sum of value. With a count of 1 only Won
					// (12000) stays, and Lead 4000 plus Offer 5500 fold into the others row as
					// 9500.
					stage.SortBySummaryInfo.Field = value;
					stage.TopValueCount = 1;
					stage.TopValueShowOthers = true;
					// The others row's caption comes from the active localizer, so the expected
					// point follows the current language.
					var others = DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer.Active.GetLocalizedString(DevExpress.XtraPivotGrid.Localization.PivotGridStringId.TopValueOthersRow);
					Assert.Equal(new[] { others + "=9500", "Won=12000" }, Points());

					// A count of 0 turns the top-values limit off again before the new data field
					// is added.
					stage.TopValueCount = 0;
					// The field on closed is added to both the report's pivot and the grid,
					// counted, and made the chart's Y axis. The forced pivot requery then feeds
					// those counts to the chart.
					var closed = new EditableFieldFactory(bricks.Report, bricks.Context, bricks.PivotGridBrick.PivotGridControl).Create("closed");
					closed.PivotArea = PivotArea.DataArea;
					bricks.Report.Pivot.Fields.Add(closed.ReportField);
					bricks.PivotGridBrick.PivotGridControl.Fields.Add(closed.PivotGridField);
					closed.PivotGridField.SummaryType = PivotSummaryType.Count;
					bricks.Report.Chart.AxisYField = closed.ReportField;
					bricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
					// Offer's expected count is 1, which leaves out the added record that sets no
					// closed attribute.
					Assert.Equal(new[] { "Lead=2", "Offer=1", "Won=3" }, Points());
				}
			}
			finally
			{
				// Deletes the temporary database whether or not the assertions passed.
				File.Delete(database);
			}
		}
	}
}
