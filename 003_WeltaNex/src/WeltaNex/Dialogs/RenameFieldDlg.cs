/*
 * Shows the field's current caption. On OK the trimmed text goes to the field's Caption, and the
 * dialog closes with OK only if that assignment succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeltaNex.Dialogs.Common;
using WeltaNex.EditableControls;
using WeltaNex.Reports;
using WeltaNex.Utils;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// Renames a pivot field: the new caption must be given and must not be another field's.
	/// </summary>
	internal class RenameFieldDlg : LimeForm
	{
		private readonly ReportFields m_pFields;
		private readonly EditableField m_pField;
		private Label lblCaption;
		private TextBox txtCaption;
		private Button btnOK;
		private Button btnCancel;

		public RenameFieldDlg(ReportFields pFields, EditableField pField)
		{
			m_pFields = pFields;
			m_pField = pField;
			InitializeComponent();
			txtCaption.Text = pField.Caption;
		}

		private void OnOKClick(object sender, EventArgs e)
		{
			try
			{
				// The field refuses an empty caption and one that another field of the report has.
				m_pField.Caption = txtCaption.Text.Trim();
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				// A refused caption shows the error, and the dialog stays open with focus back in
				// the box for another try.
				AddinLocalizer.ShowError(ex);
				txtCaption.Focus();
			}
		}

		private void InitializeComponent()
		{
			lblCaption = new Label();
			txtCaption = new TextBox();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();
			lblCaption.Name = "lblCaption";
			lblCaption.Text = "Name:";
			lblCaption.Location = new Point(8, 12);
			lblCaption.AutoSize = true;
			txtCaption.Name = "txtCaption";
			txtCaption.Location = new Point(8, 30);
			txtCaption.Size = new Size(280, 20);
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.Location = new Point(132, 62);
			btnOK.Click += OnOKClick;
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(213, 62);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(296, 94);
			Controls.Add(lblCaption);
			Controls.Add(txtCaption);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "RenameFieldDlg";
			Text = "Rename field";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
