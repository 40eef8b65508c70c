/*
 * Base user control that gives derived controls COM references, lazily created settings, and
 * logging and auditing helpers. It also provides string lookups keyed by the runtime type name and
 * cleanup of toolstrip separators. Localize runs through the Load event wired in
 * InitializeComponent, so controls are localized once loaded, not when constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
    internal class LimeUserControl : UserControl
    {
        /// <summary>
        /// Created in the constructor and terminated in Dispose.
        /// </summary>
        protected ComReferences m_pInterop;
        protected AddinSettings m_pSettings;
        private System.ComponentModel.IContainer components = null;

        public LimeUserControl()
        {
            m_pInterop = new ComReferences();
            InitializeComponent();
        }

        /// <summary>
        /// The runtime type name by default, so each subclass gets its own settings section unless
        /// it overrides this.
        /// </summary>
        protected virtual string DisplayName
        {
            get
            {
                return GetType().Name;
            }
        }

        /// <summary>
        /// Created on first access with DisplayName and then reused for the life of the control.
        /// </summary>
        protected virtual AddinSettings Settings
        {
            get
            {
                if (m_pSettings == null)
                {
                    m_pSettings = new AddinSettings(DisplayName);
                }

                return m_pSettings;
            }
        }

        protected ComReferences Interop
        {
            get
            {
                return m_pInterop;
            }
        }

        protected virtual void Audit(string sLocation, string sMessage)
        {
            LimeInterop.AddAuditLog(true, sLocation, sMessage);
        }

        protected bool AuditEnabled()
        {
            return LimeInterop.AuditingEnabled;
        }

        /// <summary>
        /// Cleans each top-level menu's drop-down, then removes a top-level menu if cleanup left it
        /// empty; menus that had no items to begin with are kept.
        /// </summary>
        protected void FixToolStrips(MenuStrip pMenu)
        {
            ToolStripMenuItem pItem = null;

            // Walking backwards lets items be removed without shifting the indices still to be
            // visited.
            for (int nIndex = pMenu.Items.Count - 1; nIndex >= 0; --nIndex)
            {
                pItem = pMenu.Items[nIndex] as ToolStripMenuItem;

                if (pItem != null)
                {
                    if (pItem.DropDownItems.Count > 0)
                    {
                        FixToolStrips(pItem.DropDownItems);

                        if (pItem.DropDownItems.Count == 0)
                        {
                            pMenu.Items.Remove(pItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes separators that would be leading, trailing or repeated, and recurses into
        /// submenus first. Example: [A, S1, S2, B] walked from the end keeps S2 and removes S1,
        /// giving [A, S2, B]. A trailing separator goes because the flag starts true.
        /// </summary>
        protected void FixToolStrips(ToolStripItemCollection pItems)
        {
            ToolStripItem pItem = null;
            int nIndex = 0;
            // True means the item after the current one, in menu order, is a separator or there is
            // none.
            bool bPrevIsSeparator = true;

            nIndex = pItems.Count - 1;

            for (; nIndex >= 0; --nIndex)
            {
                pItem = pItems[nIndex];

                if (pItem is ToolStripMenuItem && (pItem as ToolStripMenuItem).DropDownItems.Count > 0)
                {
                    FixToolStrips((pItem as ToolStripMenuItem).DropDownItems);
                }

                if (pItem is ToolStripSeparator)
                {
                    // A separator at index 0 is removed because nothing would come before it.
                    if (bPrevIsSeparator == true || nIndex == 0)
                    {
                        pItems.Remove(pItem);
                    }

                    bPrevIsSeparator = true;
                }
                else
                {
                    bPrevIsSeparator = false;
                }
            }
        }

        protected string Format(int nValue)
        {
            return Jalvedor.Format(nValue);
        }
        
        /// <summary>
        /// Looks up sID in the section named after the runtime type.
        /// </summary>
        protected string GetString(string sID)
        {
            return AddinLocalizer.GetString(sID, GetType().Name);
        }

        /// <summary>
        /// Keys are built as "TypeName.Key", and unused parameter slots are passed as empty strings
        /// up to five.
        /// </summary>
        protected string LoadString(string sKey, string p1)
        {
            return AddinLocalizer.LoadString(string.Format("{0}.{1}", GetType().Name, sKey), p1, "", "", "", "");
        }

        protected string LoadString(string sKey, string p1, string p2)
        {
            return AddinLocalizer.LoadString(string.Format("{0}.{1}", GetType().Name, sKey), p1, p2, "", "", "");
        }

        protected string LoadString(string sKey, string p1, string p2, string p3)
        {
            return AddinLocalizer.LoadString(string.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, "", "");
        }

        protected string LoadString(string sKey, string p1, string p2, string p3, string p4)
        {
            return AddinLocalizer.LoadString(string.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, p4, "");
        }

        protected string LoadString(string sKey, string p1, string p2, string p3, string p4, string p5)
        {
            return AddinLocalizer.LoadString(string.Format("{0}.{1}", GetType().Name, sKey), p1, p2, p3, p4, p5);
        }

        protected virtual void Localize()
        {
            AddinLocalizer.Localize(this.Controls, GetType().Name);
        }

        protected virtual void LogError(string sLocation, string sMessage)
        {
            LimeInterop.AddErrorLog(sLocation, sMessage);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Terminates the COM references only on an explicit dispose, not when called from a
        /// finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                if (m_pInterop != null)
                {
                    m_pInterop.Terminate();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LimeUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LimeUserControl";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
