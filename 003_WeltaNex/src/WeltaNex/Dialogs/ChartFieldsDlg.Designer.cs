using System.Windows.Forms;

namespace WeltaNex.Dialogs
{
  partial class ChartFieldsDlg
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private PictureBox ctlPicture;
    private Label lblLegend;
    private ComboBox cbLegend;
    private Label lblAxisX;
    private ComboBox cbAxisX;
    private Label lblAxisY;
    private ComboBox cbAxisY;
    private Button btnOK;
    private Button btnCancel;
    private PictureBox imgSeries;
    private PictureBox imgArguments;
    private PictureBox imgValues;
    private PictureBox imgDefault;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartFieldsDlg));
      this.ctlPicture = new System.Windows.Forms.PictureBox();
      this.lblLegend = new System.Windows.Forms.Label();
      this.cbLegend = new System.Windows.Forms.ComboBox();
      this.lblAxisX = new System.Windows.Forms.Label();
      this.cbAxisX = new System.Windows.Forms.ComboBox();
      this.lblAxisY = new System.Windows.Forms.Label();
      this.cbAxisY = new System.Windows.Forms.ComboBox();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.imgSeries = new System.Windows.Forms.PictureBox();
      this.imgArguments = new System.Windows.Forms.PictureBox();
      this.imgValues = new System.Windows.Forms.PictureBox();
      this.imgDefault = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.ctlPicture)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgSeries)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgArguments)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgValues)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgDefault)).BeginInit();
      this.SuspendLayout();
      // 
      // ctlPicture
      // 
      this.ctlPicture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.ctlPicture.Image = ((System.Drawing.Image)(resources.GetObject("ctlPicture.Image")));
      this.ctlPicture.Location = new System.Drawing.Point(12, 12);
      this.ctlPicture.Name = "ctlPicture";
      this.ctlPicture.Size = new System.Drawing.Size(218, 291);
      this.ctlPicture.TabIndex = 0;
      this.ctlPicture.TabStop = false;
      // 
      // lblLegend
      // 
      this.lblLegend.AutoSize = true;
      this.lblLegend.Location = new System.Drawing.Point(246, 12);
      this.lblLegend.Name = "lblLegend";
      this.lblLegend.Size = new System.Drawing.Size(43, 13);
      this.lblLegend.TabIndex = 1;
      this.lblLegend.Text = "Legend";
      // 
      // cbLegend
      // 
      this.cbLegend.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbLegend.FormattingEnabled = true;
      this.cbLegend.Location = new System.Drawing.Point(249, 28);
      this.cbLegend.Name = "cbLegend";
      this.cbLegend.Size = new System.Drawing.Size(222, 21);
      this.cbLegend.TabIndex = 2;
      this.cbLegend.Enter += new System.EventHandler(this.OnEnterFocus);
      // 
      // lblAxisX
      // 
      this.lblAxisX.AutoSize = true;
      this.lblAxisX.Location = new System.Drawing.Point(246, 56);
      this.lblAxisX.Name = "lblAxisX";
      this.lblAxisX.Size = new System.Drawing.Size(33, 13);
      this.lblAxisX.TabIndex = 3;
      this.lblAxisX.Text = "AxisX";
      // 
      // cbAxisX
      // 
      this.cbAxisX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAxisX.FormattingEnabled = true;
      this.cbAxisX.Location = new System.Drawing.Point(249, 72);
      this.cbAxisX.Name = "cbAxisX";
      this.cbAxisX.Size = new System.Drawing.Size(222, 21);
      this.cbAxisX.TabIndex = 4;
      this.cbAxisX.Enter += new System.EventHandler(this.OnEnterFocus);
      // 
      // lblAxisY
      // 
      this.lblAxisY.AutoSize = true;
      this.lblAxisY.Location = new System.Drawing.Point(246, 100);
      this.lblAxisY.Name = "lblAxisY";
      this.lblAxisY.Size = new System.Drawing.Size(33, 13);
      this.lblAxisY.TabIndex = 5;
      this.lblAxisY.Text = "AxisY";
      // 
      // cbAxisY
      // 
      this.cbAxisY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAxisY.FormattingEnabled = true;
      this.cbAxisY.Location = new System.Drawing.Point(249, 116);
      this.cbAxisY.Name = "cbAxisY";
      this.cbAxisY.Size = new System.Drawing.Size(222, 21);
      this.cbAxisY.TabIndex = 6;
      this.cbAxisY.Enter += new System.EventHandler(this.OnEnterFocus);
      // 
      // btnOK
      // 
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnOK.Location = new System.Drawing.Point(315, 280);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(75, 23);
      this.btnOK.TabIndex = 7;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Enter += new System.EventHandler(this.OnEnterFocus);
      this.btnOK.Click += new System.EventHandler(this.OnOKClick);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(396, 280);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 8;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Enter += new System.EventHandler(this.OnEnterFocus);
      this.btnCancel.Click += new System.EventHandler(this.OnCloseClick);
      // 
      // imgSeries
      // 
      this.imgSeries.Image = ((System.Drawing.Image)(resources.GetObject("imgSeries.Image")));
      this.imgSeries.Location = new System.Drawing.Point(23, 435);
      this.imgSeries.Name = "imgSeries";
      this.imgSeries.Size = new System.Drawing.Size(100, 50);
      this.imgSeries.TabIndex = 9;
      this.imgSeries.TabStop = false;
      this.imgSeries.Visible = false;
      // 
      // imgArguments
      // 
      this.imgArguments.Image = ((System.Drawing.Image)(resources.GetObject("imgArguments.Image")));
      this.imgArguments.Location = new System.Drawing.Point(130, 435);
      this.imgArguments.Name = "imgArguments";
      this.imgArguments.Size = new System.Drawing.Size(100, 50);
      this.imgArguments.TabIndex = 10;
      this.imgArguments.TabStop = false;
      this.imgArguments.Visible = false;
      // 
      // imgValues
      // 
      this.imgValues.Image = ((System.Drawing.Image)(resources.GetObject("imgValues.Image")));
      this.imgValues.Location = new System.Drawing.Point(236, 435);
      this.imgValues.Name = "imgValues";
      this.imgValues.Size = new System.Drawing.Size(100, 50);
      this.imgValues.TabIndex = 11;
      this.imgValues.TabStop = false;
      this.imgValues.Visible = false;
      // 
      // imgDefault
      // 
      this.imgDefault.Image = ((System.Drawing.Image)(resources.GetObject("imgDefault.Image")));
      this.imgDefault.Location = new System.Drawing.Point(342, 435);
      this.imgDefault.Name = "imgDefault";
      this.imgDefault.Size = new System.Drawing.Size(100, 50);
      this.imgDefault.TabIndex = 12;
      this.imgDefault.TabStop = false;
      this.imgDefault.Visible = false;
      // 
      // ChartFieldsDlg
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(484, 315);
      this.ControlBox = false;
      this.Controls.Add(this.imgDefault);
      this.Controls.Add(this.imgValues);
      this.Controls.Add(this.imgArguments);
      this.Controls.Add(this.imgSeries);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.cbAxisY);
      this.Controls.Add(this.lblAxisY);
      this.Controls.Add(this.cbAxisX);
      this.Controls.Add(this.lblAxisX);
      this.Controls.Add(this.cbLegend);
      this.Controls.Add(this.lblLegend);
      this.Controls.Add(this.ctlPicture);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ChartFieldsDlg";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ChartFieldsDlg";
      ((System.ComponentModel.ISupportInitialize)(this.ctlPicture)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgSeries)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgArguments)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgValues)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.imgDefault)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
