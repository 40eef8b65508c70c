/*
 * A dialog that edits one pivot field's binding expression, data type and display format, and
 * shows a live preview of the result. The constructor sets up syntax highlighting and a timer.
 * OnLoad fills the combos and editor from m_pField and then wires the change events. Typing
 * restarts the timer, and its tick calls Evaluate, which validates the expression and updates the
 * preview label and m_bValid. When closed with OK, OnFormClosing saves the values only if
 * IsModified reports a change and m_bValid is set. Whether the format is a ValueFormat or a
 * CellFormat depends on whether the field sits in the pivot data area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WeltaNex.Controls;
using WeltaNex.Controls.SyntaxHighlight;
using WeltaNex.Converters;
using WeltaNex.Data;
using WeltaNex.EditableControls;
using WeltaNex.Utils;
using WeltaNex.Dialogs.Common;
using DevExpress.XtraPivotGrid;

namespace WeltaNex.Dialogs
{
	internal class DataBinderDlg : LimeForm
	{
		/// <summary>
		/// The field being edited: it supplies the initial values and receives the accepted ones.
		/// </summary>
		EditableField	m_pField;
		FieldMenu		m_pFieldMenu;
		/// <summary>
		/// Set while OnSelectedDataTypeChanged rebuilds the format list, so OnSelectedFormatChanged
		/// does not evaluate for each intermediate change.
		/// </summary>
		bool			m_bIgnoreFormatEvent;
		/// <summary>
		/// Form height with the advanced group shown; ShowHideAdvanced derives the minimum height
		/// from it.
		/// </summary>
		int				m_nMinDlgHeight;
		/// <summary>
		/// Vertical space the advanced group adds. From the designer values: (114 + 76) - (12 + 96)
		/// = 82 pixels.
		/// </summary>
		int				m_nOffset;
		/// <summary>
		/// Outcome of the last Evaluate; OnFormClosing refuses to save while it is false.
		/// </summary>
		bool			m_bValid;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox gbDataSource;
		private System.Windows.Forms.Button btnInsertField;
		private System.Windows.Forms.Button btnInsertScript;
		private System.Windows.Forms.Label lblEvaluation;
		private SyntaxHighlightingTextBox tbDataBinding;
		private System.Windows.Forms.Timer ctlTimer;
		private System.Windows.Forms.Button btnAdvanced;
		private System.Windows.Forms.GroupBox gbAdvanced;
		private System.Windows.Forms.ComboBox cbFormats;
		private System.Windows.Forms.ComboBox cbDataTypes;
		private System.Windows.Forms.Label lblFormat;
		private System.Windows.Forms.Label lblDataType;

		public DataBinderDlg(EditableField pField)
		{
			m_pField = pField;
			InitializeComponent();
			
			// Separators split the text into tokens, so a function name followed by punctuation,
			// as in Len( or )+Year, can still match as a whole word.
			this.tbDataBinding.EnableAutoCompleteForm = false;
			this.tbDataBinding.Seperators.Add(' ');
			this.tbDataBinding.Seperators.Add('\r');
			this.tbDataBinding.Seperators.Add('\n');
			this.tbDataBinding.Seperators.Add(',');
			this.tbDataBinding.Seperators.Add('.');
			this.tbDataBinding.Seperators.Add(')');
			this.tbDataBinding.Seperators.Add('(');
			this.tbDataBinding.Seperators.Add('{');
			this.tbDataBinding.Seperators.Add('}');
			this.tbDataBinding.Seperators.Add('+');
			this.tbDataBinding.Seperators.Add('=');
			this.tbDataBinding.Seperators.Add('-');
			this.tbDataBinding.Seperators.Add('/');
			this.tbDataBinding.Seperators.Add('*');

			// Funcs
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Abs", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Asc", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "CByte", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "CDate", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Chr", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "CInt", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "CLng", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "CStr", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Date", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "DateAdd", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "DateDiff", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "DatePart", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "DateSerial", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Day", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "IIf", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "InStr", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Int", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "LBound", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "LCase", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Left", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Len", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Mid", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Month", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Now", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Replace", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Right", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Split", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "StrComp", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Time", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "UBound", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "UCase", DescriptorType.Word, Color.Blue, null, false);
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.WholeWord, "Year", DescriptorType.Word, Color.Blue, null, false);

			// Field
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.StartsWith, "[", DescriptorType.ToCloseToken, "]", Color.Red, null, false);
			// String
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.StartsWith, "\"", DescriptorType.ToCloseToken, "\"", Color.Maroon, null, false);

			// Numbers
			this.tbDataBinding.AddHighlightDescriptor(DescriptorRecognition.RegEx, "\\b(?:[0-9]*\\.)?[0-9]+\\b", DescriptorType.Word, Color.Blue, null, false);

			// Debounce: each text change restarts this 400 ms countdown, so evaluation runs once
			// typing pauses.
			this.ctlTimer.Tick += new System.EventHandler(OnTimerTick);
			this.ctlTimer.Interval = 400;

			// Captured right after InitializeComponent, where gbAdvanced is still visible, so this
			// is the expanded height.
			m_nMinDlgHeight = this.Height;
			m_nOffset = this.gbAdvanced.Bottom - this.gbDataSource.Bottom;
		}

		protected override string DisplayName
		{
			get
			{
				return "DataSourceEditor";
			}
		}

		/// <summary>
		/// Shows a preview of the expression using the chosen data type and format. An empty
		/// expression clears the label and leaves m_bValid unchanged. A null or empty result is
		/// reported as invalid but in normal colour. Any other exception shows its message in red
		/// and marks the expression invalid.
		/// </summary>
		private void Evaluate()
		{
			object	pExpression = null;
			Type	pDataType;
			string	sDataBinding = "";
			string	sFormat = "";
			string	sExampleLocalized = "";

			try
			{
				LimeInterop.SetWaitCursor();
				sDataBinding = GetDataBindingText();
				if (sDataBinding.Length == 0)
				{
					SetEvaluationText("", true);

					return;
				}

				// The combo shows a display name; SystemConverter maps it back to a type name for
				// Type.GetType.
				pDataType = System.Type.GetType(SystemConverter.GetValue(cbDataTypes.Text));
				pExpression = this.m_pField.DataBinding.Validate(sDataBinding, pDataType, cbFormats.Text, true);
				if (pExpression == null || pExpression.ToString().Length == 0)
				{
					SetEvaluationText(GetString("EmptyResult"), true);
					m_bValid = false;

					return;
				}

				// Formatting is best-effort: if it throws, the empty catch leaves the unformatted
				// value in place for display.
				sFormat = cbFormats.Text;
				try
				{
					if (sFormat.Length > 0)
					{
						sFormat = FormatConverter.GetValue(sFormat);
						sExampleLocalized = string.Format(new CustomFormatter(pExpression.GetType()), "{0:" + sFormat + "}", pExpression);
						// If formatting merely returns the format string itself, the raw value is
						// shown instead.
						if (sExampleLocalized != sFormat)
						{
							pExpression = sExampleLocalized;
						}
					}
				}
				catch
				{
				}

				SetEvaluationText(pExpression.ToString(), true);
				m_bValid = true;
			}
			catch (Exception pErr)
			{
				SetEvaluationText(pErr.Message, false);
				m_bValid = false;
			}
			finally
			{
				LimeInterop.SetDefaultCursor();
			}
		}

		/// <summary>
		/// Normalises the editor text to one line and returns the name-resolved form, which is what
		/// gets stored. The editor itself is loaded with LocalizedDataBinding. Replacing "\r\n"
		/// first makes it one space, not two: "[A]\r\n+[B]" becomes "[A] +[B]".
		/// </summary>
		private string GetDataBindingText()
		{
			string sDataBinding = this.tbDataBinding.Text.Replace("\r\n", " ");

			sDataBinding = sDataBinding.Replace("\r", " ");
			sDataBinding = sDataBinding.Replace("\n", " ");
			sDataBinding = sDataBinding.Replace("\t", " ");
			sDataBinding = sDataBinding.Trim();

			return this.m_pField.DataBinding.ResolveDataBinding(sDataBinding, LDE.ResolveTypeEnum.lkResolveToName);
		}

		/// <summary>
		/// Compares the expression, data type and format with the stored values. Every comparison
		/// ignores case, so an edit that only changes letter case counts as unmodified and is not
		/// saved.
		/// </summary>
		private bool IsModified()
		{
			if (String.Compare(this.GetDataBindingText(), m_pField.ReportField.DataBinding, true) != 0)
			{
				return true;
			}

			if (String.Compare(SystemConverter.GetValue(this.cbDataTypes.Text), this.m_pField.ReportField.DataType, true) != 0)
			{
				return true;
			}

			// Fields outside the data area keep a ValueFormat; data-area fields keep a CellFormat.
			if (m_pField.PivotGridField.Area != PivotArea.DataArea)
			{
				if (String.Compare(FormatConverter.GetValue(this.cbFormats.Text), m_pField.ReportField.ValueFormat, true) != 0)
				{
					return true;
				}
			}
			else
			{
				if (String.Compare(FormatConverter.GetValue(this.cbFormats.Text), m_pField.ReportField.CellFormat, true) != 0)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Rebuilds the format list for the given type and preselects the stored format when an
		/// option matches it exactly (case-sensitive). If nothing matches, the text stays empty.
		/// </summary>
		private void LoadFormatOptions(Type pDataType)
		{
			string[] sOptions = null;
			string	sSel = "";

			cbFormats.SuspendLayout();

			if (cbFormats.Items.Count > 0)
			{
				cbFormats.Items.Clear();
				cbFormats.Text = "";
			}

			// Data-area options also depend on the field's summary type.
			if (this.m_pField.PivotArea != PivotArea.DataArea)
			{
				sOptions = FormatConverter.GetOptions(pDataType);
				sSel = FormatConverter.GetString(m_pField.ValueFormat);
			}
			else
			{
				sOptions = CellFormatConverter.GetOptions(pDataType, this.m_pField.PivotGridField.SummaryType);
				sSel = FormatConverter.GetString(m_pField.CellFormat);
			}

			for (int i = 0; i < sOptions.Length; i++)
			{
				cbFormats.Items.Add(sOptions[i]);

				if (sSel.Length > 0)
				{
					if (String.Compare(sOptions[i], sSel) == 0)
					{
						cbFormats.Text = sSel;
					}
				}
			}
			cbFormats.ResumeLayout(true);
		}

		protected override void Localize()
		{
			base.Localize ();

			this.btnInsertField.Text = GetString("btnInsertField");
			this.btnInsertScript.Text = GetString("btnInsertScript");
		}

		private void OnAdvancedClicked(object sender, System.EventArgs e)
		{
			this.ShowHideAdvanced(!this.gbAdvanced.Visible);
		}

		private void OnCancel(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Disabling before enabling resets the countdown, so keystrokes less than 400 ms apart
		/// keep postponing evaluation.
		/// </summary>
		private void OnDataBindingTextChanged(object sender, System.EventArgs e)
		{
			if (this.ctlTimer.Enabled)
			{
				this.ctlTimer.Enabled = false;
			}

			this.ctlTimer.Enabled = true;
		}

		/// <summary>
		/// Inserts the chosen field as [path] at the caret, replacing any selection. The brackets
		/// match the field highlighting, and the resulting TextChanged schedules a new evaluation.
		/// </summary>
		private void OnFieldMenuItemClick(object sender, FieldSelectedEventArgs e)
		{
			try
			{
				this.tbDataBinding.SelectedText = string.Format("[{0}]", e.FullPathLocalized);
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}
		}
		/// <summary>
		/// Only an OK result with real changes is saved; Cancel, or OK with nothing changed, closes
		/// without writing anything.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			string	sDataBinding = "";

			try
			{
				LimeInterop.SetWaitCursor();

				base.OnFormClosing (e);

				if (DialogResult.OK == this.DialogResult)
				{
					if (this.IsModified())
					{
						// Closing is cancelled up front, so any exception below, including an
						// invalid binding, leaves the dialog open after the error is shown. It is
						// cleared only once everything has been written.
						e.Cancel = true;

						// A running timer means the latest edits have not been evaluated yet;
						// evaluating now makes m_bValid match the current text.
						if (this.ctlTimer.Enabled)
						{
							this.ctlTimer.Enabled = false;

							this.Evaluate();
						}
						sDataBinding = GetDataBindingText();

						if (!m_bValid)
						{
							throw new InvalidDataBindingException(sDataBinding);
						}

						// Field events are suspended while several properties change together, and
						// resumed once all are set.
						m_pField.SuspendEvents();

						this.m_pField.ReportField.DataBinding = sDataBinding;
						this.m_pField.DataType = this.cbDataTypes.Text;

						if (m_pField.PivotGridField.Area != PivotArea.DataArea)
						{
							this.m_pField.ValueFormat = this.cbFormats.Text;
						}
						else
						{
							this.m_pField.CellFormat = this.cbFormats.Text;
						}

						m_pField.ResumeEvents();

						e.Cancel = false;
					}
				}
				LimeInterop.SetDefaultCursor();
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}
		}

		/// <summary>
		/// The field menu is built on first use and reused later, so the click handler is attached
		/// only once.
		/// </summary>
		private void OnInsertFieldClicked(object sender, System.EventArgs e)
		{
			try
			{
				if (this.m_pFieldMenu == null)
				{
					this.m_pFieldMenu = new FieldMenu(this.m_pField.Report.Class);
					this.m_pFieldMenu.Click += new FieldMenuClickEventHandler(OnFieldMenuItemClick);
				}

				if (this.m_pFieldMenu != null)
				{
					m_pFieldMenu.Show(sender as Control, ToolStripDropDownDirection.BelowRight);
				}
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}
		}

		/// <summary>
		/// Initial values are set before the event handlers are wired, so filling the combos and
		/// editor does not trigger evaluation or a format reload. The first evaluation comes from
		/// OnShown.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			string[]	sOptions = null;
			bool		bShowAdvanced = false;

			base.OnLoad (e);
			
			this.lblEvaluation.BackColor = this.BackColor;

			sOptions = SystemConverter.GetOptions();

			for (int i = 0; i < sOptions.Length; i++)
			{
				cbDataTypes.Items.Add(sOptions[i]);
			}
			// With DropDownList style, setting Text selects the matching item, if there is one.
			cbDataTypes.Text = SystemConverter.GetString(m_pField.DataType);

			LoadFormatOptions(System.Type.GetType(m_pField.DataType));

			tbDataBinding.Text = m_pField.DataBinding.LocalizedDataBinding;

			this.btnAdvanced.Click += new EventHandler(OnAdvancedClicked);
			this.btnInsertField.Click += new EventHandler(OnInsertFieldClicked);

			this.tbDataBinding.TextChanged += new System.EventHandler(OnDataBindingTextChanged);
			this.cbDataTypes.SelectedIndexChanged += new System.EventHandler(OnSelectedDataTypeChanged);
			this.cbFormats.SelectedIndexChanged += new System.EventHandler(OnSelectedFormatChanged);

			// Whether the advanced group was open last time is read here; OnOK writes it back.
			if (this.Settings != null)
			{
				bShowAdvanced = this.Settings.Read("ShowAdvanced", false);
			}

			this.ShowHideAdvanced(bShowAdvanced);
		}

		/// <summary>
		/// btnOK carries DialogResult.OK, so the Close here reaches OnFormClosing with a result
		/// that triggers saving.
		/// </summary>
		private void OnOK(object sender, System.EventArgs e)
		{
			if (this.Settings != null)
			{
				this.Settings.Write("ShowAdvanced", this.gbAdvanced.Visible);
			}

			this.Close();
		}

		/// <summary>
		/// Reloads the formats for the new type, then evaluates once. The flag suppresses per-item
		/// format events during the reload.
		/// </summary>
		private void OnSelectedDataTypeChanged(object sender, System.EventArgs e)
		{
			try
			{
				LimeInterop.SetWaitCursor();

				m_bIgnoreFormatEvent = true;
				LoadFormatOptions(System.Type.GetType(SystemConverter.GetValue(this.cbDataTypes.Text)));

				this.Evaluate();
				m_bIgnoreFormatEvent = false;
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}

			LimeInterop.SetDefaultCursor();
		}

		private void OnSelectedFormatChanged(object sender, System.EventArgs e)
		{
			try
			{
				LimeInterop.SetWaitCursor();

				if (m_bIgnoreFormatEvent)
				{
					return;
				}

				this.Evaluate();

				LimeInterop.SetDefaultCursor();
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}
		}

		/// <summary>
		/// The first preview is computed once the dialog is visible, not during load.
		/// </summary>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown (e);

			this.Evaluate();

			LimeInterop.SetDefaultCursor();
		}

		/// <summary>
		/// The timer is one-shot: it is stopped before evaluating, so each pause in typing triggers
		/// a single evaluation.
		/// </summary>
		private void OnTimerTick(object sender, System.EventArgs e)
		{
			this.ctlTimer.Enabled = false;

			this.Evaluate();
		}

		private void SetEvaluationText(string sText, bool bSuccess)
		{
			if (bSuccess)
			{
				this.lblEvaluation.ForeColor = SystemColors.ControlText;
			}
			else
			{
				this.lblEvaluation.ForeColor = Color.FromKnownColor(KnownColor.Red);
			}

			// A Label treats "&" as a mnemonic prefix; doubling it shows a literal ampersand, e.g.
			// "A&B" is shown as A&B.
			this.lblEvaluation.Text = sText.Replace("&", "&&");
		}

		/// <summary>
		/// Grows or shrinks the form by m_nOffset to show or hide the advanced group. The button
		/// text is refreshed even when the visibility is already right.
		/// </summary>
		private void ShowHideAdvanced(bool bShow)
		{
			int nMinDlgHeight = 0;
			int nHeight = 0;
			// Despite its name, this keeps the data source group's height, which is restored after
			// the resize.
			int nBottom = this.gbDataSource.Height;

			try
			{
				this.btnAdvanced.Text = bShow ? GetString("btnAdvancedHide") : GetString("btnAdvancedShow");

				if (this.gbAdvanced.Visible == bShow)
				{
					return;
				}

				this.SuspendLayout();

				if (bShow)
				{
					nMinDlgHeight = m_nMinDlgHeight;
					nHeight = this.Height + m_nOffset;
				}
				else
				{
					// When hiding, the minimum drops by the offset; with the designer's 82 pixels,
					// the form and its minimum both become 82 pixels shorter.
					nMinDlgHeight = m_nMinDlgHeight - m_nOffset;
					nHeight = this.Height - m_nOffset;
				}

				if (nMinDlgHeight > m_nMinDlgHeight)
				{
					m_nMinDlgHeight = nMinDlgHeight;
				}

				// The minimum must be lowered before shrinking, or setting Height would be clamped
				// at the old minimum.
				if (nHeight < this.MinimumSize.Height)
				{
					this.MinimumSize = new Size(this.MinimumSize.Width, nMinDlgHeight);
				}

				this.gbAdvanced.Visible = bShow;
				this.Height = nHeight;
				if (this.MinimumSize.Height != nMinDlgHeight)
				{
					this.MinimumSize = new Size(this.MinimumSize.Width, nMinDlgHeight);
				}
				this.ResumeLayout(true);

				this.SuspendLayout();
				// gbDataSource is anchored top and bottom, so resizing the form stretches it;
				// restoring its height keeps it from taking the freed or added space.
				if (nBottom != this.gbDataSource.Height)
				{
					this.gbDataSource.Height = nBottom;
				}
				this.ResumeLayout();
			}
			catch(Exception pErr)
			{
				AddinLocalizer.ShowError(pErr);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: gbAdvanced starts visible, which m_nMinDlgHeight relies on, and
		/// btnInsertScript is hidden. The placeholder editor text and combo contents are replaced
		/// in OnLoad.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataBinderDlg));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.gbDataSource = new System.Windows.Forms.GroupBox();
			this.btnAdvanced = new System.Windows.Forms.Button();
			this.lblEvaluation = new System.Windows.Forms.Label();
			this.btnInsertScript = new System.Windows.Forms.Button();
			this.btnInsertField = new System.Windows.Forms.Button();
			this.tbDataBinding = new SyntaxHighlightingTextBox();
			this.ctlTimer = new System.Windows.Forms.Timer(this.components);
			this.gbAdvanced = new System.Windows.Forms.GroupBox();
			this.cbFormats = new System.Windows.Forms.ComboBox();
			this.cbDataTypes = new System.Windows.Forms.ComboBox();
			this.lblFormat = new System.Windows.Forms.Label();
			this.lblDataType = new System.Windows.Forms.Label();
			this.gbDataSource.SuspendLayout();
			this.gbAdvanced.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(358, 199);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(74, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.OnCancel);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.BackColor = System.Drawing.SystemColors.Control;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(279, 200);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(73, 22);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// gbDataSource
			// 
			this.gbDataSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gbDataSource.Controls.Add(this.btnAdvanced);
			this.gbDataSource.Controls.Add(this.lblEvaluation);
			this.gbDataSource.Controls.Add(this.btnInsertScript);
			this.gbDataSource.Controls.Add(this.btnInsertField);
			this.gbDataSource.Controls.Add(this.tbDataBinding);
			this.gbDataSource.Location = new System.Drawing.Point(12, 12);
			this.gbDataSource.Name = "gbDataSource";
			this.gbDataSource.Size = new System.Drawing.Size(420, 96);
			this.gbDataSource.TabIndex = 0;
			this.gbDataSource.TabStop = false;
			this.gbDataSource.Text = "DataSource";
			// 
			// btnAdvanced
			// 
			this.btnAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdvanced.Location = new System.Drawing.Point(315, 65);
			this.btnAdvanced.Name = "btnAdvanced";
			this.btnAdvanced.Size = new System.Drawing.Size(99, 23);
			this.btnAdvanced.TabIndex = 4;
			this.btnAdvanced.Text = "Advanced >>";
			this.btnAdvanced.UseVisualStyleBackColor = true;
			// 
			// lblEvaluation
			// 
			this.lblEvaluation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblEvaluation.BackColor = System.Drawing.SystemColors.Info;
			this.lblEvaluation.Location = new System.Drawing.Point(9, 66);
			this.lblEvaluation.Name = "lblEvaluation";
			this.lblEvaluation.Size = new System.Drawing.Size(300, 19);
			this.lblEvaluation.TabIndex = 3;
			this.lblEvaluation.Text = "Exempel: ";
			this.lblEvaluation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnInsertScript
			// 
			this.btnInsertScript.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInsertScript.Image = ((System.Drawing.Image)(resources.GetObject("btnInsertScript.Image")));
			this.btnInsertScript.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnInsertScript.Location = new System.Drawing.Point(236, 19);
			this.btnInsertScript.Name = "btnInsertScript";
			this.btnInsertScript.Size = new System.Drawing.Size(73, 23);
			this.btnInsertScript.TabIndex = 2;
			this.btnInsertScript.Text = "Script";
			this.btnInsertScript.UseVisualStyleBackColor = true;
			this.btnInsertScript.Visible = false;
			// 
			// btnInsertField
			// 
			this.btnInsertField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnInsertField.Image = ((System.Drawing.Image)(resources.GetObject("btnInsertField.Image")));
			this.btnInsertField.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnInsertField.Location = new System.Drawing.Point(315, 19);
			this.btnInsertField.Name = "btnInsertField";
			this.btnInsertField.Size = new System.Drawing.Size(99, 23);
			this.btnInsertField.TabIndex = 1;
			this.btnInsertField.Text = "Insert Field";
			this.btnInsertField.UseVisualStyleBackColor = true;
			// 
			// tbDataBinding
			// 
			this.tbDataBinding.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.tbDataBinding.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbDataBinding.Location = new System.Drawing.Point(9, 19);
			this.tbDataBinding.Name = "tbDataBinding";
			this.tbDataBinding.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.tbDataBinding.Size = new System.Drawing.Size(300, 40);
			this.tbDataBinding.TabIndex = 0;
			this.tbDataBinding.Text = "Rad numero 1\nRad numero 2";
			// 
			// gbAdvanced
			// 
			this.gbAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.gbAdvanced.Controls.Add(this.cbFormats);
			this.gbAdvanced.Controls.Add(this.cbDataTypes);
			this.gbAdvanced.Controls.Add(this.lblFormat);
			this.gbAdvanced.Controls.Add(this.lblDataType);
			this.gbAdvanced.Location = new System.Drawing.Point(12, 114);
			this.gbAdvanced.Name = "gbAdvanced";
			this.gbAdvanced.Size = new System.Drawing.Size(420, 76);
			this.gbAdvanced.TabIndex = 3;
			this.gbAdvanced.TabStop = false;
			this.gbAdvanced.Text = "Advanced";
			// 
			// cbFormats
			// 
			this.cbFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFormats.FormattingEnabled = true;
			this.cbFormats.Location = new System.Drawing.Point(80, 46);
			this.cbFormats.MaxDropDownItems = 16;
			this.cbFormats.Name = "cbFormats";
			this.cbFormats.Size = new System.Drawing.Size(204, 21);
			this.cbFormats.TabIndex = 3;
			// 
			// cbDataTypes
			// 
			this.cbDataTypes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDataTypes.FormattingEnabled = true;
			this.cbDataTypes.Location = new System.Drawing.Point(80, 19);
			this.cbDataTypes.Name = "cbDataTypes";
			this.cbDataTypes.Size = new System.Drawing.Size(204, 21);
			this.cbDataTypes.TabIndex = 2;
			// 
			// lblFormat
			// 
			this.lblFormat.Location = new System.Drawing.Point(6, 49);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(68, 13);
			this.lblFormat.TabIndex = 1;
			this.lblFormat.Text = "Format";
			// 
			// lblDataType
			// 
			this.lblDataType.Location = new System.Drawing.Point(6, 22);
			this.lblDataType.Name = "lblDataType";
			this.lblDataType.Size = new System.Drawing.Size(68, 13);
			this.lblDataType.TabIndex = 0;
			this.lblDataType.Text = "Data Type";
			// 
			// DataBinderDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(444, 231);
			this.ControlBox = false;
			this.Controls.Add(this.gbAdvanced);
			this.Controls.Add(this.gbDataSource);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(452, 257);
			this.Name = "DataBinderDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Caption";
			this.gbDataSource.ResumeLayout(false);
			this.gbAdvanced.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}
