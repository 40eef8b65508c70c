/*
 * A borderless, topmost popup that lets the user scale a print preview, either to a percentage of
 * normal size or to fit a number of pages across, and applies each change to the Document while
 * the dialog is open. Editing either spinner selects its radio button and restarts a 300 ms timer,
 * so the Document is updated only after a pause. Clicking a radio button applies its value at
 * once. The starting settings are saved in the constructor and written back on close unless OK was
 * pressed.
 */
#region Using directives

using System;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using WeltaNex.Dialogs.Common;

#endregion

namespace WeltaNex.Dialogs
{
  internal class PreviewScaleDlg : LimeForm
  {
    public PreviewScaleDlg(Document pDocument)
    {
      m_bEnableDropShadows = true;
      m_bEnablePositionAndSize = false;
      InitializeComponent();
      m_pDocument = pDocument;
      // Snapshot of the original settings, restored by OnClosing on cancel. A positive page count
      // means fit-to-pages mode was active; zero means percent mode.
      m_nFitToPagesWidth = pDocument.AutoFitToPagesWidth;
      m_fScaleFactor = pDocument.ScaleFactor;
    }

    // private events ---------------------------------------------------------

    private void NupButtonKeyDown(RadioButton rb, KeyEventArgs e)
    {
      // Digits, Backspace and Delete switch to the spinner's mode and postpone applying, so typed
      // text counts as an edit before the value is committed. All other keys are ignored.
      switch (e.KeyCode)
      {
        case Keys.Back:
        case Keys.Delete:
        case Keys.D0:
        case Keys.D1:
        case Keys.D2:
        case Keys.D3:
        case Keys.D4:
        case Keys.D5:
        case Keys.D6:
        case Keys.D7:
        case Keys.D8:
        case Keys.D9:
        case Keys.NumPad0:
        case Keys.NumPad1:
        case Keys.NumPad2:
        case Keys.NumPad3:
        case Keys.NumPad4:
        case Keys.NumPad5:
        case Keys.NumPad6:
        case Keys.NumPad7:
        case Keys.NumPad8:
        case Keys.NumPad9:
          ctlTimer.Stop();
          if (!rb.Checked)
            rb.Checked = true;
          ctlTimer.Start();
          break;
      }
    } // NupButtonKeyDown

    private void OnCancelClick(object sender, EventArgs e)
    {
      Close();
    } // OnCancelClick

    private void OnCloseClick(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      Close();
    } // OnCloseClick

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
      ctlTimer.Stop();
      // If the dialog started in page mode, only the page count is restored. For example, starting
      // at 2 pages, switching to 150% and cancelling sets AutoFitToPagesWidth back to 2. Percent
      // mode restores the scale and clears fit-to-pages.
      if (DialogResult.Cancel == DialogResult)
        if (m_nFitToPagesWidth > 0)
          m_pDocument.AutoFitToPagesWidth = m_nFitToPagesWidth;
        else
        {
          m_pDocument.ScaleFactor = m_fScaleFactor;
          m_pDocument.AutoFitToPagesWidth = 0;
        }
      base.OnClosing(e);
    } // OnClosing

    protected override void OnDeactivate(EventArgs e)
    {
      // Clicking outside the popup closes it. DialogResult is still Cancel unless OK was pressed,
      // so the edits are rolled back.
      Close();
    } // OnDeactivate

    private void OnEnterPages(object sender, EventArgs e)
    {
      try
      {
        // Selecting three characters covers the widest value, 99 here and 999 for percent, so
        // typing replaces the whole number.
        nupPages.Select(0, 3);
      }
      catch
      {
      }
    } // OnEnterPages

    private void OnEnterPercent(object sender, EventArgs e)
    {
      try
      {
        nupPercent.Select(0, 3);
      }
      catch
      {
      }
    } // OnEnterPercent

    protected override void OnLoad(EventArgs e)
    {
      try
      {
        base.OnLoad(e);
        // Every close path other than OK therefore counts as a cancel and reverts.
        DialogResult = DialogResult.Cancel;
        // The scale is stored as a fraction, so 1.25 shows as 125.
        SetPercentValue(m_fScaleFactor * 100);
        SetPagesValue(m_nFitToPagesWidth);
        // These setup values raise ValueChanged, but those handlers neither switch modes nor start
        // the timer until the form is Visible.
        ctlTimer.Tick += OnTimer;
      }
      catch (Exception exc)
      {
        Utils.AddinLocalizer.ShowError(exc);
      }
    } // OnLoad

    private void OnPagesChanged(object sender, EventArgs e)
    {
      try
      {
        ctlTimer.Stop();
        if (Visible && !rbPages.Checked)
          rbPages.Checked = true;
        // The singular label is used only for exactly one page.
        lblPages.Text = GetString((1 == (int)nupPages.Value) ? "lblPage" : "lblPages");
        if (Visible)
          ctlTimer.Start();
      }
      catch
      {
      }
    } // OnPagesChanged

