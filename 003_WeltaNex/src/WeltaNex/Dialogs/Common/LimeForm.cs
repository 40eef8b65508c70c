/*
 * Base dialog for the add-in that adds localization, saved window placement and menu cleanup to a
 * WinForms form. OnLoad localizes the form and then restores saved bounds, OnShown restores the
 * saved window state, and OnClosing writes placement back, all through an AddinSettings store
 * named by DisplayName. Placement is skipped when the form starts centered, when
 * m_bEnablePositionAndSize is false, or while Settings is null. Derived dialogs override
 * DisplayName to choose their settings name, and set the protected flags before the handle is
 * created or OnLoad runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;

using Lime;

using WeltaNex.Utils;

namespace WeltaNex.Dialogs.Common
{
    internal class LimeForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window class style that gives the form a drop shadow; it is applied only in
        /// CreateParams, which WinForms reads when the handle is created, so m_bEnableDropShadows
        /// must be set before that.
        /// </summary>
        private const int CS_DROPSHADOW = 0x20000;

        #region memeber variables

        protected bool m_bEnableDropShadows = false;
        protected bool m_bEnablePositionAndSize = true;
        protected AddinSettings m_pSettings;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region member functions

        protected LimeForm()
        {
            InitializeComponent();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams pCreateParams = base.CreateParams;

                if (m_bEnableDropShadows)
                {
                    pCreateParams.ClassStyle |= CS_DROPSHADOW;
                }

                return (pCreateParams);
            }
        }

        protected virtual string DisplayName
        {
            get { return (GetType().Name); }
        }

        /// <summary>
        /// Created on first use, and only once LimeInterop reports it is initialized; until then it
        /// returns null and every caller skips reading or writing placement.
        /// </summary>
        protected virtual AddinSettings Settings
        {
            get
            {
                if (m_pSettings == null && LimeInterop.Initialized)
                {
                    m_pSettings = new AddinSettings(DisplayName);
                }

                return (m_pSettings);
            }
        }

        /// <summary>
        /// Removes top-level menus that the cleanup leaves with no drop-down items; a top-level
        /// command that never had any stays. Walking backward keeps indices of unvisited items
        /// valid while removing.
        /// </summary>
        protected void FixToolStrips(MenuStrip pMenu)
        {
            ToolStripMenuItem pGroupMenu = null;

            for (int i = pMenu.Items.Count - 1; i >= 0; i--)
            {
                pGroupMenu = pMenu.Items[i] as ToolStripMenuItem;

                if (pGroupMenu != null)
                {
                    if (pGroupMenu.DropDownItems.Count > 0)
                    {
                        FixToolStrips(pGroupMenu.DropDownItems);

                        if (pGroupMenu.DropDownItems.Count == 0)
                        {
                            pMenu.Items.Remove(pGroupMenu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes redundant separators, cleaning submenus first by recursion. Walking from the
        /// end, a separator is removed if the item after it was also a separator, if it is last, or
        /// if it is first. For [A, Sep, Sep, B, Sep] the last Sep goes, index 2 stays because B
        /// follows, and index 1 goes because a separator follows, leaving [A, Sep, B].
        /// </summary>
        protected void FixToolStrips(ToolStripItemCollection pItems)
        {
            ToolStripItem pItem = null;
            int i = 0;
            // Starts true so that a separator in last position counts as having nothing after it
            // and is removed.
            bool bPreSeparator = true;

            for (i = pItems.Count - 1; i >= 0; i--)
            {
                pItem = pItems[i];

                if (pItem is ToolStripMenuItem && (pItem as ToolStripMenuItem).DropDownItems.Count > 0)
                {
                    FixToolStrips((pItem as ToolStripMenuItem).DropDownItems);
                }

                if (pItem is ToolStripSeparator)
                {
                    if (bPreSeparator || i == 0)
                    {
                        pItems.Remove(pItem);
                    }

                    bPreSeparator = true;
                }
                else
                {
                    bPreSeparator = false;
                }

            }
        }

        protected string Format(int nValue)
        {
            return (Jalvedor.Format(nValue));
        }

        protected string GetString(string sID)
        {
            return (AddinLocalizer.GetString(sID, GetType().Name));
        }

        /// <summary>
        /// The resource key is the runtime type name, a dot, then sKey, so the derived dialog's
        /// name is used. Unused placeholder arguments are filled with empty strings; the overloads
        /// differ only in how many are supplied.
        /// </summary>
        protected string LoadString(string sKey, string p1)
        {
            return (AddinLocalizer.LoadString(String.Format("{0}.{1}", GetType().Name, sKey), p1, "", "", "", ""));
        }

        protected string LoadString(string sKey, string p1, string p2)
        {
            return (AddinLocalizer.LoadString(String.Format("{0}.{1}", GetType().Name, sKey), p1, p2, "", "", ""));
        }

        protected string LoadString(string sKey, string p1, string p2, string p3)
        {
            return (AddinLocalizer.LoadString(String.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, "", ""));
        }

        protected string LoadString(string sKey, string p1, string p2, string p3, string p4)
        {
            return (AddinLocalizer.LoadString(String.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, p4, ""));
        }

        protected string LoadString(string sKey, string p1, string p2, string p3, string p4, string p5)
        {
            return (AddinLocalizer.LoadString(String.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, p4, p5));
        }

        protected void LoadWindowSizeAndPosition()
        {
            // Centered dialogs keep their centering; no saved placement is applied, and
            // SaveWindowSizeAndPosition skips them as well.
            switch (StartPosition)
            {
                case FormStartPosition.CenterParent:
                case FormStartPosition.CenterScreen:
                    return;
            }

            if (Settings != null)
            {
                // The form's current Left, Top, Width and Height are passed as the second argument
                // of each Read.
                Point pLoc = new Point(Settings.Read("LocationX", Left), Settings.Read("LocationY", Top));
                Size pSize = new Size(Settings.Read("Width", Width), Settings.Read("Height", Height));
                // Clamping uses the screen that contains the saved top-left corner. Size is first
                // cut to the working area, then the form is pushed left and up to fit, and last
                // the top and left edges are pulled back in, so the top-left corner wins. Example:
                // a working area 0 to 1920 wide with saved X 1800 and width 400 gives X 1520.
                Screen pScreen = Screen.FromPoint(pLoc);

                if (pSize.Width > pScreen.WorkingArea.Width)
                {
                    pSize.Width = pScreen.WorkingArea.Width;
                }

                if (pSize.Height > pScreen.WorkingArea.Height)
                {
                    pSize.Height = pScreen.WorkingArea.Height;
                }

                if (pLoc.X + pSize.Width > pScreen.WorkingArea.Right)
                {
                    pLoc.X = pScreen.WorkingArea.Right - pSize.Width;
                }

                if (pLoc.Y + pSize.Height > pScreen.WorkingArea.Bottom)
                {
                    pLoc.Y = pScreen.WorkingArea.Bottom - pSize.Height;
                }

                if (pLoc.Y < pScreen.WorkingArea.Top)
                {
                    pLoc.Y = pScreen.WorkingArea.Top;
                }

                if (pLoc.X < pScreen.WorkingArea.Left)
                {
                    pLoc.X = pScreen.WorkingArea.Left;
                }

                // Only borderless or resizable forms take the saved size; fixed-size styles keep
                // their designed size and take only the location.
                switch (FormBorderStyle)
                {
                    case FormBorderStyle.None:
                    case FormBorderStyle.Sizable:
                    case FormBorderStyle.SizableToolWindow:
                        SetDesktopBounds(pLoc.X, pLoc.Y, pSize.Width, pSize.Height);
                        break;

                    default:
                        SetDesktopLocation(pLoc.X, pLoc.Y);
                        break;
                }
            }
        }

        protected virtual void Localize()
        {
            AddinLocalizer.Localize(this);
        }

        protected void Localize(Control pControl)
        {
            pControl.Text = AddinLocalizer.GetString(pControl.Name, GetType().Name);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            if (m_bEnablePositionAndSize)
            {
                SaveWindowSizeAndPosition();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            SuspendLayout();

            // Localizing before restoring bounds inside one suspended layout lets text changes and
            // the move be laid out together.
            Localize();
            
            if (m_bEnablePositionAndSize)
            {
                LoadWindowSizeAndPosition();
            }

            ResumeLayout();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            SuspendLayout();

            if (Settings != null)
            {
                // Window state is restored here, after load; it defaults to Normal and is only
                // written for the styles that also save size.
                WindowState = (FormWindowState)Settings.Read("WindowState", (int)FormWindowState.Normal);
            }

            ResumeLayout();
        }

        protected void SaveWindowSizeAndPosition()
        {
            switch (StartPosition)
            {
                case FormStartPosition.CenterParent:
                case FormStartPosition.CenterScreen:
                    return;
            }

            if (Settings != null)
            {
                Settings.Write("LocationX", Left);
                Settings.Write("LocationY", Top);

                switch (FormBorderStyle)
                {
                    case FormBorderStyle.None:
                    case FormBorderStyle.Sizable:
                    case FormBorderStyle.SizableToolWindow:
                        Settings.Write("WindowState", (int)WindowState);

                        // Size is saved only in the Normal state, so closing while maximized or
                        // minimized keeps the last restored size.
                        if (WindowState == FormWindowState.Normal)
                        {
                            Settings.Write("Width", Width);
                            Settings.Write("Height", Height);
                        }
                        break;
                }
            }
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
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 337);
            this.Name = "LimeForm";
            this.Text = "LimeForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
