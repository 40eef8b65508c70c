using System;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraCharts;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>
	/// The chart of the saved report "Deals by stage" in each chart family: chosen in the designer's
	/// bricks, saved with the report, then exported as a picture through the add-in.
	/// </summary>
	public class ChartTests : IDisposable
	{
		const string ReportGuid = "d9b60376-48b9-4a6a-b7c7-e5b28f2dae8b";
		readonly Host m_pHost = new Host();

		public void Dispose() => m_pHost.Dispose();

		[Theory]
		[InlineData(ViewType.Bar)]
		[InlineData(ViewType.ManhattanBar)]
		[InlineData(ViewType.Point)]
		[InlineData(ViewType.Line)]
		[InlineData(ViewType.Area)]
		[InlineData(ViewType.Pie)]
		[InlineData(ViewType.Stock)]
		[InlineData(ViewType.RangeBar)]
		[InlineData(ViewType.Gantt)]
		public void ChartOfEachFamilyHoldsTheSumsAndIsDrawn(ViewType nViewType)
		{
			var application = m_pHost.Application;

			// The designer: the chart tab in the chosen type.
			var bricks = m_pHost.EditReport(ReportGuid, out var file);
			bricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
			var chart = bricks.ChartBrick.CreateChart(nViewType);
			bricks.ChartBrick.Requery(DataRefreshModeEnum.Force);
			var values = chart.ChartControl.Series.SelectMany(s => s.Points).Select(p => p.Values[0]).OrderBy(v => v).ToArray();
			Assert.Equal(new[] { 4000.0, 5000.0, 12000.0 }, values);

			// Saved into the report, and the host: the saved report's chart to a picture.
			var picture = m_pHost.SaveAndRun(bricks, file, ReportGuid, nViewType + ".png", chart: true);

			Assert.Empty(application.Messages);
			using (var image = new Bitmap(picture))
			{
				var colours = Enumerable.Range(0, image.Width / 4).SelectMany(x => Enumerable.Range(0, image.Height / 4).Select(y => image.GetPixel(x * 4, y * 4).ToArgb())).Distinct().Count();
				Assert.True(colours > 2, "the chart picture is blank");
			}
		}
	}
}
