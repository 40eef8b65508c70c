/*
 * Builds the layout in InitializeComponent, then takes every visible text from AddinLocalizer, so
 * the layout code sets no captions. The three public properties read the controls at call time.
 * Enter and Esc act as OK and Cancel through AcceptButton and CancelButton.
 */
using System.Windows.Forms;
using Telavox.Utils;

namespace Nordalix.Telavox
{
    /// <summary>
    /// Asks for the Telavox user name and password, and whether to remember the password. OK closes the dialog with
    /// DialogResult.OK, Cancel with DialogResult.Cancel.
    /// </summary>
    public class LoginForm : Form
    {
        private System.Windows.Forms.Label UsernameLabel;
        private System.Windows.Forms.TextBox UsernameBox;
        private System.Windows.Forms.Label PasswordLabel;
        /// <summary>
        /// The box masks typed characters with the system password character.
        /// </summary>
        private System.Windows.Forms.TextBox PasswordBox;
        private System.Windows.Forms.CheckBox RememberBox;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelLoginButton;

        public LoginForm()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which creates the controls.
            Text = AddinLocalizer.LoadString("Addin.Name");
            UsernameLabel.Text = AddinLocalizer.LoadString("Login.Username");
            PasswordLabel.Text = AddinLocalizer.LoadString("Login.Password");
            RememberBox.Text = AddinLocalizer.LoadString("Login.Remember");
            OkButton.Text = AddinLocalizer.LoadString("Button.OK");
            CancelLoginButton.Text = AddinLocalizer.LoadString("Button.Cancel");
        }

        internal Lime.Application LimeApplication { get; set; }

        public string Username
        {
            get { return UsernameBox.Text; }
            // A null user name is stored as empty text.
            set { UsernameBox.Text = value ?? string.Empty; }
        }

        public string Password => PasswordBox.Text;

        public bool RememberCredentials => RememberBox.Checked;

        private void InitializeComponent()
        {
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.UsernameBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordBox = new System.Windows.Forms.TextBox();
            this.RememberBox = new System.Windows.Forms.CheckBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelLoginButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.AutoSize = true;
            this.UsernameLabel.Location = new System.Drawing.Point(12, 15);
            this.UsernameLabel.Name = "UsernameLabel";
            // 
            // UsernameBox
            // 
            this.UsernameBox.Location = new System.Drawing.Point(110, 12);
            this.UsernameBox.Name = "UsernameBox";
            this.UsernameBox.Size = new System.Drawing.Size(180, 20);
            this.UsernameBox.TabIndex = 0;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(12, 41);
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // PasswordBox
            // 
            this.PasswordBox.Location = new System.Drawing.Point(110, 38);
            this.PasswordBox.Name = "PasswordBox";
            this.PasswordBox.Size = new System.Drawing.Size(180, 20);
            this.PasswordBox.TabIndex = 1;
            this.PasswordBox.UseSystemPasswordChar = true;
            // 
            // RememberBox
            // 
            this.RememberBox.AutoSize = true;
            this.RememberBox.Location = new System.Drawing.Point(110, 64);
            this.RememberBox.Name = "RememberBox";
            this.RememberBox.TabIndex = 2;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OkButton.Location = new System.Drawing.Point(134, 94);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(75, 23);
            this.OkButton.TabIndex = 3;
            // 
            // CancelLoginButton
            // 
            this.CancelLoginButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelLoginButton.Location = new System.Drawing.Point(215, 94);
            this.CancelLoginButton.Name = "CancelLoginButton";
            this.CancelLoginButton.Size = new System.Drawing.Size(75, 23);
            this.CancelLoginButton.TabIndex = 4;
            // 
            // LoginForm
            // 
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelLoginButton;
            this.ClientSize = new System.Drawing.Size(304, 129);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.UsernameBox);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.PasswordBox);
            this.Controls.Add(this.RememberBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelLoginButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
