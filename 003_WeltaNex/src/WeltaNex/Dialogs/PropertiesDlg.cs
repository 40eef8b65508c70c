/*
 * Dialog that edits a report's name and, when the report has no class yet, lets the user pick an
 * explorer whose class is then assigned to the report. OnLoad fills the controls and wires the OK
 * handler. OnOK validates the input, writes it back to the report and closes with DialogResult.OK,
 * while Cancel closes through the designer's Cancel result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lime;

using WeltaNex.Controls;
using WeltaNex.Dialogs.Common;
using WeltaNex.Utils;
using WeltaNex.Reports;

namespace WeltaNex.Dialogs
{
    internal class PropertiesDlg : LimeForm
    {
        private Report m_pReport;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cbClasses;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        public PropertiesDlg(Report pReport)
        {
            InitializeComponent();

            m_pReport = pReport;
        }

        protected override string DisplayName
        {
            get { return ("PropertiesEditor"); }
        }

        protected override void OnLoad(EventArgs e)
        {
            Explorer pCurExplorer = null;
            Explorer pExplorer = null;
            int nHeight = 0;

            base.OnLoad(e);
            SuspendLayout();

            tbName.Text = m_pReport.Name;

            // With a class already set, the class row is hidden and everything below it moves up
            // by that row's height. With the designer values, cbClasses.Bottom is 67 + 21 = 88 and
            // lblClass.Top is 50, so the buttons and the form shrink by 38 pixels before any
            // scaling.
            if (m_pReport.GetClass() != null)
            {
                nHeight = cbClasses.Bottom - lblClass.Top;
                lblClass.Visible = false;
                cbClasses.Visible = false;
                btnOK.Top -= nHeight;
                btnCancel.Top -= nHeight;
                Height -= nHeight;
            }
            else
            {
                pCurExplorer = LimeInterop.Cache.AddRef(LimeInterop.Application.ActiveExplorer);

                if (pCurExplorer != null)
                {
                    // The active explorer is added and selected; Items.Add returns the index it
                    // lands at in the sorted list, and that index becomes SelectedIndex.
                    cbClasses.SelectedIndex = cbClasses.Items.Add(new ComboBoxItem(pCurExplorer.Name, pCurExplorer));
                }

                // Other explorers are listed only when the report's Class string is empty. The
                // Explorers collection is indexed from 1, and the active explorer is skipped by
                // name.
                if (m_pReport.Class.Length == 0)
                {
                    for (int i = 1; i <= LimeInterop.Explorers.Count; i++)
                    {
                        pExplorer = LimeInterop.Cache.AddRefNV(LimeInterop.Explorers.Item(i));

                        if (pCurExplorer == null || pExplorer.Name != pCurExplorer.Name)
                        {

                            cbClasses.Items.Add(new ComboBoxItem(pExplorer.Name, pExplorer));
                        }
                    }
                }
            }

            ResumeLayout();

            // OK is wired after the controls are filled. btnOK has no DialogResult of its own, so
            // this handler is the only path that ends the dialog with OK.
            btnOK.Click += OnOK;
        }

        private void OnOK(Object sender, EventArgs e)
        {
            Explorer pExplorer = null;

            try
            {
                if (tbName.Text.Length == 0)
                {
                    tbName.Focus();
                    // The exception is caught below and shown, so the dialog stays open with focus
                    // on the name box.
                    throw new ResInfoException("Exception.ReportNameRequired");
                }

                if (m_pReport.Name != tbName.Text)
                {
                    m_pReport.Name = tbName.Text;
                }

                // The combo's visibility records whether the report still needs a class, as
                // decided in OnLoad.
                if (cbClasses.Visible)
                {
                    pExplorer = (cbClasses.SelectedItem as ComboBoxItem).ValueObject as Explorer;
                    m_pReport.SetClass(LimeInterop.Cache.AddRef(pExplorer.Class));
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception pException)
            {
                AddinLocalizer.ShowError(pException);
            }		
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            LimeInterop.SetDefaultCursor();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesDlg));
            this.cbClasses = new System.Windows.Forms.ComboBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblClass = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbClasses
            // 
            this.cbClasses.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClasses.FormattingEnabled = true;
            this.cbClasses.Location = new System.Drawing.Point(15, 67);
            this.cbClasses.Name = "cbClasses";
            this.cbClasses.Size = new System.Drawing.Size(269, 21);
            this.cbClasses.Sorted = true;
            this.cbClasses.TabIndex = 3;
            // 
            // tbName
            // 
            this.tbName.Location = new System.Drawing.Point(15, 24);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(269, 20);
            this.tbName.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 9);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(272, 12);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name";
            // 
            // lblClass
            // 
            this.lblClass.Location = new System.Drawing.Point(12, 50);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(272, 14);
            this.lblClass.TabIndex = 2;
            this.lblClass.Text = "Class";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(209, 113);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(128, 113);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // PropertiesDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(296, 146);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.cbClasses);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblClass);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PropertiesDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PropertiesDlg";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
