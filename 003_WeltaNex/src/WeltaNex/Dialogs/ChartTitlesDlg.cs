/*
 * Works directly on the chart's title collection, so every add, remove or property edit takes
 * effect at once and Close only dismisses the dialog. FillList rebuilds the list from the
 * collection and picks a selection. SelectedIndexChanged then wraps the chosen title in an
 * EditableChartTitle for the property grid. Every change ends in OnTitlesChanged, which also
 * redraws the chart control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using WeltaNex.Controls;
using WeltaNex.Dialogs.Common;
using WeltaNex.EditableControls;

namespace WeltaNex.Dialogs
{
	/// <summary>
	/// Edits the chart's titles in place: add, remove, and the selected title's properties.
	/// </summary>
	internal class ChartTitlesDlg : LimeForm
	{
		private readonly ChartControl m_pChart;
		private readonly BrickChart m_pChartBrick;
		private readonly ChartTitleCollection m_pTitles;
		private ListBox lstTitles;
		private PropertyGrid ctlProperties;
		private Button btnAdd;
		private Button btnRemove;
		private Button btnClose;

		public ChartTitlesDlg(ChartControl pChart, BrickChart pChartBrick, ChartTitleCollection pTitles)
		{
			m_pChart = pChart;
			m_pChartBrick = pChartBrick;
			m_pTitles = pTitles;
			// The controls must exist before FillList uses them.
			InitializeComponent();
			FillList(0);
		}

		private void FillList(int nSelect)
		{
			lstTitles.Items.Clear();
			for (int i = 0; i < m_pTitles.Count; i++)
				lstTitles.Items.Add(TitleText(m_pTitles[i], i));
			if (lstTitles.Items.Count > 0)
				lstTitles.SelectedIndex = Math.Min(Math.Max(nSelect, 0), lstTitles.Items.Count - 1);
			else
				ctlProperties.SelectedObject = null;
			btnRemove.Enabled = lstTitles.Items.Count > 0;
		}

		private static string TitleText(ChartTitle pTitle, int nIndex)
		{
			// The lines are joined by spaces; a title with no lines shows only its number, e.g.
			// "2: ".
			string sText = pTitle.Lines != null && pTitle.Lines.Length > 0 ? string.Join(" ", pTitle.Lines) : "";
			// Numbers are 1-based: index 0 shows as "1: ...".
			return string.Format("{0}: {1}", nIndex + 1, sText);
		}

		private void OnSelectedTitleChanged(object sender, EventArgs e)
		{
			int nIndex = lstTitles.SelectedIndex;
			ctlProperties.SelectedObject = nIndex >= 0 ? new EditableChartTitle(m_pTitles[nIndex]) : null;
		}

		private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			int nIndex = lstTitles.SelectedIndex;
			if (nIndex >= 0)
				lstTitles.Items[nIndex] = TitleText(m_pTitles[nIndex], nIndex);
			OnTitlesChanged();
		}

		// Like the chart's other editors: the report is marked modified and the preview refreshed.
		private void OnTitlesChanged()
		{
			m_pChart.Refresh();
			m_pChartBrick.Report.Modified = true;
			m_pChartBrick.RefreshPreview();
		}

		private void OnAddClick(object sender, EventArgs e)
		{
			m_pTitles.Add(new ChartTitle());
			// Selects the new title, which is the last one.
			FillList(m_pTitles.Count - 1);
			OnTitlesChanged();
		}

		private void OnRemoveClick(object sender, EventArgs e)
		{
			int nIndex = lstTitles.SelectedIndex;
			if (nIndex < 0)
				return;
			m_pTitles.RemoveAt(nIndex);
			// Keeping the same index selects the title that moved into the removed one's place, or
			// the new last title.
			FillList(nIndex);
			OnTitlesChanged();
		}

		private void InitializeComponent()
		{
			lstTitles = new ListBox();
			ctlProperties = new PropertyGrid();
			btnAdd = new Button();
			btnRemove = new Button();
			btnClose = new Button();
			SuspendLayout();
			lstTitles.Name = "lstTitles";
			lstTitles.Location = new Point(8, 8);
			lstTitles.Size = new Size(200, 270);
			lstTitles.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lstTitles.SelectedIndexChanged += OnSelectedTitleChanged;
			btnAdd.Name = "btnAdd";
			btnAdd.Text = "Add";
			btnAdd.Location = new Point(8, 284);
			btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnAdd.Click += OnAddClick;
			btnRemove.Name = "btnRemove";
			btnRemove.Text = "Remove";
			btnRemove.Location = new Point(89, 284);
			btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnRemove.Click += OnRemoveClick;
			ctlProperties.Name = "ctlProperties";
			ctlProperties.Location = new Point(216, 8);
			ctlProperties.Size = new Size(330, 270);
			ctlProperties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			ctlProperties.PropertyValueChanged += OnPropertyValueChanged;
			btnClose.Name = "btnClose";
			btnClose.Text = "Close";
			btnClose.DialogResult = DialogResult.OK;
			btnClose.Location = new Point(471, 314);
			btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			CancelButton = btnClose;
			ClientSize = new Size(554, 345);
			Controls.Add(lstTitles);
			Controls.Add(btnAdd);
			Controls.Add(btnRemove);
			Controls.Add(ctlProperties);
			Controls.Add(btnClose);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "ChartTitlesDlg";
			Text = "Titles";
			ResumeLayout(false);
		}
	}
}
