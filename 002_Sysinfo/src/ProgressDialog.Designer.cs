namespace Sysinfo
{
    partial class ProgressDialog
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressDialog));
            this.step3ProgressBar = new System.Windows.Forms.ProgressBar();
            this.step3Text = new System.Windows.Forms.Label();
            this.step3Panel = new System.Windows.Forms.Panel();
            this.step3CancelButton = new System.Windows.Forms.Button();
            this.step1Panel = new System.Windows.Forms.Panel();
            this.step1NextButton = new System.Windows.Forms.Button();
            this.step1CancelButton = new System.Windows.Forms.Button();
            this.step1Text = new System.Windows.Forms.Label();
            this.step1Icon = new System.Windows.Forms.PictureBox();
            this.step2Panel = new System.Windows.Forms.Panel();
            this.step2Text = new System.Windows.Forms.Label();
            this.step2BrowseButton = new System.Windows.Forms.Button();
            this.step2FileTextBox = new System.Windows.Forms.TextBox();
            this.step2NextButton = new System.Windows.Forms.Button();
            this.step2CancelButton = new System.Windows.Forms.Button();
            this.step2Icon = new System.Windows.Forms.PictureBox();
            this.step3Panel.SuspendLayout();
            this.step1Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step1Icon)).BeginInit();
            this.step2Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step2Icon)).BeginInit();
            this.SuspendLayout();
            // 
            // step3ProgressBar
            // 
            this.step3ProgressBar.Location = new System.Drawing.Point(20, 50);
            this.step3ProgressBar.Name = "step3ProgressBar";
            this.step3ProgressBar.Size = new System.Drawing.Size(290, 23);
            this.step3ProgressBar.TabIndex = 1;
            this.step3ProgressBar.TabStop = false;
            // 
            // step3Text
            // 
            this.step3Text.AutoSize = true;
            this.step3Text.Location = new System.Drawing.Point(20, 20);
            this.step3Text.Name = "step3Text";
            this.step3Text.Size = new System.Drawing.Size(268, 13);
            this.step3Text.TabIndex = 2;
            this.step3Text.Text = "Gathering system information... (This might take a while)";
            // 
            // step3Panel
            // 
            this.step3Panel.Controls.Add(this.step3CancelButton);
            this.step3Panel.Controls.Add(this.step3ProgressBar);
            this.step3Panel.Controls.Add(this.step3Text);
            this.step3Panel.Location = new System.Drawing.Point(0, 0);
            this.step3Panel.Name = "step3Panel";
            this.step3Panel.Size = new System.Drawing.Size(330, 160);
            this.step3Panel.TabIndex = 0;
            this.step3Panel.Visible = false;
            // 
            // step3CancelButton
            // 
            this.step3CancelButton.Location = new System.Drawing.Point(245, 127);
            this.step3CancelButton.Name = "step3CancelButton";
            this.step3CancelButton.Size = new System.Drawing.Size(75, 23);
            this.step3CancelButton.TabIndex = 0;
            this.step3CancelButton.Text = "Cancel";
            this.step3CancelButton.UseVisualStyleBackColor = true;
            this.step3CancelButton.Click += new System.EventHandler(this.step3CancelButton_Click);
            // 
            // step1Panel
            // 
            this.step1Panel.Controls.Add(this.step1NextButton);
            this.step1Panel.Controls.Add(this.step1CancelButton);
            this.step1Panel.Controls.Add(this.step1Text);
            this.step1Panel.Controls.Add(this.step1Icon);
            this.step1Panel.Location = new System.Drawing.Point(0, 0);
            this.step1Panel.Name = "step1Panel";
            this.step1Panel.Size = new System.Drawing.Size(330, 160);
            this.step1Panel.TabIndex = 2;
            // 
            // step1NextButton
            // 
            this.step1NextButton.Location = new System.Drawing.Point(160, 127);
            this.step1NextButton.Name = "step1NextButton";
            this.step1NextButton.Size = new System.Drawing.Size(75, 23);
            this.step1NextButton.TabIndex = 0;
            this.step1NextButton.Text = "Next";
            this.step1NextButton.UseVisualStyleBackColor = true;
            this.step1NextButton.Click += new System.EventHandler(this.step1NextButton_Click);
            // 
            // step1CancelButton
            // 
            this.step1CancelButton.Location = new System.Drawing.Point(245, 127);
            this.step1CancelButton.Name = "step1CancelButton";
            this.step1CancelButton.Size = new System.Drawing.Size(75, 23);
            this.step1CancelButton.TabIndex = 1;
            this.step1CancelButton.Text = "Cancel";
            this.step1CancelButton.UseVisualStyleBackColor = true;
            this.step1CancelButton.Click += new System.EventHandler(this.step1CancelButton_Click);
            // 
            // step1Text
            // 
            this.step1Text.AutoSize = true;
            this.step1Text.Location = new System.Drawing.Point(90, 10);
            this.step1Text.Name = "step1Text";
            this.step1Text.Size = new System.Drawing.Size(217, 52);
            this.step1Text.TabIndex = 2;
            this.step1Text.Text = "This program collects information about your \r\ncomputer to help troubleshoot any problems.\r\n\r\nPress 'Next' to continue.";
            // 
            // step1Icon
            // 
            this.step1Icon.Image = ((System.Drawing.Image)(resources.GetObject("step1Icon.Image")));
            this.step1Icon.Location = new System.Drawing.Point(10, 10);
            this.step1Icon.Name = "step1Icon";
            this.step1Icon.Size = new System.Drawing.Size(70, 70);
            this.step1Icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.step1Icon.TabIndex = 3;
            this.step1Icon.TabStop = false;
            // 
            // step2Panel
            // 
            this.step2Panel.Controls.Add(this.step2Text);
            this.step2Panel.Controls.Add(this.step2BrowseButton);
            this.step2Panel.Controls.Add(this.step2FileTextBox);
            this.step2Panel.Controls.Add(this.step2NextButton);
            this.step2Panel.Controls.Add(this.step2CancelButton);
            this.step2Panel.Controls.Add(this.step2Icon);
            this.step2Panel.Location = new System.Drawing.Point(0, 0);
            this.step2Panel.Name = "step2Panel";
            this.step2Panel.Size = new System.Drawing.Size(330, 160);
            this.step2Panel.TabIndex = 1;
            this.step2Panel.Visible = false;
            // 
            // step2Text
            // 
            this.step2Text.AutoSize = true;
            this.step2Text.Location = new System.Drawing.Point(90, 10);
            this.step2Text.Name = "step2Text";
            this.step2Text.Size = new System.Drawing.Size(239, 26);
            this.step2Text.TabIndex = 0;
            this.step2Text.Text = "Choose output file destination and press 'Next' to \r\ncontinue.";
            // 
            // step2BrowseButton
            // 
            this.step2BrowseButton.Location = new System.Drawing.Point(245, 60);
            this.step2BrowseButton.Name = "step2BrowseButton";
            this.step2BrowseButton.Size = new System.Drawing.Size(75, 23);
            this.step2BrowseButton.TabIndex = 1;
            this.step2BrowseButton.Text = "Browse...";
            this.step2BrowseButton.UseVisualStyleBackColor = true;
            this.step2BrowseButton.Click += new System.EventHandler(this.step2BrowseButton_Click);
            // 
            // step2FileTextBox
            // 
            this.step2FileTextBox.Location = new System.Drawing.Point(90, 62);
            this.step2FileTextBox.Name = "step2FileTextBox";
            this.step2FileTextBox.Size = new System.Drawing.Size(150, 20);
            this.step2FileTextBox.TabIndex = 0;
            // 
            // step2NextButton
            // 
            this.step2NextButton.Location = new System.Drawing.Point(160, 127);
            this.step2NextButton.Name = "step2NextButton";
            this.step2NextButton.Size = new System.Drawing.Size(75, 23);
            this.step2NextButton.TabIndex = 2;
            this.step2NextButton.Text = "Next";
            this.step2NextButton.UseVisualStyleBackColor = true;
            this.step2NextButton.Click += new System.EventHandler(this.step2NextButton_Click);
            // 
            // step2CancelButton
            // 
            this.step2CancelButton.Location = new System.Drawing.Point(245, 127);
            this.step2CancelButton.Name = "step2CancelButton";
            this.step2CancelButton.Size = new System.Drawing.Size(75, 23);
            this.step2CancelButton.TabIndex = 3;
            this.step2CancelButton.Text = "Cancel";
            this.step2CancelButton.UseVisualStyleBackColor = true;
            this.step2CancelButton.Click += new System.EventHandler(this.step2CancelButton_Click);
            // 
            // step2Icon
            // 
            this.step2Icon.Image = ((System.Drawing.Image)(resources.GetObject("step2Icon.Image")));
            this.step2Icon.Location = new System.Drawing.Point(10, 10);
            this.step2Icon.Name = "step2Icon";
            this.step2Icon.Size = new System.Drawing.Size(70, 70);
            this.step2Icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.step2Icon.TabIndex = 4;
            this.step2Icon.TabStop = false;
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.ControlBox = false;
            this.Controls.Add(this.step3Panel);
            this.Controls.Add(this.step2Panel);
            this.Controls.Add(this.step1Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lime CRM Sysinfo";
            this.step3Panel.ResumeLayout(false);
            this.step3Panel.PerformLayout();
            this.step1Panel.ResumeLayout(false);
            this.step1Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step1Icon)).EndInit();
            this.step2Panel.ResumeLayout(false);
            this.step2Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step2Icon)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ProgressBar step3ProgressBar;
        private System.Windows.Forms.Label step3Text;
        private System.Windows.Forms.Panel step3Panel;
        private System.Windows.Forms.Button step3CancelButton;
        private System.Windows.Forms.Panel step1Panel;
        private System.Windows.Forms.Button step1NextButton;
        private System.Windows.Forms.Button step1CancelButton;
        private System.Windows.Forms.Label step1Text;
        private System.Windows.Forms.PictureBox step1Icon;
        private System.Windows.Forms.Panel step2Panel;
        private System.Windows.Forms.Label step2Text;
        private System.Windows.Forms.Button step2BrowseButton;
        private System.Windows.Forms.TextBox step2FileTextBox;
        private System.Windows.Forms.Button step2NextButton;
        private System.Windows.Forms.Button step2CancelButton;
        private System.Windows.Forms.PictureBox step2Icon;
    }
}
