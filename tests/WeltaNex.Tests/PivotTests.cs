using System.IO;
using System.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPivotGrid;
using WeltaNex.Controls;
using WeltaNex.Converters;
using WeltaNex.Data;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>
	/// The saved report "Deals by stage" changed in the designer's bricks (a count, a field bound to an
	/// expression, the top stages by value), saved, and previewed through the add-in.
	/// </summary>
	public class PivotTests : System.IDisposable
	{
		const string ReportGuid = "d9b60376-48b9-4a6a-b7c7-e5b28f2dae8b";
		readonly Host m_pHost = new Host();

		public void Dispose() => m_pHost.Dispose();

		[Fact]
		public void CountExpressionAndTopValuesGiveTheirNumbers()
		{
			var application = m_pHost.Application;
			var bricks = m_pHost.EditReport(ReportGuid, out var file);
			var report = bricks.Report;
			var grid = bricks.PivotGridBrick.PivotGridControl;
			var factory = new EditableFieldFactory(report, bricks.Context, grid);
			void Add(EditableField field)
			{
				field.PivotArea = PivotArea.DataArea;
				report.Pivot.Fields.Add(field.ReportField);
				grid.Fields.Add(field.PivotGridField);
			}

			var count = factory.Create("value");
			Add(count);
			count.SummaryType = SummaryTypeConverter.GetString(PivotSummaryType.Count);
			var doubled = factory.Create("value");
			doubled.ReportField.DataBinding = "[value] * 2";
			Add(doubled);
			var stage = grid.Fields.Cast<PivotGridField>().Single(f => f.Caption == "Stage");
			stage.SortBySummaryInfo.Field = grid.Fields.Cast<PivotGridField>().Single(f => f.Caption == "Value");
			stage.TopValueCount = 2;
			bricks.Requery(DataRefreshModeEnum.Force);
			var output = m_pHost.SaveAndRun(bricks, file, ReportGuid, "pivot.htm");

			Assert.Empty(application.Messages);
			var rows = File.ReadAllLines(output).Where(l => l.StartsWith("<tr><td>")).ToArray();
			// Won: 12000, 3 deals (counted in the value field's format), doubled 24000; Offer: 5000, 1 deal,
			// doubled 10000; Lead is not in the top 2.
			Assert.Contains(rows, r => r.StartsWith("<tr><td>Won<") && r.Contains("12,000.00<") && r.Contains(";3.00<") && r.Contains("24,000.00<"));
			Assert.Contains(rows, r => r.StartsWith("<tr><td>Offer<") && r.Contains(";5,000.00<") && r.Contains(";1.00<") && r.Contains("10,000.00<"));
			Assert.DoesNotContain(rows, r => r.Contains(">Lead<"));
		}
	}
}
