/*
 * Shows the given lines in a multiline box where Enter adds a line. Lines reads the box at call
 * time, so it reflects edits even after Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeltaNex.Dialogs.Common;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// Edits the lines of a chart title, one line per text line.
	/// </summary>
	internal class ChartTitleLinesDlg : LimeForm
	{
		private TextBox txtLines;
		private Button btnOK;
		private Button btnCancel;

		public ChartTitleLinesDlg(string[] pLines)
		{
			InitializeComponent();
			// A null array leaves the box empty.
			if (pLines != null)
				txtLines.Lines = pLines;
		}

		public string[] Lines
		{
			get { return txtLines.Lines; }
		}

		private void InitializeComponent()
		{
			txtLines = new TextBox();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			txtLines.Name = "txtLines";
			txtLines.Multiline = true;
			txtLines.AcceptsReturn = true;
			txtLines.ScrollBars = ScrollBars.Vertical;
			txtLines.Location = new Point(8, 8);
			txtLines.Size = new Size(330, 150);
			txtLines.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new Point(182, 166);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(263, 166);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = btnCancel;
			ClientSize = new Size(346, 198);
			Controls.Add(txtLines);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "ChartTitleLinesDlg";
			Text = "Title lines";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
