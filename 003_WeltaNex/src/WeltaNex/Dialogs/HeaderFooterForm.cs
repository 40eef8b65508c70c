/*
 * The constructor copies the area's three texts, font and line alignment into the controls. The
 * font is held in m_pFont and is changed only through a FontDialog. OnOKClick writes every value
 * back to the area and closes the form. m_bHeader picks both the display name and the caption key,
 * so one form serves both header and footer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using WeltaNex.Dialogs.Common;
using WeltaNex.Reports;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// Edits a page header or footer: the left, centre and right texts, their font and their
	/// vertical alignment. The area is changed only on OK.
	/// </summary>
	internal class HeaderFooterForm : LimeForm
	{
		private readonly PreviewPageArea m_pArea;
		private readonly bool m_bHeader;
		private Font m_pFont;
		private Label lblLeft, lblCenter, lblRight, lblAlignment, lblFont;
		private TextBox txtLeft, txtCenter, txtRight;
		private ComboBox cbAlignment;
		private Button btnFont, btnOK, btnCancel;

		public HeaderFooterForm(PreviewPageArea pArea, bool bHeader)
		{
			m_pArea = pArea;
			m_bHeader = bHeader;
			InitializeComponent();
			txtLeft.Text = pArea.Text0;
			txtCenter.Text = pArea.Text1;
			txtRight.Text = pArea.Text2;
			m_pFont = pArea.Font;
			ShowFont();
			foreach (BrickAlignment nAlignment in new[] { BrickAlignment.Near, BrickAlignment.Center, BrickAlignment.Far })
				cbAlignment.Items.Add(nAlignment);
			cbAlignment.SelectedItem = pArea.LineAlignment;
			// An alignment other than Near, Center or Far leaves nothing selected, so Center is
			// chosen. The cast in OnOKClick relies on there being a selection.
			if (cbAlignment.SelectedIndex < 0)
				cbAlignment.SelectedItem = BrickAlignment.Center;
		}

		protected override string DisplayName
		{
			get { return m_bHeader ? "HeaderForm" : "FooterForm"; }
		}

		protected override void Localize()
		{
			base.Localize();
			Text = GetString(m_bHeader ? "HeaderCaption" : "FooterCaption");
		}

		private void ShowFont()
		{
			// Shows e.g. "name, 10 pt"; an area without a font shows an empty label.
			lblFont.Text = m_pFont == null ? "" : string.Format("{0}, {1} pt", m_pFont.Name, m_pFont.SizeInPoints);
		}

		private void OnFontClick(object sender, EventArgs e)
		{
			using (var pDialog = new FontDialog())
			{
				if (m_pFont != null)
					pDialog.Font = m_pFont;
				if (pDialog.ShowDialog(this) == DialogResult.OK)
				{
					m_pFont = pDialog.Font;
					ShowFont();
				}
			}
		}

		private void OnOKClick(object sender, EventArgs e)
		{
			m_pArea.Text0 = txtLeft.Text;
			m_pArea.Text1 = txtCenter.Text;
			m_pArea.Text2 = txtRight.Text;
			// With no font, the area's font stays as it was.
			if (m_pFont != null)
				m_pArea.Font = m_pFont;
			m_pArea.LineAlignment = (BrickAlignment)cbAlignment.SelectedItem;
			// btnOK has no DialogResult of its own, so it is set here after the writes.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			lblLeft = new Label(); lblCenter = new Label(); lblRight = new Label(); lblAlignment = new Label(); lblFont = new Label();
			txtLeft = new TextBox(); txtCenter = new TextBox(); txtRight = new TextBox();
			cbAlignment = new ComboBox();
			btnFont = new Button(); btnOK = new Button(); btnCancel = new Button();
			SuspendLayout();
			int y = 8;
			foreach (var pair in new[] { Tuple.Create(lblLeft, txtLeft, "Left"), Tuple.Create(lblCenter, txtCenter, "Center"), Tuple.Create(lblRight, txtRight, "Right") })
			{
				pair.Item1.Name = "lbl" + pair.Item3;
				pair.Item1.Text = pair.Item3 + ":";
				pair.Item1.Location = new Point(8, y + 3);
				pair.Item1.Size = new Size(80, 16);
				pair.Item2.Name = "txt" + pair.Item3;
				pair.Item2.Location = new Point(92, y);
				pair.Item2.Size = new Size(300, 20);
				Controls.Add(pair.Item1);
				Controls.Add(pair.Item2);
				y += 28;
			}
			lblAlignment.Name = "lblAlignment";
			lblAlignment.Text = "Alignment:";
			lblAlignment.Location = new Point(8, y + 3);
			lblAlignment.Size = new Size(80, 16);
			cbAlignment.Name = "cbAlignment";
			cbAlignment.DropDownStyle = ComboBoxStyle.DropDownList;
			cbAlignment.Location = new Point(92, y);
			cbAlignment.Size = new Size(120, 21);
			y += 28;
			btnFont.Name = "btnFont";
			btnFont.Text = "Font...";
			btnFont.Location = new Point(8, y);
			btnFont.Click += OnFontClick;
			lblFont.Name = "lblFont";
			lblFont.Location = new Point(92, y + 5);
			lblFont.Size = new Size(300, 16);
			y += 36;
			btnOK.Name = "btnOK";
			btnOK.Text = "OK";
			btnOK.Location = new Point(236, y);
			btnOK.Click += OnOKClick;
			btnCancel.Name = "btnCancel";
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new Point(317, y);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			Controls.Add(lblAlignment);
			Controls.Add(cbAlignment);
			Controls.Add(btnFont);
			Controls.Add(lblFont);
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			ClientSize = new Size(400, y + 32);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "HeaderFooterForm";
			Text = "Header/footer";
			ResumeLayout(false);
		}
	}
}
