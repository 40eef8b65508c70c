/*
 * Tool window that edits the top-values filter of a pivot grid field while it is open. The user
 * chooses an absolute count, a percentage or all values, and whether the remaining values are
 * shown as others. Radio and checkbox clicks apply at once through SetTopValue. Slider moves only
 * update captions and restart a 300 ms timer whose tick applies the value, so a drag causes one
 * update after it pauses. Each applied change marks the editor modified.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraPivotGrid;

using WeltaNex.Controls;
using WeltaNex.Dialogs.Common;
using WeltaNex.Utils;
using WeltaNex.Reports;

namespace WeltaNex.Dialogs
{
    internal class TopValuesDlg : LimeForm
    {
        #region member variables

        private PivotGridEditor m_pPivotGridEditor;
        private PivotGridField m_pPivotGridField;
        private ReportField m_pReportField;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rbAbsolute;
        private System.Windows.Forms.TrackBar tbAbsolute;
        private System.Windows.Forms.RadioButton rbPercent;
        private System.Windows.Forms.TrackBar tbPercent;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox chkOthers;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer ctlTimer;

        #endregion

        #region member functions

        public TopValuesDlg(PivotGridEditor pPivotGridEditor, PivotGridField pPivotGridField, ReportField pReportField)
        {
            m_pPivotGridEditor = pPivotGridEditor;
            m_pPivotGridField = pPivotGridField;
            m_pReportField = pReportField;

            InitializeComponent();
        }

        protected override string DisplayName
        {
            get { return ("TopValuesEditor"); }
        }

        private void EnableDisable()
        {
            // Show Others applies only when a limit is chosen, and each slider is enabled only
            // with its own radio button.
            chkOthers.Enabled = (rbAbsolute.Checked || rbPercent.Checked);
            tbAbsolute.Enabled = rbAbsolute.Checked;
            tbPercent.Enabled = rbPercent.Checked;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            
            Localize();

            // A TopValueCount of 0 means no limit, matching what SetTopValue writes for Show All.
            // The sliders accept 1 to 99, and the slider not in use starts at 10.
            if (m_pPivotGridField.TopValueCount > 0)
            {
                if (m_pPivotGridField.TopValueType == PivotTopValueType.Absolute)
                {
                    tbPercent.Value = 10;
                    tbAbsolute.Value = m_pPivotGridField.TopValueCount;
                    rbAbsolute.Checked = true;
                }
                else
                {
                    tbAbsolute.Value = 10;
                    tbPercent.Value = m_pPivotGridField.TopValueCount;
                    rbPercent.Checked = true;
                }

                chkOthers.Checked = m_pPivotGridField.TopValueShowOthers;

                // A count of 1 uses the singular caption rbAbsoluteSing; larger counts are
                // formatted into the rbAbsolute caption.
                if (tbAbsolute.Value > 1)
                {
                    rbAbsolute.Text = String.Format(GetString("rbAbsolute"), tbAbsolute.Value);
                }
                else
                {
                    rbAbsolute.Text = GetString("rbAbsoluteSing");
                }

                rbPercent.Text = String.Format(GetString("rbPercent"), tbPercent.Value);
            }
            else
            {
                tbAbsolute.Value = 10;
                tbPercent.Value = 10;

                rbAbsolute.Text = String.Format(GetString("rbAbsolute"), tbAbsolute.Value);
                rbPercent.Text = String.Format(GetString("rbPercent"), tbPercent.Value);

                rbAll.Checked = true;
            }

            // Handlers are attached only after the initial values are in place, and EnableDisable
            // then syncs the enabled states.
            rbAbsolute.Click += OnRadioButtonSelected;
            rbPercent.Click += OnRadioButtonSelected;
            rbAll.Click += OnRadioButtonSelected;
            tbAbsolute.Scroll += OnAbsoluteScroll;
            tbPercent.Scroll += OnPercentScroll;
            chkOthers.Click += OnOthersClick;
            btnClose.Click += OnCloseClick;
            ctlTimer.Tick += OnTimerTick;

            EnableDisable();
        }

        private void OnAbsoluteScroll(Object sender, EventArgs e)
        {
            // Stopping and restarting the timer on each scroll step delays applying the value
            // until 300 ms pass with no further movement.
            ctlTimer.Stop();
            if (tbAbsolute.Value > 1)
            {
                rbAbsolute.Text = String.Format(GetString("rbAbsolute"), tbAbsolute.Value);
            }
            else
            {
                rbAbsolute.Text = GetString("rbAbsoluteSing");
            }
            ctlTimer.Start();
        }

        private void OnCloseClick(Object sender, EventArgs e)
        {
            Close();
        }

        private void OnOthersClick(Object sender, EventArgs e)
        {
            SetTopValue();
        }

        private void OnPercentScroll(Object sender, EventArgs e)
        {
            ctlTimer.Stop();
            rbPercent.Text = String.Format(GetString("rbPercent"), tbPercent.Value);
            ctlTimer.Start();
        }

        private void OnRadioButtonSelected(Object sender, EventArgs e)
        {
            EnableDisable();
            SetTopValue();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LimeInterop.SetDefaultCursor();
        }

        private void OnTimerTick(Object sender, EventArgs e)
        {
            // The timer is stopped first, so the value is applied once per pause rather than every
            // 300 ms.
            ctlTimer.Stop();
            SetTopValue();
        }

        /// <summary>
        /// Writes the current choice into the pivot field. For absolute or percent mode it sets the
        /// type, the count and the show-others flag. For Show All it sets the count to 0 and leaves
        /// the type and show-others as they were. SetModified is called in every case, even when no
        /// value changed.
        /// </summary>
        private void SetTopValue()
        {
            if (rbAbsolute.Checked)
            {
                m_pPivotGridField.TopValueType = PivotTopValueType.Absolute;

                if (m_pPivotGridField.TopValueCount != tbAbsolute.Value)
                {
                    m_pPivotGridField.TopValueCount = tbAbsolute.Value;
                }

                if (m_pPivotGridField.TopValueShowOthers != chkOthers.Checked)
                {
                    m_pPivotGridField.TopValueShowOthers = chkOthers.Checked;
                }
            }
            else if (rbPercent.Checked)
            {
                m_pPivotGridField.TopValueType = PivotTopValueType.Percent;

                if (m_pPivotGridField.TopValueCount != tbPercent.Value)
                {
                    m_pPivotGridField.TopValueCount = tbPercent.Value;
                }

                if (m_pPivotGridField.TopValueShowOthers != chkOthers.Checked)
                {
                    m_pPivotGridField.TopValueShowOthers = chkOthers.Checked;
                }
            }
            else
            {
                m_pPivotGridField.TopValueCount = 0;
            }

            m_pPivotGridEditor.SetModified();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopValuesDlg));
            this.rbAbsolute = new System.Windows.Forms.RadioButton();
            this.tbAbsolute = new System.Windows.Forms.TrackBar();
            this.rbPercent = new System.Windows.Forms.RadioButton();
            this.tbPercent = new System.Windows.Forms.TrackBar();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            this.chkOthers = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tbAbsolute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPercent)).BeginInit();
            this.SuspendLayout();
            // 
            // rbAbsolute
            // 
            this.rbAbsolute.AutoSize = true;
            this.rbAbsolute.Location = new System.Drawing.Point(12, 12);
            this.rbAbsolute.Name = "rbAbsolute";
            this.rbAbsolute.Size = new System.Drawing.Size(96, 17);
            this.rbAbsolute.TabIndex = 0;
            this.rbAbsolute.TabStop = true;
            this.rbAbsolute.Text = "Show Absolute";
            this.rbAbsolute.UseVisualStyleBackColor = true;
            // 
            // tbAbsolute
            // 
            this.tbAbsolute.Location = new System.Drawing.Point(26, 32);
            this.tbAbsolute.Maximum = 99;
            this.tbAbsolute.Minimum = 1;
            this.tbAbsolute.Name = "tbAbsolute";
            this.tbAbsolute.Size = new System.Drawing.Size(404, 45);
            this.tbAbsolute.TabIndex = 1;
            this.tbAbsolute.TickFrequency = 5;
            this.tbAbsolute.Value = 1;
            // 
            // rbPercent
            // 
            this.rbPercent.AutoSize = true;
            this.rbPercent.Location = new System.Drawing.Point(12, 83);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new System.Drawing.Size(92, 17);
            this.rbPercent.TabIndex = 2;
            this.rbPercent.TabStop = true;
            this.rbPercent.Text = "Show Percent";
            this.rbPercent.UseVisualStyleBackColor = true;
            // 
            // tbPercent
            // 
            this.tbPercent.Location = new System.Drawing.Point(26, 103);
            this.tbPercent.Maximum = 99;
            this.tbPercent.Minimum = 1;
            this.tbPercent.Name = "tbPercent";
            this.tbPercent.Size = new System.Drawing.Size(404, 45);
            this.tbPercent.TabIndex = 3;
            this.tbPercent.TickFrequency = 5;
            this.tbPercent.Value = 1;
            // 
            // rbAll
            // 
            this.rbAll.AutoSize = true;
            this.rbAll.Location = new System.Drawing.Point(12, 154);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(66, 17);
            this.rbAll.TabIndex = 4;
            this.rbAll.TabStop = true;
            this.rbAll.Text = "Show All";
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(355, 231);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // chkOthers
            // 
            this.chkOthers.AutoSize = true;
            this.chkOthers.Location = new System.Drawing.Point(12, 205);
            this.chkOthers.Name = "chkOthers";
            this.chkOthers.Size = new System.Drawing.Size(87, 17);
            this.chkOthers.TabIndex = 6;
            this.chkOthers.Text = "Show Others";
            this.chkOthers.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Location = new System.Drawing.Point(12, 188);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(418, 1);
            this.label1.TabIndex = 5;
            this.label1.Text = "label1";
            // 
            // ctlTimer
            // 
            this.ctlTimer.Interval = 300;
            // 
            // TopValuesDlg
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(442, 266);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkOthers);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.rbAll);
            this.Controls.Add(this.tbPercent);
            this.Controls.Add(this.rbPercent);
            this.Controls.Add(this.tbAbsolute);
            this.Controls.Add(this.rbAbsolute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TopValuesDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Caption";
            ((System.ComponentModel.ISupportInitialize)(this.tbAbsolute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPercent)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
