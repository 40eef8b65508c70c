/*
 * A modal dialog for viewing and editing the pivot grid's style format conditions that belong to
 * one field. On load it wraps each grid condition whose Field equals the edited field in a
 * FormatCondition and lists it, creating one if there are none. Selecting an entry copies its
 * settings into the condition combo, the two value boxes, the apply-to checkboxes and an
 * appearance property grid. Edits in those controls are written straight back to the selected
 * entry's Condition at once. Add and Remove change the grid's FormatConditions collection and the
 * list together, and Modified reports whether any edit happened after the dialog was shown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using WeltaNex.EditableControls;
using DevExpress.XtraPivotGrid;
using WeltaNex.Utils;
using WeltaNex.Converters;
using WeltaNex.Dialogs.Common;


namespace WeltaNex.Dialogs
{
    /// <summary>
    /// Changes reach the grid as they are made and nothing here rolls them back; the only button,
    /// Close, returns DialogResult.Cancel, so callers learn of changes from Modified rather than
    /// from the dialog result.
    /// </summary>
    internal class FormatConditionsDlg : LimeForm
    {	    
	    #region Members

        /// <summary>
        /// The field whose conditions are edited; set once in the constructor and never null after
        /// it.
        /// </summary>
        private EditableField m_pEditableField = null;
        private Button btnClose;
        private System.ComponentModel.IContainer components;
        private GroupBox gbField;
        private GroupBox gbCondition;
        private TextBox tbValue2;
        private TextBox tbValue1;
        private Label lblValue2;
        private Label lblValue1;
        private ComboBox cbCondition;
        private Label lblCondition;
        private DevExpress.XtraEditors.ListBoxControl lbConditions;
        private Button btnRemove;
        private Button btnAdd;
        private GroupBox gbApplyTo;
        private CheckBox cbGrandTotal;
        private CheckBox cbTotal;
        private CheckBox cbCell;
        private GroupBox gbAppearance;
        private PropertyGrid pgAppearance;
        /// <summary>
        /// Set by every editing handler and by Add and Remove, then cleared in OnShown, because the
        /// editor filling done there fires the change handlers.
        /// </summary>
        private bool m_bModified = false;

	    #endregion

        /// <summary>
        /// A null field is rejected before any controls are built, so later code can use
        /// m_pEditableField without checks.
        /// </summary>
        public FormatConditionsDlg(EditableField pEditableField)
	    {
            if (pEditableField == null)
            {
                throw new Exception("Invalid arg");
            }

            InitializeComponent();
            m_pEditableField = pEditableField;
	    }

        protected override string DisplayName
        {
            get
            {
                return "FormatConditions";
            }
        }

        public bool Modified
        {
            get
            {
                return m_bModified;
            }
        }

        #region Methods
        
        /// <summary>
        /// The new condition is bound to the field and added to the grid's collection before it is
        /// wrapped and listed. Its list entry is then selected, so Remove and the editors act on it
        /// next.
        /// </summary>
        private void AddCondition()
        {
            lbConditions.BeginUpdate();

            PivotGridStyleFormatCondition pFormatCondition = new PivotGridStyleFormatCondition();
            pFormatCondition.Field = m_pEditableField.PivotGridField;
            m_pEditableField.PivotGridField.PivotGrid.FormatConditions.Add(pFormatCondition);
            
            FormatCondition pFormat = new FormatCondition(m_pEditableField, pFormatCondition);
            lbConditions.Items.Add(pFormat);
            lbConditions.SelectedItem = pFormat;

            lbConditions.EndUpdate();

        }

	    /// <summary>
	    /// Every editor and the Remove button follow one rule: they are enabled only while a list
	    /// entry is selected. Value 2 is enabled only for the two range operators, so Between turns
	    /// it on while any other operator turns it off. Any exception is swallowed.
	    /// </summary>
	    private void EnableDisable()
	    {
            FormatCondition pFormatCondition = null;
            bool bEnabled = false;
	        
            try
	        {
                this.SuspendLayout();

                pFormatCondition = lbConditions.SelectedItem as FormatCondition;
	                bEnabled = pFormatCondition != null;

                cbCondition.Enabled = bEnabled;
                tbValue1.Enabled = bEnabled;
                tbValue2.Enabled = false;
                cbCell.Enabled = bEnabled;
                cbTotal.Enabled = bEnabled;
                cbGrandTotal.Enabled = bEnabled; 
                btnRemove.Enabled = bEnabled;
				pgAppearance.Enabled = bEnabled;

                if (bEnabled)
                {
                    switch (pFormatCondition.Condition.Condition)
                    {
                        case DevExpress.XtraGrid.FormatConditionEnum.Between:
                        case DevExpress.XtraGrid.FormatConditionEnum.NotBetween:
                        {
                            tbValue2.Enabled = true;
                            break;
                        }
                    }
                }

                this.ResumeLayout();
	        }
	        catch(Exception)
	        {

	        }
	    }

        /// <summary>
        /// Replaces the "Field" group title with the edited field's caption once the base
        /// localization has run.
        /// </summary>
        protected override void Localize()
        {
            base.Localize();
            gbField.Text = m_pEditableField.Caption;
        }

	    /// <summary>
	    /// Fills the editors from the selected entry. The combo needs the operator's display string
	    /// from FormatConditionConverter because it is a drop-down list of those strings. Null
	    /// values show as empty text. With nothing selected the editors keep their old contents,
	    /// and only the closing EnableDisable call disables them.
	    /// </summary>
	    private void InitializeCondition()
	    {
            FormatCondition pFormatCondition = null;

            pFormatCondition = lbConditions.SelectedItem as FormatCondition;

            this.SuspendLayout();

            if (pFormatCondition != null)
            {
                cbCondition.SelectedItem = FormatConditionConverter.GetString(pFormatCondition.Condition.Condition);

                cbCell.Checked = pFormatCondition.Condition.ApplyToCell;
                cbTotal.Checked = pFormatCondition.Condition.ApplyToTotalCell;
                cbGrandTotal.Checked = pFormatCondition.Condition.ApplyToGrandTotalCell;

                // The property grid edits a new EditableAppearance built over the condition's own
                // Appearance object.
                pgAppearance.SelectedObject = new EditableAppearance(pFormatCondition.Condition.Appearance);

                if (pFormatCondition.Condition.Value1 != null)
                {
                    tbValue1.Text = pFormatCondition.Condition.Value1.ToString();
                }
                else
                {
                    tbValue1.Text = "";
                }

                if (pFormatCondition.Condition.Value2 != null)
                {
                    tbValue2.Text = pFormatCondition.Condition.Value2.ToString();
                }
                else
                {
                    tbValue2.Text = "";
                }
            }

            this.ResumeLayout();
            EnableDisable();
	    }
  
	    #endregion

        #region Event Handlers

        /// <summary>
        /// Builds the list and wires the handlers, in that order. Selecting the first entry
        /// therefore does not write values back or set Modified, and the editors stay empty until
        /// OnShown fills them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            PivotGridField pField = null;
            Type pType = null;

            try
            {
                base.OnLoad(e);

                // DataType is resolved by name. If it does not resolve to double or int, including
                // when the lookup gives null, the value boxes keep their default alignment.
                pType = Type.GetType(m_pEditableField.DataType);

                if (typeof(double) == pType || typeof(int) == pType)
                {
                    tbValue1.TextAlign = HorizontalAlignment.Right;
                    tbValue2.TextAlign = HorizontalAlignment.Right;
                }

                {                    
                    cbCondition.Items.AddRange(FormatConditionConverter.GetOptions());
                    cbCondition.Items.Add("");

                    pField = m_pEditableField.PivotGridField;

                    // The grid holds conditions for every field, and only those whose Field equals
                    // this one are listed; with three grid conditions, two of them on this field,
                    // the list gets two entries.
                    for (int i = 0; i < pField.PivotGrid.FormatConditions.Count; i++)
                    {
                        if (pField.Equals(pField.PivotGrid.FormatConditions[i].Field))
                        {
                            lbConditions.Items.Add(new FormatCondition(m_pEditableField, pField.PivotGrid.FormatConditions[i]));
                        }
                    }

                    // With no existing conditions one is created at once, so the editors always
                    // have an entry to show when the dialog opens.
                    if(lbConditions.Items.Count == 0)
                    {
                        AddCondition();
                    }
                    else
                    {
                        lbConditions.SelectedIndex = 0;
                    }
                }

                lbConditions.SelectedIndexChanged += OnSelectedFormatConditionChanged;
                cbCondition.SelectedIndexChanged += OnSelectedConditionChanged;
                tbValue1.TextChanged += OnValue1Changed;
                tbValue2.TextChanged += OnValue2Changed;
                cbCell.CheckedChanged += OnCellCheckedChanged;
                cbTotal.CheckedChanged += OnTotalCheckedChanged;
                cbGrandTotal.CheckedChanged += OnGrandTotalCheckedChanged;
                btnAdd.Click += OnAddCondition;
                btnRemove.Click += OnRemoveCondition;
                
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);

            }          
        }

        private void OnSelectedFormatConditionChanged(object sender, EventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();
                InitializeCondition();
                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);

            }
        }

        /// <summary>
        /// Stores the operator that the converter maps from the combo text. EnableDisable is then
        /// rerun so the Value 2 box follows the new operator, and the list is refreshed so its
        /// entry is redrawn.
        /// </summary>
        private void OnSelectedConditionChanged(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            try
            {
                pFormatCondition = lbConditions.SelectedItem as FormatCondition;

                if (pFormatCondition != null)
                {
                    pFormatCondition.Condition.Condition = FormatConditionConverter.GetValue(cbCondition.Text);
                }

                EnableDisable();
                lbConditions.Refresh();

                m_bModified = true;
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);

            }
        }

        /// <summary>
        /// The checkbox handlers do nothing when no entry is selected, for example after the last
        /// one is removed.
        /// </summary>
        private void OnCellCheckedChanged(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            pFormatCondition = lbConditions.SelectedItem as FormatCondition;
            if (pFormatCondition != null)
            {
                pFormatCondition.Condition.ApplyToCell = cbCell.Checked;
                m_bModified = true;
            }
        }

        private void OnTotalCheckedChanged(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            pFormatCondition = lbConditions.SelectedItem as FormatCondition;
            if (pFormatCondition != null)
            {
                pFormatCondition.Condition.ApplyToTotalCell = cbTotal.Checked;
                m_bModified = true;
            }
        }

        private void OnGrandTotalCheckedChanged(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            pFormatCondition = lbConditions.SelectedItem as FormatCondition;
            if (pFormatCondition != null)
            {
                pFormatCondition.Condition.ApplyToGrandTotalCell = cbGrandTotal.Checked;
                m_bModified = true;
            }
        }

        /// <summary>
        /// The value is stored as the raw text of the box, not converted to the field's data type.
        /// </summary>
        private void OnValue1Changed(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            try
            {
                pFormatCondition = lbConditions.SelectedItem as FormatCondition;

                pFormatCondition.Condition.Value1 = tbValue1.Text;
                lbConditions.Refresh();

                m_bModified = true;
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);

            }
        }

        private void OnValue2Changed(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            try
            {
                pFormatCondition = lbConditions.SelectedItem as FormatCondition;

                pFormatCondition.Condition.Value2 = tbValue2.Text;
                lbConditions.Refresh();

                m_bModified = true;
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);

            }
        }

        /// <summary>
        /// InitializeCondition is called here so the editors show the new condition's defaults.
        /// </summary>
        private void OnAddCondition(object sender, EventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();

                AddCondition();
                InitializeCondition();
                m_bModified = true;

                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// The condition is taken out of the grid's collection before its entry leaves the list, so
        /// that the grid no longer applies it.
        /// </summary>
        private void OnRemoveCondition(object sender, EventArgs e)
        {
            FormatCondition pFormatCondition = null;

            try
            {
                pFormatCondition = lbConditions.SelectedItem as FormatCondition;
                if (pFormatCondition != null)
                {
                    m_pEditableField.PivotGridField.PivotGrid.FormatConditions.Remove(pFormatCondition.Condition);

                    lbConditions.Items.Remove(pFormatCondition);
                    // Called directly so the editors show the rule that is now selected.
                    InitializeCondition();
                    
                    m_bModified = true;
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Fills the editors for the entry chosen in OnLoad, now that the handlers are wired. The
        /// flag is cleared afterwards, since that filling fires the change handlers and they set
        /// it.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                InitializeCondition();
                
                m_bModified = false;

                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Releases the designer component container before the base form disposes the controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatConditionsDlg));
            this.btnClose = new System.Windows.Forms.Button();
            this.gbField = new System.Windows.Forms.GroupBox();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lbConditions = new DevExpress.XtraEditors.ListBoxControl();
            this.gbCondition = new System.Windows.Forms.GroupBox();
            this.tbValue2 = new System.Windows.Forms.TextBox();
            this.tbValue1 = new System.Windows.Forms.TextBox();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.cbCondition = new System.Windows.Forms.ComboBox();
            this.lblCondition = new System.Windows.Forms.Label();
            this.gbApplyTo = new System.Windows.Forms.GroupBox();
            this.cbGrandTotal = new System.Windows.Forms.CheckBox();
            this.cbTotal = new System.Windows.Forms.CheckBox();
            this.cbCell = new System.Windows.Forms.CheckBox();
            this.gbAppearance = new System.Windows.Forms.GroupBox();
            this.pgAppearance = new System.Windows.Forms.PropertyGrid();
            this.gbField.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lbConditions)).BeginInit();
            this.gbCondition.SuspendLayout();
            this.gbApplyTo.SuspendLayout();
            this.gbAppearance.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(542, 414);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 17;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // gbField
            // 
            this.gbField.Controls.Add(this.btnRemove);
            this.gbField.Controls.Add(this.btnAdd);
            this.gbField.Controls.Add(this.lbConditions);
            this.gbField.Location = new System.Drawing.Point(12, 12);
            this.gbField.Name = "gbField";
            this.gbField.Size = new System.Drawing.Size(254, 392);
            this.gbField.TabIndex = 0;
            this.gbField.TabStop = false;
            this.gbField.Text = "Field";
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.Location = new System.Drawing.Point(160, 359);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(85, 24);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.Location = new System.Drawing.Point(69, 359);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 24);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // lbConditions
            // 
            this.lbConditions.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbConditions.Appearance.Options.UseFont = true;
            this.lbConditions.Location = new System.Drawing.Point(9, 19);
            this.lbConditions.Name = "lbConditions";
            this.lbConditions.Size = new System.Drawing.Size(236, 334);
            this.lbConditions.TabIndex = 1;
            // 
            // gbCondition
            // 
            this.gbCondition.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCondition.Controls.Add(this.tbValue2);
            this.gbCondition.Controls.Add(this.tbValue1);
            this.gbCondition.Controls.Add(this.lblValue2);
            this.gbCondition.Controls.Add(this.lblValue1);
            this.gbCondition.Controls.Add(this.cbCondition);
            this.gbCondition.Controls.Add(this.lblCondition);
            this.gbCondition.Location = new System.Drawing.Point(272, 12);
            this.gbCondition.Name = "gbCondition";
            this.gbCondition.Size = new System.Drawing.Size(214, 102);
            this.gbCondition.TabIndex = 4;
            this.gbCondition.TabStop = false;
            this.gbCondition.Text = "Condition";
            // 
            // tbValue2
            // 
            this.tbValue2.Location = new System.Drawing.Point(71, 74);
            this.tbValue2.Name = "tbValue2";
            this.tbValue2.Size = new System.Drawing.Size(134, 20);
            this.tbValue2.TabIndex = 10;
            // 
            // tbValue1
            // 
            this.tbValue1.Location = new System.Drawing.Point(71, 48);
            this.tbValue1.Name = "tbValue1";
            this.tbValue1.Size = new System.Drawing.Size(134, 20);
            this.tbValue1.TabIndex = 8;
            // 
            // lblValue2
            // 
            this.lblValue2.AutoSize = true;
            this.lblValue2.Location = new System.Drawing.Point(6, 77);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(43, 13);
            this.lblValue2.TabIndex = 9;
            this.lblValue2.Text = "Value 2";
            // 
            // lblValue1
            // 
            this.lblValue1.AutoSize = true;
            this.lblValue1.ForeColor = System.Drawing.Color.Black;
            this.lblValue1.Location = new System.Drawing.Point(6, 51);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(43, 13);
            this.lblValue1.TabIndex = 7;
            this.lblValue1.Text = "Value 1";
            // 
            // cbCondition
            // 
            this.cbCondition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCondition.FormattingEnabled = true;
            this.cbCondition.Location = new System.Drawing.Point(71, 21);
            this.cbCondition.MaxDropDownItems = 6;
            this.cbCondition.Name = "cbCondition";
            this.cbCondition.Size = new System.Drawing.Size(134, 21);
            this.cbCondition.TabIndex = 13;
            // 
            // lblCondition
            // 
            this.lblCondition.AutoSize = true;
            this.lblCondition.Location = new System.Drawing.Point(6, 24);
            this.lblCondition.Name = "lblCondition";
            this.lblCondition.Size = new System.Drawing.Size(51, 13);
            this.lblCondition.TabIndex = 5;
            this.lblCondition.Text = "Condition";
            // 
            // gbApplyTo
            // 
            this.gbApplyTo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbApplyTo.Controls.Add(this.cbGrandTotal);
            this.gbApplyTo.Controls.Add(this.cbTotal);
            this.gbApplyTo.Controls.Add(this.cbCell);
            this.gbApplyTo.Location = new System.Drawing.Point(492, 12);
            this.gbApplyTo.Name = "gbApplyTo";
            this.gbApplyTo.Size = new System.Drawing.Size(125, 102);
            this.gbApplyTo.TabIndex = 11;
            this.gbApplyTo.TabStop = false;
            this.gbApplyTo.Text = "Apply To";
            // 
            // cbGrandTotal
            // 
            this.cbGrandTotal.AutoSize = true;
            this.cbGrandTotal.Location = new System.Drawing.Point(6, 76);
            this.cbGrandTotal.Name = "cbGrandTotal";
            this.cbGrandTotal.Size = new System.Drawing.Size(82, 17);
            this.cbGrandTotal.TabIndex = 14;
            this.cbGrandTotal.Text = "Grand Total";
            this.cbGrandTotal.UseVisualStyleBackColor = true;
            // 
            // cbTotal
            // 
            this.cbTotal.AutoSize = true;
            this.cbTotal.Location = new System.Drawing.Point(6, 49);
            this.cbTotal.Name = "cbTotal";
            this.cbTotal.Size = new System.Drawing.Size(50, 17);
            this.cbTotal.TabIndex = 13;
            this.cbTotal.Text = "Total";
            this.cbTotal.UseVisualStyleBackColor = true;
            // 
            // cbCell
            // 
            this.cbCell.AutoSize = true;
            this.cbCell.Location = new System.Drawing.Point(6, 22);
            this.cbCell.Name = "cbCell";
            this.cbCell.Size = new System.Drawing.Size(43, 17);
            this.cbCell.TabIndex = 12;
            this.cbCell.Text = "Cell";
            this.cbCell.UseVisualStyleBackColor = true;
            // 
            // gbAppearance
            // 
            this.gbAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAppearance.Controls.Add(this.pgAppearance);
            this.gbAppearance.Location = new System.Drawing.Point(272, 120);
            this.gbAppearance.Name = "gbAppearance";
            this.gbAppearance.Size = new System.Drawing.Size(345, 284);
            this.gbAppearance.TabIndex = 15;
            this.gbAppearance.TabStop = false;
            this.gbAppearance.Text = "Appearance";
            // 
            // pgAppearance
            // 
            this.pgAppearance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pgAppearance.HelpVisible = false;
            this.pgAppearance.Location = new System.Drawing.Point(9, 19);
            this.pgAppearance.Name = "pgAppearance";
            this.pgAppearance.Size = new System.Drawing.Size(327, 256);
            this.pgAppearance.TabIndex = 16;
            this.pgAppearance.ToolbarVisible = false;
            // 
            // FormatConditionsDlg
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(628, 445);
            this.ControlBox = false;
            this.Controls.Add(this.gbAppearance);
            this.Controls.Add(this.gbApplyTo);
            this.Controls.Add(this.gbCondition);
            this.Controls.Add(this.gbField);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormatConditionsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Caption";
            this.gbField.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.lbConditions)).EndInit();
            this.gbCondition.ResumeLayout(false);
            this.gbCondition.PerformLayout();
            this.gbApplyTo.ResumeLayout(false);
            this.gbApplyTo.PerformLayout();
            this.gbAppearance.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }

}