    private void OnPagesClicked(object sender, EventArgs e)
    {
      try
      {
        m_pDocument.AutoFitToPagesWidth = (int)nupPages.Value;
      }
      catch
      {
      }
    } // OnPagesClicked

    private void OnPagesKeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        NupButtonKeyDown(rbPages, e);
      }
      catch
      {
      }
    } // OnPagesKeyDown

    private void OnPercentChanged(object sender, EventArgs e)
    {
      try
      {
        ctlTimer.Stop();
        if (Visible && !rbPercent.Checked)
          rbPercent.Checked = true;
        if (Visible)
          ctlTimer.Start();
      }
      catch
      {
      }
    } // OnPercentChanged

    private void OnPercentClicked(object sender, EventArgs e)
    {
      try
      {
        // For example, 125 becomes 1.25. Setting AutoFitToPagesWidth to 0 makes the percent scale
        // take effect.
        m_pDocument.ScaleFactor = (float)(nupPercent.Value / 100);
        m_pDocument.AutoFitToPagesWidth = 0;
      }
      catch
      {
      }
    } // OnPercentClicked

    private void OnPercentKeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        NupButtonKeyDown(rbPercent, e);
      }
      catch
      {
      }
    } // OnPercentKeyDown

    protected override void OnShown(EventArgs e)
    {
      try
      {
        base.OnShown(e);
        // The initial mode follows the saved settings.
        if (m_nFitToPagesWidth > 0)
        {
          rbPages.Checked = true;
          nupPages.Focus();
        }
        else
        {
          rbPercent.Checked = true;
          nupPercent.Focus();
        }
        rbPages.Click += OnPagesClicked;
        rbPercent.Click += OnPercentClicked;
        ctlTimer.Enabled = true;
      }
      catch
      {
      }
    } // OnShown

    private void OnTimer(object sender, EventArgs e)
    {
      try
      {
        // The timer acts as a one-shot. It is stopped on each tick, so the current values are
        // applied once per pause in editing.
        ctlTimer.Stop();
        if (rbPages.Checked)
          m_pDocument.AutoFitToPagesWidth = (int)nupPages.Value;
        else if (rbPercent.Checked)
        {
          m_pDocument.ScaleFactor = (float)(nupPercent.Value / 100);
          m_pDocument.AutoFitToPagesWidth = 0;
        }
      }
      catch
      {
      }
    } // OnTimer

    // private functions ------------------------------------------------------

    private void SetPagesValue(int nPages)
    {
      // Values outside 1..99 fall back to the minimum. For example, 0, the percent-mode marker,
      // shows as 1.
      if ((nPages < nupPages.Minimum) || (nPages > nupPages.Maximum))
        nPages = (int)nupPages.Minimum;
      if (nupPages.Value != (decimal)nPages)
        nupPages.Value = (decimal)nPages;
      // The label is plural only above one page, which matches the singular test in
      // OnPagesChanged.
      lblPages.Text = GetString((1 < nPages) ? "lblPages" : "lblPage");
    } // SetPagesValue

    private void SetPercentValue(float nPercent)
    {
      // Values outside 1..999 fall back to 100%.
      if ((nPercent < (float)nupPercent.Minimum) ||
          (nPercent > (float)nupPercent.Maximum))
        nPercent = 100;
      // The value is assigned only when it differs, which avoids a redundant ValueChanged.
      if (nupPercent.Value != (decimal)nPercent)
        nupPercent.Value = (decimal)nPercent;
    } // SetPercentValue

    // Windows Form Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.gbScaling = new DevExpress.XtraEditors.GroupControl();
      this.nupPages = new System.Windows.Forms.NumericUpDown();
      this.nupPercent = new System.Windows.Forms.NumericUpDown();
      this.lblPages = new System.Windows.Forms.Label();
      this.lblPercent = new System.Windows.Forms.Label();
      this.rbPages = new System.Windows.Forms.RadioButton();
      this.rbPercent = new System.Windows.Forms.RadioButton();
      this.ctlTimer = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.gbScaling)).BeginInit();
      this.gbScaling.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nupPages)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.nupPercent)).BeginInit();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.Location = new System.Drawing.Point(75, 92);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 7;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.OnCloseClick);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(156, 92);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 8;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
      // 
      // gbScaling
      // 
      this.gbScaling.Controls.Add(this.nupPages);
      this.gbScaling.Controls.Add(this.nupPercent);
      this.gbScaling.Controls.Add(this.lblPages);
      this.gbScaling.Controls.Add(this.lblPercent);
      this.gbScaling.Controls.Add(this.btnOK);
      this.gbScaling.Controls.Add(this.btnCancel);
      this.gbScaling.Controls.Add(this.rbPages);
      this.gbScaling.Controls.Add(this.rbPercent);
      this.gbScaling.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gbScaling.Location = new System.Drawing.Point(0, 0);
      this.gbScaling.LookAndFeel.SkinName = "Black";
      this.gbScaling.LookAndFeel.UseDefaultLookAndFeel = false;
      this.gbScaling.Name = "gbScaling";
      this.gbScaling.Size = new System.Drawing.Size(240, 124);
      this.gbScaling.TabIndex = 2;
      this.gbScaling.Text = "Scaling";
      // 
      // nupPages
      // 
      this.nupPages.Location = new System.Drawing.Point(75, 59);
      this.nupPages.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.nupPages.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nupPages.Name = "nupPages";
      this.nupPages.Size = new System.Drawing.Size(42, 20);
      this.nupPages.TabIndex = 5;
      this.nupPages.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nupPages.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nupPages.ValueChanged += new System.EventHandler(this.OnPagesChanged);
      this.nupPages.Enter += new System.EventHandler(this.OnEnterPages);
      this.nupPages.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPagesKeyDown);
      // 
      // nupPercent
      // 
      this.nupPercent.Location = new System.Drawing.Point(75, 33);
      this.nupPercent.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.nupPercent.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nupPercent.Name = "nupPercent";
      this.nupPercent.Size = new System.Drawing.Size(42, 20);
      this.nupPercent.TabIndex = 2;
      this.nupPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.nupPercent.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nupPercent.ValueChanged += new System.EventHandler(this.OnPercentChanged);
      this.nupPercent.Enter += new System.EventHandler(this.OnEnterPercent);
      this.nupPercent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPercentKeyDown);
      // 
      // lblPages
      // 
      this.lblPages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPages.Location = new System.Drawing.Point(121, 61);
      this.lblPages.Name = "lblPages";
      this.lblPages.Size = new System.Drawing.Size(85, 18);
      this.lblPages.TabIndex = 6;
      this.lblPages.Text = "sidors bredd";
      // 
      // lblPercent
      // 
      this.lblPercent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.lblPercent.Location = new System.Drawing.Point(121, 35);
      this.lblPercent.Name = "lblPercent";
      this.lblPercent.Size = new System.Drawing.Size(110, 19);
      this.lblPercent.TabIndex = 3;
      this.lblPercent.Text = "% av normal storlek";
      // 
      // rbPages
      // 
      this.rbPages.AutoSize = true;
      this.rbPages.Location = new System.Drawing.Point(7, 59);
      this.rbPages.Name = "rbPages";
      this.rbPages.Size = new System.Drawing.Size(68, 17);
      this.rbPages.TabIndex = 4;
      this.rbPages.TabStop = true;
      this.rbPages.Text = "Ändra till ";
      this.rbPages.UseVisualStyleBackColor = true;
      // 
      // rbPercent
      // 
      this.rbPercent.AutoSize = true;
      this.rbPercent.Location = new System.Drawing.Point(7, 33);
      this.rbPercent.Name = "rbPercent";
      this.rbPercent.Size = new System.Drawing.Size(69, 17);
      this.rbPercent.TabIndex = 1;
      this.rbPercent.TabStop = true;
      this.rbPercent.Text = "Adjust to ";
      this.rbPercent.UseVisualStyleBackColor = true;
      // 
      // ctlTimer
      // 
      this.ctlTimer.Interval = 300;
      // 
      // PreviewScaleDlg
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.ControlLight;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(240, 124);
      this.ControlBox = false;
      this.Controls.Add(this.gbScaling);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "PreviewScaleDlg";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "PreviewScaleDlg";
      this.TopMost = true;
      ((System.ComponentModel.ISupportInitialize)(this.gbScaling)).EndInit();
      this.gbScaling.ResumeLayout(false);
      this.gbScaling.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nupPages)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.nupPercent)).EndInit();
      this.ResumeLayout(false);

    } // InitializeComponent

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private DevExpress.XtraEditors.GroupControl gbScaling;
    private System.Windows.Forms.RadioButton rbPages;
    private System.Windows.Forms.RadioButton rbPercent;
    private System.Windows.Forms.Label lblPages;
    private System.Windows.Forms.Label lblPercent;
    private System.Windows.Forms.NumericUpDown nupPages;
    private System.Windows.Forms.NumericUpDown nupPercent;
    /// <summary>
    /// The Document is changed while the dialog is open, not only on OK.
    /// </summary>
    private Document m_pDocument;
    /// <summary>
    /// Zero means the dialog was opened in percent mode.
    /// </summary>
    private int m_nFitToPagesWidth;
    /// <summary>
    /// A fraction, where 1.0 is normal size.
    /// </summary>
    private float m_fScaleFactor;
    private System.Windows.Forms.Timer ctlTimer;
  } // class PreviewScaleDlg
} // namespace WeltaNex.Dialogs
