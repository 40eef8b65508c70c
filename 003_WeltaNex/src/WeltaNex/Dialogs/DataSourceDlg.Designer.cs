namespace WeltaNex.Dialogs
{
    partial class DataSourceDlg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceDlg));
            this.panBaseFilter = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.chkBaseFilter = new System.Windows.Forms.CheckBox();
            this.beBaseFilter = new DevExpress.XtraEditors.ButtonEdit();
            this.panLockFilter = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.beLockFilter = new DevExpress.XtraEditors.ButtonEdit();
            this.rbLockFilter = new System.Windows.Forms.RadioButton();
            this.panExplorer = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.rbFilter = new System.Windows.Forms.RadioButton();
            this.rbSel = new System.Windows.Forms.RadioButton();
            this.cbFilters = new WeltaNex.Controls.ComboBoxEx();
            this.ctlFilterImages = new System.Windows.Forms.ImageList(this.components);
            this.rbExplorer = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.panContext = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.lblContext = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.lblContextDescription = new System.Windows.Forms.Label();
            this.panBaseFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beBaseFilter.Properties)).BeginInit();
            this.panLockFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beLockFilter.Properties)).BeginInit();
            this.panExplorer.SuspendLayout();
            this.panContext.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBaseFilter
            // 
            this.panBaseFilter.BackColor = System.Drawing.SystemColors.Control;
            this.panBaseFilter.Controls.Add(this.label5);
            this.panBaseFilter.Controls.Add(this.chkBaseFilter);
            this.panBaseFilter.Controls.Add(this.beBaseFilter);
            this.panBaseFilter.Location = new System.Drawing.Point(12, 315);
            this.panBaseFilter.Name = "panBaseFilter";
            this.panBaseFilter.Size = new System.Drawing.Size(306, 61);
            this.panBaseFilter.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Location = new System.Drawing.Point(0, 59);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(306, 2);
            this.label5.TabIndex = 17;
            this.label5.Text = "label5";
            // 
            // chkBaseFilter
            // 
            this.chkBaseFilter.Location = new System.Drawing.Point(3, 3);
            this.chkBaseFilter.Name = "chkBaseFilter";
            this.chkBaseFilter.Size = new System.Drawing.Size(280, 18);
            this.chkBaseFilter.TabIndex = 15;
            this.chkBaseFilter.Text = "BaseFilter";
            this.chkBaseFilter.UseVisualStyleBackColor = true;
            // 
            // beBaseFilter
            // 
            this.beBaseFilter.Location = new System.Drawing.Point(22, 27);
            this.beBaseFilter.Name = "beBaseFilter";
            this.beBaseFilter.Properties.AllowFocused = false;
            this.beBaseFilter.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.beBaseFilter.Properties.Appearance.Options.UseFont = true;
            this.beBaseFilter.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.beBaseFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                    new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beBaseFilter.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.beBaseFilter.Properties.ReadOnly = true;
            this.beBaseFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beBaseFilter.Size = new System.Drawing.Size(281, 19);
            this.beBaseFilter.TabIndex = 16;
            // 
            // panLockFilter
            // 
            this.panLockFilter.BackColor = System.Drawing.SystemColors.Control;
            this.panLockFilter.Controls.Add(this.label4);
            this.panLockFilter.Controls.Add(this.beLockFilter);
            this.panLockFilter.Controls.Add(this.rbLockFilter);
            this.panLockFilter.Location = new System.Drawing.Point(12, 239);
            this.panLockFilter.Name = "panLockFilter";
            this.panLockFilter.Size = new System.Drawing.Size(306, 61);
            this.panLockFilter.TabIndex = 10;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label4.Location = new System.Drawing.Point(0, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(306, 2);
            this.label4.TabIndex = 13;
            this.label4.Text = "label4";
            // 
            // beLockFilter
            // 
            this.beLockFilter.Location = new System.Drawing.Point(22, 27);
            this.beLockFilter.Name = "beLockFilter";
            this.beLockFilter.Properties.AllowFocused = false;
            this.beLockFilter.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.beLockFilter.Properties.Appearance.Options.UseFont = true;
            this.beLockFilter.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.beLockFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                    new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beLockFilter.Properties.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            this.beLockFilter.Properties.ReadOnly = true;
            this.beLockFilter.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.beLockFilter.Size = new System.Drawing.Size(281, 19);
            this.beLockFilter.TabIndex = 12;
            // 
            // rbLockFilter
            // 
            this.rbLockFilter.AutoCheck = false;
            this.rbLockFilter.Location = new System.Drawing.Point(3, 3);
            this.rbLockFilter.Name = "rbLockFilter";
            this.rbLockFilter.Size = new System.Drawing.Size(280, 18);
            this.rbLockFilter.TabIndex = 11;
            this.rbLockFilter.TabStop = true;
            this.rbLockFilter.Text = "LockFilter";
            this.rbLockFilter.UseVisualStyleBackColor = true;
            // 
            // panExplorer
            // 
            this.panExplorer.BackColor = System.Drawing.SystemColors.Control;
            this.panExplorer.Controls.Add(this.label2);
            this.panExplorer.Controls.Add(this.rbAll);
            this.panExplorer.Controls.Add(this.rbFilter);
            this.panExplorer.Controls.Add(this.rbSel);
            this.panExplorer.Controls.Add(this.cbFilters);
            this.panExplorer.Controls.Add(this.rbExplorer);
            this.panExplorer.Location = new System.Drawing.Point(12, 12);
            this.panExplorer.Name = "panExplorer";
            this.panExplorer.Size = new System.Drawing.Size(306, 129);
            this.panExplorer.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(0, 127);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(306, 2);
            this.label2.TabIndex = 6;
            this.label2.Text = "label2";
            // 
            // rbAll
            // 
            this.rbAll.Location = new System.Drawing.Point(19, 45);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(261, 17);
            this.rbAll.TabIndex = 3;
            this.rbAll.TabStop = true;
            this.rbAll.Text = "All";
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // rbFilter
            // 
            this.rbFilter.Location = new System.Drawing.Point(19, 69);
            this.rbFilter.Name = "rbFilter";
            this.rbFilter.Size = new System.Drawing.Size(261, 17);
            this.rbFilter.TabIndex = 4;
            this.rbFilter.TabStop = true;
            this.rbFilter.Text = "Filter";
            this.rbFilter.UseVisualStyleBackColor = true;
            // 
            // rbSel
            // 
            this.rbSel.Location = new System.Drawing.Point(19, 22);
            this.rbSel.Name = "rbSel";
            this.rbSel.Size = new System.Drawing.Size(261, 17);
            this.rbSel.TabIndex = 2;
            this.rbSel.TabStop = true;
            this.rbSel.Text = "Selected";
            this.rbSel.UseVisualStyleBackColor = true;
            // 
            // cbFilters
            // 
            this.cbFilters.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFilters.FormattingEnabled = true;
            this.cbFilters.ImageList = this.ctlFilterImages;
            this.cbFilters.ItemHeight = 16;
            this.cbFilters.Location = new System.Drawing.Point(39, 92);
            this.cbFilters.Name = "cbFilters";
            this.cbFilters.Size = new System.Drawing.Size(264, 22);
            this.cbFilters.TabIndex = 5;
            // 
            // ctlFilterImages
            // 
            this.ctlFilterImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctlFilterImages.ImageStream")));
            this.ctlFilterImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ctlFilterImages.Images.SetKeyName(0, "Dynamic.ico");
            this.ctlFilterImages.Images.SetKeyName(1, "Static.ico");
            this.ctlFilterImages.Images.SetKeyName(2, "PrivateDynamic.ico");
            this.ctlFilterImages.Images.SetKeyName(3, "PrivateStatic.ico");
            this.ctlFilterImages.Images.SetKeyName(4, "MyFilter.ico");
            this.ctlFilterImages.Images.SetKeyName(5, "Lock.ico");
            // 
            // rbExplorer
            // 
            this.rbExplorer.AutoCheck = false;
            this.rbExplorer.Location = new System.Drawing.Point(3, 3);
            this.rbExplorer.Name = "rbExplorer";
            this.rbExplorer.Size = new System.Drawing.Size(280, 18);
            this.rbExplorer.TabIndex = 1;
            this.rbExplorer.TabStop = true;
            this.rbExplorer.Text = "Explorer";
            this.rbExplorer.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(243, 390);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 19;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(162, 390);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 18;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // panContext
            // 
            this.panContext.BackColor = System.Drawing.SystemColors.Control;
            this.panContext.Controls.Add(this.lblContextDescription);
            this.panContext.Controls.Add(this.label3);
            this.panContext.Controls.Add(this.lblContext);
            this.panContext.Location = new System.Drawing.Point(12, 157);
            this.panContext.Name = "panContext";
            this.panContext.Size = new System.Drawing.Size(306, 66);
            this.panContext.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(0, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(306, 2);
            this.label3.TabIndex = 9;
            this.label3.Text = "label3";
            // 
            // lblContext
            // 
            this.lblContext.BackColor = System.Drawing.SystemColors.Info;
            this.lblContext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContext.Location = new System.Drawing.Point(3, 3);
            this.lblContext.Name = "lblContext";
            this.lblContext.Size = new System.Drawing.Size(300, 16);
            this.lblContext.TabIndex = 8;
            this.lblContext.Text = "Context";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // lblContextDescription
            // 
            this.lblContextDescription.BackColor = System.Drawing.SystemColors.Info;
            this.lblContextDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblContextDescription.Location = new System.Drawing.Point(3, 19);
            this.lblContextDescription.Name = "lblContextDescription";
            this.lblContextDescription.Size = new System.Drawing.Size(300, 40);
            this.lblContextDescription.TabIndex = 10;
            this.lblContextDescription.Text = "Description";
            // 
            // DataSourceDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(330, 423);
            this.ControlBox = false;
            this.Controls.Add(this.panContext);
            this.Controls.Add(this.panBaseFilter);
            this.Controls.Add(this.panLockFilter);
            this.Controls.Add(this.panExplorer);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataSourceDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Caption";
            this.panBaseFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beBaseFilter.Properties)).EndInit();
            this.panLockFilter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.beLockFilter.Properties)).EndInit();
            this.panExplorer.ResumeLayout(false);
            this.panContext.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panBaseFilter;
        private System.Windows.Forms.CheckBox chkBaseFilter;
        private DevExpress.XtraEditors.ButtonEdit beBaseFilter;
        private System.Windows.Forms.Panel panLockFilter;
        private DevExpress.XtraEditors.ButtonEdit beLockFilter;
        private System.Windows.Forms.Panel panExplorer;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.RadioButton rbFilter;
        private System.Windows.Forms.RadioButton rbSel;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Panel panContext;
        private System.Windows.Forms.Label lblContext;
        private System.Windows.Forms.ImageList ctlFilterImages;
        private WeltaNex.Controls.ComboBoxEx cbFilters;
        private System.Windows.Forms.RadioButton rbLockFilter;
        private System.Windows.Forms.RadioButton rbExplorer;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Label lblContextDescription;
    }
}
