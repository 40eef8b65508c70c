/*
 * Provides the add-in's page in the Lime CRM options dialog, holding a mobile-callout checkbox and
 * a logout button. The constructor copies UseMobileCallouts into a cached field and the checkbox,
 * then sets localized texts. Apply writes back only when the checkbox differs from that cache. The
 * logout button asks for a Yes/No confirmation and raises LogoutConfirmed only on Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Lime;
using Telavox.Utils;

namespace Nordalix.Telavox
{
    /// <summary>
    /// Implementation of the extra tab added to the Lime CRM client application. Has the responsibility of rendering the UI components and updating the settings.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class TelavoxTab : UserControl, IPropPage
    {
        /// <summary>
        /// Last value read from or written to the settings, so Apply can skip unchanged writes.
        /// </summary>
        private bool _callUsingMobile;
        private TelavoxSettings _settings;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button LogoutButton;
        private System.Windows.Forms.CheckBox UseMobile;
        private System.Windows.Forms.ToolTip TooltipLogout;

        public event EventHandler LogoutConfirmed;

        /// <summary>
        /// Needed by the logout confirmation; if it is null, AddinMessageBox.Show returns MB_OK (0)
        /// instead of IDYES (6), so LogoutConfirmed is never raised.
        /// </summary>
        internal Lime.Application LimeApplication { get; set; }

        public TelavoxTab(TelavoxSettings settings)
        {
            // Must run before any control field is touched, since it creates those controls.
            InitializeComponent();

            _settings = settings;
            _callUsingMobile = _settings.UseMobileCallouts;

            // Set state of controls
            UseMobile.Checked = _callUsingMobile;
            // Auto-sizing lets both controls fit the localized texts assigned below, which replace
            // any texts from the resources.
            UseMobile.AutoSize = true;
            LogoutButton.AutoSize = true;
            TooltipLogout.SetToolTip(LogoutButton, AddinLocalizer.LoadString("Tooltip.Logout"));

            LogoutButton.Text = AddinLocalizer.LoadString("Button.Logout");
            UseMobile.Text = AddinLocalizer.LoadString("Checkbox.UseMobile");
        }

        public string Caption => AddinLocalizer.LoadString("Addin.Name");

        public string Description => AddinLocalizer.LoadString("Addin.OptionsDescription");

        /// <summary>
        /// Always false, so the page never reports unsaved changes; Apply is the only place that
        /// saves.
        /// </summary>
        public bool Dirty => false;

        public object Icon => null;

        #region IPropPage methods

        public void Activate()
        {
        }

        /// <summary>
        /// Called by the host; comparing against the cache avoids writing the setting when the box
        /// was left unchanged.
        /// </summary>
        public void Apply()
        {
            // Save updated settings
            if (_callUsingMobile != UseMobile.Checked)
            {
                _settings.UseMobileCallouts = UseMobile.Checked;
                _callUsingMobile = UseMobile.Checked;
            }
        }

        public void Cancel()
        {
        }

        public void Deactivate()
        {
        }

        #endregion IPropPage methods

        private void UseMobile_checkedChanged(object sender, EventArgs e)
        {
        }

        private void Telavox_load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// MB_YESNO is passed without a question icon, so the "Addin.Name" caption is prepended
        /// unless the localized text ends with "?".
        /// </summary>
        private void LogoutButton_click(object sender, EventArgs e)
        {
            if (AddinMessageBox.Show(this.LimeApplication, AddinLocalizer.LoadString("Dialog.ConfirmLogout"),
                    AddinLocalizer.LoadString("Addin.Name"), AddinMessageBox.MB_YESNO) == AddinMessageBox.IDYES)
                LogoutConfirmed?.Invoke(this, e);
        }

        /// <summary>
        /// Disposes the container that owns the tooltip, then lets the base dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, sizes and positions come from the control's resources through ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelavoxTab));
            this.LogoutButton = new System.Windows.Forms.Button();
            this.UseMobile = new System.Windows.Forms.CheckBox();
            this.TooltipLogout = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // LogoutButton
            // 
            resources.ApplyResources(this.LogoutButton, "LogoutButton");
            this.LogoutButton.Name = "LogoutButton";
            this.LogoutButton.UseVisualStyleBackColor = true;
            this.LogoutButton.Click += new System.EventHandler(this.LogoutButton_click);
            // 
            // UseMobile
            // 
            resources.ApplyResources(this.UseMobile, "UseMobile");
            this.UseMobile.Name = "UseMobile";
            this.UseMobile.UseVisualStyleBackColor = true;
            this.UseMobile.CheckedChanged += new System.EventHandler(this.UseMobile_checkedChanged);
            // 
            // TelavoxTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.UseMobile);
            this.Controls.Add(this.LogoutButton);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "TelavoxTab";
            this.Load += new System.EventHandler(this.Telavox_load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
