/*
 * Checks the data binding dialog of a new pivot field on the deal class. Each test types an
 * expression, presses OK, and then looks at whether the dialog stayed open, what binding the field
 * kept and what messages the host received. A last test picks a field from a field menu while
 * another explorer is active. All tests in the class share one Host fixture, and the constructor
 * calls the factory's Create before each test.
 */
using System.Linq;
using System.Windows.Forms;
using WeltaNex.Controls;
using WeltaNex.Controls.SyntaxHighlight;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using Xunit;

namespace WeltaNex.Tests
{
	/// <summary>The data binding dialog of a pivot field: OK keeps an expression only when the host can evaluate it.</summary>
	public class DataBindingTests : IClassFixture<Host>
	{
		readonly Host m_pHost;

		public DataBindingTests(Host host)
		{
			m_pHost = host;
			m_pHost.Factory.Create();
		}

		/// <summary>Types the expression into a new field's data binding dialog and presses OK; gives back the field's binding afterwards.</summary>
		string Bind(string sExpression, out bool bStillOpen)
		{
			var report = new Report();
			report.SetClass(m_pHost.Application.Classes.Item("deal"));
			m_pHost.Application.ActiveExplorer = m_pHost.Application.Explorers.Item("deal");
			var field = new EditableField(report, new Context(report));
			using (var dialog = new DataBinderDlg(field))
			{
				dialog.Show();
				// The editor box may be nested in panels, so Controls walks the whole control
				// tree. Single fails unless there is exactly one such box.
				var box = Controls(dialog).OfType<SyntaxHighlightingTextBox>().Single();
				box.Text = sExpression;
				// Lets the form process the pending text change before OK is pressed.
				Application.DoEvents();
				dialog.DialogResult = DialogResult.OK;
				dialog.Close();
				// A dialog still visible after Close has refused to close.
				bStillOpen = dialog.Visible;
			}
			return field.ReportField.DataBinding;
		}

		static System.Collections.Generic.IEnumerable<Control> Controls(Control parent) =>
			parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

		[Fact]
		public void ExpressionTheHostCannotEvaluateIsRefused()
		{
			// The fixture's messages last across tests, so they are cleared before they are
			// counted.
			m_pHost.Application.Messages.Clear();

			// The doubled operator makes an expression the host can't evaluate, so the dialog
			// stays open, the binding stays empty and one message is shown.
			var binding = Bind("[value] * * 2", out bool bStillOpen);

			Assert.True(bStillOpen);
			Assert.Equal("", binding);
			Assert.Single(m_pHost.Application.Messages);
		}

		[Fact]
		public void ValidExpressionIsKept()
		{
			var binding = Bind("[value] * 2", out bool bStillOpen);

			Assert.False(bStillOpen);
			Assert.Equal("[value] * 2", binding);
		}

		[Fact]
		public void FieldMenuOffersTheReportsClassWhileAnotherExplorerIsActive()
		{
			m_pHost.Application.ActiveExplorer = m_pHost.Application.Explorers.Item("company");
			var menu = new FieldMenu("deal");
			string sPicked = null;
			menu.Click += (sender, e) => sPicked = e.FullPath;
			using (var owner = new Form())
			{
				var button = new Button();
				owner.Controls.Add(button);
				owner.Show();
				menu.Show(button, ToolStripDropDownDirection.BelowLeft);
				// The menu strip is a private field, read by reflection so its Stage item can be
				// clicked.
				var items = ((ContextMenuStrip)typeof(FieldMenu).GetField("m_pMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu)).Items;
				items.Cast<ToolStripItem>().Single(i => i.Text == "Stage").PerformClick();
			}

			Assert.Equal("stage", sPicked);
		}
	}
}
