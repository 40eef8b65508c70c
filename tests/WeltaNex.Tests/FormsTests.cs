/*
 * Opens each dialog and form in turn on one report of the active explorer's class. For each one,
 * Open shows it, lets it process its pending messages, runs an optional check and closes it. It
 * fails if the form wasn't visible or if the host's message box was asked for anything. The
 * handler installed at the start collects every message text, so a failure names the form and what
 * was reported.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>Each form of the add-in opens with its resources, and no error reaches the host's message box.</summary>
	public class FormsTests : IClassFixture<Host>
	{
		readonly Host m_pHost;

		public FormsTests(Host host)
		{
			m_pHost = host;
			m_pHost.Factory.Create();
		}

		readonly List<string> m_pMessages = new List<string>();

		void Open(Form form, System.Action check = null)
		{
			form.Show();
			Application.DoEvents();
			Assert.True(form.Visible, form.GetType().Name);
			check?.Invoke();
			form.Close();
			form.Dispose();
			// Messages collect over the whole test, so this checks that none came up since the
			// handler was installed.
			Assert.True(m_pMessages.Count == 0, form.GetType().Name + ": " + string.Join("; ", m_pMessages));
		}

		[Fact]
		public void EachFormOpensWithItsResources()
		{
			// Each message text is collected and the box is answered with 1.
			m_pHost.Application.MessageBoxHandler = (text, type) => { m_pMessages.Add(text); return 1; };
			var report = new Report();
			report.SetClass(m_pHost.Application.Classes.Item(m_pHost.Application.ActiveExplorer.Name));
			report.Name = "Forms";
			var context = new Context(report);

			var properties = new PropertiesDlg(report);
			Open(properties, () => Assert.Equal("Forms", properties.Controls["tbName"].Text));
			Open(new FormJalvedor(context, ReportModeEnum.Edit, false));
			Open(new FormJalvedor(new Context(report), ReportModeEnum.Show, true));
			Open(new DataSourceDlg(context, ReportModeEnum.Show));
			var bricks = new Bricks(context, ReportModeEnum.Edit);
			Open(new ChartFieldsDlg(bricks.ChartBrick));
			var field = new EditableField(report, context);
			report.Pivot.Fields.Add(field.ReportField);
			bricks.PivotGridBrick.PivotGridControl.Fields.Add(field.PivotGridField);
			// A second field with the same caption is listed in the chart's field boxes too, beside the empty item.
			report.Pivot.Fields.Add(new EditableField(report, context).ReportField);
			var chartFields = new ChartFieldsDlg(bricks.ChartBrick);
			Open(chartFields, () => Assert.Equal(3, ((ComboBox)chartFields.Controls.Find("cbAxisY", true)[0]).Items.Count));
			Open(new DataBinderDlg(field));
			Open(new FormatConditionsDlg(field));
			Open(new TopValuesDlg(new PivotGridEditor(), field.PivotGridField, field.ReportField));
			Open(new PreviewScaleDlg(new DevExpress.XtraPrinting.PrintingSystem().Document));
		}
	}
}
