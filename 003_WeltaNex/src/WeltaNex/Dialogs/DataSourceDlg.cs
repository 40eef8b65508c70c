/*
 * Lets the user choose which items a report's context covers: a range taken from the explorer
 * (selected items, all items or one of the explorer's filters), a lock filter, and an optional
 * base filter. OnLoad first hides and repacks panels for the report mode in SetupLayout, then
 * fills the explorer list and copies the context's current filters into the dialog's fields. Only
 * after that are the event handlers wired, so the setup steps never trigger them. OnShown then
 * picks the active radio button and focus. Edits stay in the dialog's own fields until OnOKClick
 * writes them back to the context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using WeltaNex.Data;
using WeltaNex.Controls;
using WeltaNex.Utils;
using WeltaNex.Dialogs.Common;

using LDE;

namespace WeltaNex.Dialogs
{
    internal partial class DataSourceDlg : LimeForm
    {
        /// <summary>
        /// Created on first use and reused for both filter editors; its items are rebuilt on every
        /// showing.
        /// </summary>
        private ContextMenuStrip m_pFilterContextMenu = null;
        /// <summary>
        /// Records which editor opened the context menu, so that OnMenuItemClick knows whether a
        /// command applies to the base filter or the lock filter.
        /// </summary>
        private ButtonEdit m_pFilterContextMenuOwner = null;
        /// <summary>
        /// Hit counts cached by UpdateHitCounts and read by EnableDisable; -1 until the first
        /// count, which keeps the matching radio buttons disabled.
        /// </summary>
        private int m_nAllCount = -1;
        /// <summary>
        /// The dialog's working copy of the base filter; null means none, and OnOKClick then clears
        /// the context's base filter.
        /// </summary>
        private Filter m_pBaseFilter = null;
        private Context m_pContext = null;
        /// <summary>
        /// The dialog's working copy of the lock filter; filled from the context in
        /// SetupFilterOptions and replaced or cleared through the context menu.
        /// </summary>
        private Filter m_pLockFilter = null;
        private ReportModeEnum m_nReportMode = ReportModeEnum.Show;
        private int m_nSelCount = -1;

        /// <summary>
        /// Keeps the context and mode for OnLoad; nothing is read from the context here, so the
        /// context's state at load time is what the dialog shows.
        /// </summary>
        public DataSourceDlg(Context pContext, ReportModeEnum nReportMode)
        {
            InitializeComponent();

            m_pContext = pContext;
            m_nReportMode = nReportMode;
        }

        #region Filter stuff

        /// <summary>
        /// Copy case: takes the chosen filter's XML, gives it the localized copy name and the
        /// private policy, and applies it without opening the editor. New case: names it after the
        /// report and applies it only if the user does not cancel the filter dialog.
        /// </summary>
        private void CreateBaseFilter(Filter pCopyFrom)
        {
            Filter pNewFilter = null;
            bool bIsOK = false;

            pNewFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");

            if (null != pCopyFrom)
            {
                // This is a copy
                pNewFilter.XML = pCopyFrom.XML;
                pNewFilter.Name = LoadString("NewCopyName", pCopyFrom.Name);
                pNewFilter.Policy = Convert.ToInt32(PolicyEnum.lkPolicyMyself, System.Globalization.CultureInfo.InvariantCulture);
                bIsOK = true;
            }
            else
            {
                // A new filter
                pNewFilter.Name = LoadString("NewBaseFilterName", m_pContext.Report.Name);
                bIsOK = EditFilter(pNewFilter);
            }

            if (bIsOK)
            {
                if (null == m_pBaseFilter)
                {
                    m_pBaseFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                }

                // Only the XML is carried over, so an existing base filter object is updated in
                // place instead of being replaced.
                m_pBaseFilter.XML = pNewFilter.XML;
                beBaseFilter.Text = m_pBaseFilter.Name;
                // A change to the base filter changes every explorer count, so the labels and
                // enabled states are refreshed.
                UpdateHitCounts();
            }
        }

        /// <summary>
        /// Same steps as CreateBaseFilter, but with no hit-count refresh, because UpdateHitCounts
        /// takes only the base filter into account.
        /// </summary>
        private void CreateLockFilter(Filter pCopyFrom)
        {
            Filter pNewFilter = null;
            bool bIsOK = false;

            pNewFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");

            if (null != pCopyFrom)
            {
                // This is a copy
                pNewFilter.XML = pCopyFrom.XML;
                pNewFilter.Name = LoadString("NewCopyName", pCopyFrom.Name);
                pNewFilter.Policy = Convert.ToInt32(PolicyEnum.lkPolicyMyself, System.Globalization.CultureInfo.InvariantCulture);
                bIsOK = true;
            }
            else
            {
                // A new filter
                pNewFilter.Name = LoadString("NewLockFilterName", m_pContext.Report.Name);
                bIsOK = EditFilter(pNewFilter);
            }

            if (bIsOK)
            {
                if (null == m_pLockFilter)
                {
                    m_pLockFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
                }

                m_pLockFilter.XML = pNewFilter.XML;
                beLockFilter.Text = m_pLockFilter.Name;
            }
        }

        /// <summary>
        /// Builds the copy submenu from the filters of the context's class. Each entry's Tag holds
        /// its filter for OnMenuItemClick.
        /// </summary>
        private ToolStripMenuItem CreateFilterDropDownMenu()
        {
            SortedList<string, Filter> htFilters = new SortedList<string, Filter>();
            ToolStripMenuItem pMenu = null;
            Filters pFilters = null;
            Filter pFilter = null;
            FilterIconEnum nImage = FilterIconEnum.None;

            pFilters = LimeInterop.Cache.AddRef(m_pContext.Class.Filters);

            // The collection is indexed from 1 to Count, inclusive.
            for (int i = 1; i <= pFilters.Count; i++)
            {
                pFilter = LimeInterop.Cache.AddRef(pFilters.Item(i));

                // Only filters with names
                if (pFilter.Name.Length > 0 && !htFilters.ContainsKey(pFilter.Name))
                {
                    // Only filter types 0 to 2 are offered.
                    if ((int)pFilter.Type >= 0 && (int)pFilter.Type <= 2)
                    {
                        htFilters.Add(pFilter.Name, pFilter);
                    }
                }
            }

            pMenu = new ToolStripMenuItem(GetString("NewCopy"));

            // The SortedList yields the entries in name order, so the submenu is alphabetical.
            for (int i = 0; i < htFilters.Count; i++)
            {
                pFilter = htFilters[htFilters.Keys[i]];

                switch (pFilter.Type)
                {
                    case FilterTypeEnum.lkFilterTypeDynamic:
                        // Filters with the private policy get the private variant of their type's
                        // icon; for example, a static filter whose policy is Myself shows the
                        // PrivateStatic image.
                        if ((int)PolicyEnum.lkPolicyMyself == pFilter.Policy)
                            nImage = FilterIconEnum.PrivateDynamic;
                        else
                            nImage = FilterIconEnum.Dynamic;
                        break;

                    case FilterTypeEnum.lkFilterTypeStatic:
                        if ((int)PolicyEnum.lkPolicyMyself == pFilter.Policy)
                            nImage = FilterIconEnum.PrivateStatic;
                        else
                            nImage = FilterIconEnum.Static;
                        break;

                    default:
                        nImage = FilterIconEnum.None;
                        break;
                }

                pMenu.DropDownItems.Add(CreateMenuItem(pFilter.Name, nImage, pFilter));
            }

            return pMenu;
        }

        private ToolStripMenuItem CreateMenuItem(string sText, object pTag)
        {
            return CreateMenuItem(sText, FilterIconEnum.None, pTag);
        }

        /// <summary>
        /// Each item shares OnMenuItemClick. The icon enum's integer value is used directly as an
        /// index into ctlFilterImages. An item with an image is what OnMenuItemClick treats as a
        /// filter to copy.
        /// </summary>
        private ToolStripMenuItem CreateMenuItem(string sText, FilterIconEnum nImage, object pTag)
        {
            ToolStripMenuItem pItem = new ToolStripMenuItem(sText);

            pItem.Click += new EventHandler(OnMenuItemClick);

            if (FilterIconEnum.None != nImage)
            {
                pItem.Image = this.ctlFilterImages.Images[(int)nImage];
            }

            pItem.Tag = pTag;

            return pItem;
        }

        /// <summary>
        /// Releases the cached filter and clears the editor text. Calling it when no filter is held
        /// does nothing.
        /// </summary>
        private void DeleteBaseFilter()
        {
            if (null != m_pBaseFilter)
            {
                LimeInterop.Cache.Release(m_pBaseFilter);
                m_pBaseFilter = null;
                beBaseFilter.Text = "";
                // Removing the base filter changes the explorer counts, so they are recalculated.
                UpdateHitCounts();
            }
        }

        private void DeleteLockFilter()
        {
            if (null != m_pLockFilter)
            {
                LimeInterop.Cache.Release(m_pLockFilter);
                m_pLockFilter = null;
                beLockFilter.Text = "";
            }
        }

        /// <summary>
        /// Requires m_pBaseFilter to be non-null; the Edit item is only added to the menu when a
        /// filter exists. The filter dialog works on a scratch copy, so cancelling leaves the held
        /// filter untouched.
        /// </summary>
        private void EditBaseFilter()
        {
            Filter pNewFilter = null;

            pNewFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
            pNewFilter.XML = m_pBaseFilter.XML;

            // The change is applied only if the dialog was accepted and the XML differs when case
            // is ignored. An edit that changes only letter case therefore does not count and
            // triggers no recount.
            if (EditFilter(pNewFilter) &&
                string.Compare(m_pBaseFilter.XML, pNewFilter.XML, true) != 0)
            {
                m_pBaseFilter.XML = pNewFilter.XML;
                beBaseFilter.Text = m_pBaseFilter.Name;
                UpdateHitCounts();
            }
        }

        /// <summary>
        /// Same pattern as EditBaseFilter, for the lock filter and without a recount.
        /// </summary>
        private void EditLockFilter()
        {
            Filter pNewFilter = null;

            pNewFilter = (LDE.Filter)LimeInterop.CreateObject("LDE.Filter");
            pNewFilter.XML = m_pLockFilter.XML;

            if (EditFilter(pNewFilter) &&
                string.Compare(m_pLockFilter.XML, pNewFilter.XML, true) != 0)
            {
                m_pLockFilter.XML = pNewFilter.XML;
                beLockFilter.Text = m_pLockFilter.Name;
            }
        }

        #endregion

        /// <summary>
        /// Returns true for any dialog result other than cancel. The filter's policy is set to
        /// private before the dialog opens, so it is changed even if the user cancels.
        /// </summary>
        private bool EditFilter(Filter pFilter)
        {
            Lime.Dialog pDialog = null;
            bool bRetVal = false;

            pFilter.Policy = Convert.ToInt32(PolicyEnum.lkPolicyMyself, System.Globalization.CultureInfo.InvariantCulture);

            pDialog = (Lime.Dialog)LimeInterop.CreateObject("Lime.Dialog");

            pDialog["Filter"] = pFilter;

            // Ensure that the base class is set.
            pDialog["Class"] = m_pContext.Class;

            // Switches to the normal cursor while the modal dialog is open. If the user accepts,
            // the wait cursor comes back for the work the caller does next.
            LimeInterop.SetDefaultCursor();
            if (Convert.ToInt32(Lime.DialogResultEnum.lkDialogCancel,System.Globalization.CultureInfo.InvariantCulture) != pDialog.Show(Lime.DialogTypeEnum.lkDialogFilter))
            {
                LimeInterop.SetWaitCursor();
                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Applies the enabled states of all visible panels. In any mode other than the zero value,
        /// the filter editors are read-only: the lock filter radio can be clicked but its editor
        /// stays disabled, and both base filter controls are disabled. In the zero mode, each
        /// editor follows its radio button or check box.
        /// </summary>
        private void EnableDisable()
        {
            if (default(ReportModeEnum) != m_nReportMode)
            {
                if (this.panExplorer.Visible)
                {
                    this.cbFilters.Enabled = rbFilter.Checked;
                }

                if (this.panLockFilter.Visible)
                {
                    this.rbLockFilter.Enabled = true;
                    this.beLockFilter.Enabled = false;
                }

                if (this.panBaseFilter.Visible)
                {
                    this.chkBaseFilter.Enabled = false;
                    this.beBaseFilter.Enabled = false;
                }
            }
            else
            {
                if (this.panLockFilter.Visible)
                {
                    this.beLockFilter.Enabled = rbLockFilter.Checked;
                }

                if (this.panBaseFilter.Visible)
                {
                    this.beBaseFilter.Enabled = chkBaseFilter.Checked;
                }
            }

            if (panExplorer.Visible)
            {
                // Explorer options are usable only while the explorer radio button is checked or
                // disabled. Each option needs a positive count, or at least one filter in the
                // list; for example, m_nSelCount 0 disables Selected.
                if (!this.rbExplorer.Enabled || rbExplorer.Checked)
                {
                    this.rbSel.Enabled = m_nSelCount > 0;
                    this.rbAll.Enabled = m_nAllCount > 0;
                    this.rbFilter.Enabled = cbFilters.Items.Count > 0;
                    this.cbFilters.Enabled = rbFilter.Checked;

                }
                else
                {
                    this.rbSel.Enabled = false;
                    this.rbAll.Enabled = false;
                    this.rbFilter.Enabled = false;
                    this.cbFilters.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Localizes each panel's controls with the dialog's type name as the key. For any context
        /// that is not explorer-based, it also fills the context description.
        /// </summary>
        protected override void Localize()
        {
            string sDescription = "";
            int nCount = 0;

            base.Localize();

            AddinLocalizer.Localize(panExplorer.Controls, this.GetType().Name);
            AddinLocalizer.Localize(panContext.Controls, this.GetType().Name);
            AddinLocalizer.Localize(panLockFilter.Controls, this.GetType().Name);
            AddinLocalizer.Localize(panBaseFilter.Controls, this.GetType().Name);

            if (RangeTypeEnum.Explorer != m_pContext.RangeType)
            {
                // A stored context is described by its name. Otherwise the description comes from
                // a live hit count.
                if (m_pContext.Name.Length > 0)
                {
                    // Stored context
                    sDescription = m_pContext.Name;
                }
                else
                {
                    nCount = this.m_pContext.GetHitCount();

                    // A count of zero or less reports an empty context. Range types other than
                    // Filter and Pool leave the description empty, which the fallback below
                    // covers.
                    if (nCount > 0)
                    {
                        switch (this.m_pContext.RangeType)
                        {
                            case RangeTypeEnum.Filter:
                                sDescription = LoadString("ContextFilter", (this.m_pContext.Range as Filter).Name, Format(nCount));
                                break;

                            case RangeTypeEnum.Pool:
                                // The count chooses singular or plural: 1 gives the ContextItem
                                // text and 5 gives ContextItems.
                                if (nCount > 1)
                                {
                                    sDescription = LoadString("ContextItems", Format(nCount));
                                }
                                else
                                {
                                    sDescription = LoadString("ContextItem", Format(nCount));
                                }
                                break;
                        }
                    }
                    else
                    {
                        sDescription = GetString("ContextIsEmpty");
                    }
                }

                if (sDescription.Length == 0)
                {
                    sDescription = GetString("EmptyContextDescription");
                }

                this.lblContext.Text = GetString("lblContext");
                this.lblContextDescription.Text = sDescription;
            }
        }

        /// <summary>
        /// Wired in OnLoad after the check box is first set, so the initial state does not trigger
        /// a recount.
        /// </summary>
        private void OnBaseFilterCheckedStatusChanged(object sender, EventArgs e)
        {
            if (panBaseFilter.Visible)
            {
                UpdateHitCounts();
            }
        }

        /// <summary>
        /// Opens the shared context menu for whichever editor's button was pressed, passing that
        /// editor's current filter, or null when it has none.
        /// </summary>
        private void OnFilterButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (sender == this.beBaseFilter)
            {
                ShowFilterContextMenu(sender as ButtonEdit, this.m_pBaseFilter);
            }
            else if (sender == this.beLockFilter)
            {
                ShowFilterContextMenu(sender as ButtonEdit, this.m_pLockFilter);
            }
        }

        private void OnFilterCheckedStatusChanged(object sender, EventArgs e)
        {
            if (panExplorer.Visible)
            {
                this.cbFilters.Enabled = rbFilter.Checked;
            }
        }

        /// <summary>
        /// The order matters: SetupLayout hides panels before SetupExplorerOptions checks
        /// panExplorer.Visible, and SetupFilterOptions fills m_pBaseFilter before the check box
        /// state is taken from it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            this.SuspendLayout();

            // Gives the context labels the form's background in place of the designer's Info
            // color.
            this.lblContext.BackColor = this.BackColor;
            this.lblContextDescription.BackColor = this.BackColor;

            SetupLayout();
            SetupExplorerOptions();
            SetupFilterOptions();

            this.chkBaseFilter.Checked = (m_pBaseFilter != null);

            this.ResumeLayout();

            // Events
            this.rbExplorer.Click += OnPanelRadioButtonClick;
            // The two radio buttons sit in different panels and have AutoCheck off. The shared
            // handler keeps them mutually exclusive.
            this.rbLockFilter.Click += OnPanelRadioButtonClick;
            this.rbFilter.CheckedChanged += new EventHandler(OnFilterCheckedStatusChanged);
            this.chkBaseFilter.CheckedChanged += new EventHandler(OnBaseFilterCheckedStatusChanged);
            this.beLockFilter.ButtonClick += new ButtonPressedEventHandler(OnFilterButtonClick);
            this.beBaseFilter.ButtonClick += new ButtonPressedEventHandler(OnFilterButtonClick);
            this.cbFilters.SelectedIndexChanged += new EventHandler(OnSelectedFilterChanged);

            // With the Show mode and a lock filter, the dialog is view-only: OK is hidden, Cancel
            // becomes Close, and OnOKClick is never wired, so nothing is written back.
            if (ReportModeEnum.Show == m_nReportMode && m_pContext.HasLockFilter)
            {
                // Read-only
                this.btnOK.Visible = false;
                this.btnCancel.Text = GetString("btnClose");
            }
            else
            {
                // Enable default button
                this.btnOK.Click += OnOKClick;
            }
        }

        /// <summary>
        /// Menu items are told apart by image first: only copy entries carry one. The rest are
        /// matched by comparing their text with the same localized strings used to create them.
        /// m_pFilterContextMenuOwner then chooses between the base and lock variants.
        /// </summary>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem pMenuItem = null;

            try
            {
                LimeInterop.SetWaitCursor();

                pMenuItem = sender as ToolStripMenuItem;
                if (null != pMenuItem)
                {
                    if (null != pMenuItem.Image)
                    {
                        // Click on a filter
                        if (m_pFilterContextMenuOwner == beBaseFilter)
                        {
                            CreateBaseFilter(pMenuItem.Tag as LDE.Filter);
                        }
                        else
                        {
                            CreateLockFilter(pMenuItem.Tag as LDE.Filter);
                        }
                    }
                    else if (GetString("Edit") == pMenuItem.Text)
                    {
                        if (this.m_pFilterContextMenuOwner == this.beBaseFilter)
                        {
                            EditBaseFilter();
                        }
                        else
                        {
                            EditLockFilter();
                        }
                    }
                    else if (GetString("NewFilter") == pMenuItem.Text)
                    {
                        if (this.m_pFilterContextMenuOwner == this.beBaseFilter)
                        {
                            CreateBaseFilter(null);
                        }
                        else
                        {
                            CreateLockFilter(null);
                        }
                    }
                    else if (GetString("Delete") == pMenuItem.Text)
                    {
                        if (this.m_pFilterContextMenuOwner == this.beBaseFilter)
                        {
                            DeleteBaseFilter();
                        }
                        else
                        {
                            DeleteLockFilter();
                        }
                    }
                }

                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Validates the choices first. A ResInfoException sets focus on the offending control, and
        /// the shared error display shows it while the dialog stays open. Only if every check
        /// passes does the method write to the context and close with OK. The designer gives btnOK
        /// no DialogResult, so the result is set here.
        /// </summary>
        private void OnOKClick(object sender, EventArgs e)
        {
            Filter pExplorFilter = null;

            try
            {
                LimeInterop.SetWaitCursor();

                // Choosing the lock filter without one defined is rejected.
                if (panLockFilter.Visible && rbLockFilter.Checked && null == m_pLockFilter)
                {
                    this.beLockFilter.Focus();
                    throw new ResInfoException("Exception.LockFilterIsNull");
                }

                if (this.panExplorer.Visible)
                {
                    // The explorer range is written only while the explorer radio button is
                    // checked or disabled, matching when its options are enabled.
                    if (!this.rbExplorer.Enabled || rbExplorer.Checked)
                    {

                        if (rbSel.Checked)
                        {
                            m_pContext.SetRangeExplorerRange(true);
                        }
                        else if (rbAll.Checked)
                        {
                            m_pContext.SetRangeExplorerRange(false);
                        }
                        else
                        {
                            // If neither Selected nor All is checked, Filter is assumed, and it
                            // needs a filter selected in the list.
                            if (null != cbFilters.SelectedItem)
                            {
                                pExplorFilter = (cbFilters.SelectedItem as FilterComboBoxItem).Filter;
                            }

                            if (null == pExplorFilter)
                            {
                                this.cbFilters.Focus();
                                throw new ResInfoException("Exception.ExplorerFilterIsNull");
                            }

                            m_pContext.SetRangeExplorerRange(pExplorFilter);
                        }
                    }
                }

                if (panLockFilter.Visible)
                {
                    // An unchecked lock filter radio clears the context's lock filter, but only if
                    // the context had one.
                    if (rbLockFilter.Checked)
                    {
                        m_pContext.LockFilter = m_pLockFilter;
                    }
                    else if (m_pContext.HasLockFilter)
                    {
                        m_pContext.LockFilter = null;
                    }
                }

                if (panBaseFilter.Visible)
                {
                    // The base filter is applied only when it is both checked and defined;
                    // otherwise an existing base filter on the context is removed.
                    if (chkBaseFilter.Checked && null != m_pBaseFilter)
                    {
                        m_pContext.BaseFilter = m_pBaseFilter;
                    }
                    else if (m_pContext.HasBaseFilter)
                    {
                        m_pContext.BaseFilter = null;
                    }
                }

                LimeInterop.SetDefaultCursor();

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Acts only when the clicked button was unchecked. For example, clicking an unchecked
        /// rbExplorer checks it and unchecks rbLockFilter. Clicking a button that is already
        /// checked changes nothing.
        /// </summary>
        private void OnPanelRadioButtonClick(object sender, EventArgs e)
        {
            RadioButton pRadio = sender as RadioButton;

            if (null != pRadio && !pRadio.Checked)
            {
                if (this.rbExplorer == pRadio)
                {
                    this.rbExplorer.Checked = !this.rbExplorer.Checked;
                    this.rbLockFilter.Checked = !this.rbExplorer.Checked;
                }
                else if (this.rbLockFilter == sender)
                {
                    this.rbLockFilter.Checked = !this.rbLockFilter.Checked;
                    this.rbExplorer.Checked = !this.rbLockFilter.Checked;
                }

                EnableDisable();
            }
        }

        /// <summary>
        /// DoEvents lets pending messages, such as the cursor change, be handled before the
        /// hit-count queries run.
        /// </summary>
        private void OnSelectedFilterChanged(object sender, EventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();
                Application.DoEvents();
                UpdateHitCounts();
                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// The lock filter takes priority over the explorer when the initial radio button is
        /// chosen. If the context has neither, both stay unchecked. Focus then goes to the control
        /// that matches the active choice.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            if (m_pContext.HasLockFilter)
            {
                rbLockFilter.Checked = true;
                rbExplorer.Checked = false;
            }
            else if (m_pContext.RangeType == RangeTypeEnum.Explorer)
            {
                rbExplorer.Checked = true;
                rbLockFilter.Checked = false;
            }

            EnableDisable();

            if (m_pContext.HasLockFilter)
            {
                if (this.beLockFilter.Enabled)
                {
                    this.beLockFilter.Focus();
                }
                else
                {
                    this.rbLockFilter.Focus();
                }
            }
            else if (m_pContext.RangeType == RangeTypeEnum.Explorer)
            {
                if (rbFilter.Checked)
                {
                    this.rbFilter.Focus();
                }
                else if (rbAll.Checked)
                {
                    this.rbAll.Focus();
                }
                else if (rbSel.Checked)
                {
                    this.rbSel.Focus();
                }
            }

            LimeInterop.SetDefaultCursor();
        }

        /// <summary>
        /// Does nothing unless the context is explorer-based and its panel is visible. It runs
        /// before the combo's SelectedIndexChanged handler is wired, so filling the list does not
        /// trigger recounts.
        /// </summary>
        private void SetupExplorerOptions()
        {
            Filters pFilters = null;
            Filter pSelected = null;
            FilterComboBoxItem oItem = null;

            if (RangeTypeEnum.Explorer != m_pContext.RangeType || !panExplorer.Visible)
            {
                return;
            }

            try
            {
                // Fill list with filters
                pFilters = LimeInterop.Cache.AddRef(m_pContext.GetRangeExplorer().Filters);
                if (0 < pFilters.Count)
                {
                    pSelected = m_pContext.GetRangeExplorerFilter();

                    // Adds every explorer filter to the combo and selects the one whose GUID
                    // matches the context's current explorer filter.
                    for (int i = 1; i <= pFilters.Count; i++)
                    {
                        Filter pFilter = LimeInterop.Cache.AddRef(pFilters.Item(i));

                        oItem = new FilterComboBoxItem(pFilter);
                        this.cbFilters.Items.Add(oItem);

                        if (pFilter.GUID == pSelected.GUID)
                        {
                            this.cbFilters.SelectedItem = oItem;
                        }
                    }

                    // If nothing matched, the first filter is selected, so the Filter option
                    // always has a value when the list is not empty.
                    if (null == this.cbFilters.SelectedItem && this.cbFilters.Items.Count > 0)
                    {
                        this.cbFilters.SelectedIndex = 0;
                    }
                }

                // Counts are taken after the combo selection is set, so the Filter label includes
                // the selected filter's count.
                UpdateHitCounts();

                // Set options
                switch (this.m_pContext.ExplorerRangeType)
                {
                    case ExplorerRangeTypeEnum.Selected:
                        this.rbSel.Checked = true;
                        break;

                    case ExplorerRangeTypeEnum.All:
                        this.rbAll.Checked = true;
                        break;

                    // Any explorer range type other than Selected or All checks the Filter option.
                    default:
                        this.rbFilter.Checked = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Copies the context's current filters into the dialog's fields and editors. The dialog
        /// then works on these fields until OK is clicked.
        /// </summary>
        private void SetupFilterOptions()
        {
            try
            {
                if (m_pContext.HasLockFilter)
                {
                    m_pLockFilter = m_pContext.LockFilter;
                    this.beLockFilter.Text = m_pLockFilter.Name;
                }

                if (m_pContext.HasBaseFilter)
                {
                    m_pBaseFilter = m_pContext.BaseFilter;
                    this.beBaseFilter.Text = m_pBaseFilter.Name;
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Hides the panels that do not apply, moves the remaining ones up by the total height
        /// removed, and shrinks the form by the same amount. With the designer positions (explorer
        /// 12, context 157, lock 239, base 315, OK 390) in the zero mode: nDiff = 239 - 157 = 82,
        /// so the lock filter moves to 157, the base filter to 233, and the form becomes 82 pixels
        /// shorter.
        /// </summary>
        private void SetupLayout()
        {
            int nDiff = 0;
            int nContext = 0;
            int nFilter = 0;
            int nBase = 0;

            if (default(ReportModeEnum) != m_nReportMode)
            {
                if (m_pContext.HasLockFilter)
                {
                    // Don't show Explorer and Context
                    nDiff = this.panLockFilter.Top - this.panExplorer.Top;
                    nFilter = nBase = nDiff;
                    this.panExplorer.Visible = false;
                    this.panContext.Visible = false;
                }
                else
                {
                    // Show either Explorer or Context
                    if (m_pContext.RangeType == RangeTypeEnum.Explorer)
                    {
                        // The context panel is hidden, so the base filter moves up by 315 - 157 =
                        // 158 and sits right below the explorer panel.
                        nDiff = this.panBaseFilter.Top - this.panContext.Top;
                        nBase = nDiff;
                        this.panContext.Visible = false;
                    }
                    else
                    {
                        // The explorer panel is hidden: the context panel moves up by 145, to 12.
                        // The base filter moves up by a further 82, 227 in total, because the lock
                        // filter panel is hidden too.
                        nContext = this.panContext.Top - this.panExplorer.Top;
                        nDiff = nBase = nContext + (this.panLockFilter.Top - this.panContext.Top);
                        this.panExplorer.Visible = false;
                    }

                    this.panLockFilter.Visible = false;
                }

                if (!m_pContext.HasBaseFilter)
                {
                    // Without a base filter, the space from the base panel to the buttons, 390 -
                    // 315 = 75, is also cut from the form. No panel moves for this, because the
                    // base panel is the last one.
                    nDiff += btnOK.Top - panBaseFilter.Top;
                    panBaseFilter.Visible = false;
                }
            }
            else
            {
                // Always show Explorer and LockFilter, hide Context
                nDiff = this.panLockFilter.Top - this.panContext.Top;
                nFilter = nBase = nDiff;
                this.panContext.Visible = false;
            }

            // Move panels
            if (0 < nContext)
            {
                this.panContext.Top -= nContext;
            }

            if (this.panLockFilter.Visible && 0 < nFilter)
            {
                this.panLockFilter.Top -= nFilter;
            }

            if (this.panBaseFilter.Visible && 0 < nBase)
            {
                this.panBaseFilter.Top -= nBase;
            }

            // The buttons are anchored to the bottom, so they follow the shorter form.
            this.Height -= nDiff;
        }

        /// <summary>
        /// Rebuilds the shared menu for one editor: Edit and Delete appear only when that editor
        /// has a filter, while New and the copy submenu are always present. FixToolStrips runs
        /// before Width is read for positioning.
        /// </summary>
        private void ShowFilterContextMenu(ButtonEdit pOwner, Filter pFilter)
        {
            try
            {
                this.m_pFilterContextMenuOwner = pOwner;

                if (null == this.m_pFilterContextMenu)
                {
                    this.m_pFilterContextMenu = new ContextMenuStrip();

                }
                else
                {
                    this.m_pFilterContextMenu.Items.Clear();
                }


                if (null != pFilter)
                {
                    this.m_pFilterContextMenu.Items.Add(CreateMenuItem(GetString("Edit"), pFilter));
                    this.m_pFilterContextMenu.Items.Add(new ToolStripSeparator());
                }

                this.m_pFilterContextMenu.Items.Add(CreateMenuItem(GetString("NewFilter"), pFilter));
                this.m_pFilterContextMenu.Items.Add(CreateFilterDropDownMenu());
                this.m_pFilterContextMenu.Items.Add(new ToolStripSeparator());

                if (null != pFilter)
                {
                    this.m_pFilterContextMenu.Items.Add(CreateMenuItem(GetString("Delete"), pFilter));
                }

                FixToolStrips(this.m_pFilterContextMenu.Items);

                // Aligns the menu's right edge with the editor's right edge, just below it, in the
                // coordinates of the editor's parent panel.
                Point pPoint = new Point(pOwner.Right - this.m_pFilterContextMenu.Width, pOwner.Bottom);
                this.m_pFilterContextMenu.Show(pOwner.Parent, pPoint, ToolStripDropDownDirection.BelowRight);
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        /// <summary>
        /// Recomputes the counts for Selected, All and the chosen explorer filter and writes them
        /// into the radio labels. When the base filter is checked and defined, it narrows every
        /// count. The cached Selected and All counts drive EnableDisable, which is called at the
        /// end.
        /// </summary>
        private void UpdateHitCounts()
        {
            Filter pExplorFilter = null;

            if (null != cbFilters.SelectedItem)
            {
                pExplorFilter = (cbFilters.SelectedItem as FilterComboBoxItem).Filter;
            }

            if (chkBaseFilter.Checked && null != m_pBaseFilter)
            {
                m_nSelCount = m_pContext.GetHitCount(ExplorerRangeTypeEnum.Selected, m_pBaseFilter);
                this.rbSel.Text = LoadString("rbSelCount", Format(m_nSelCount));

                m_nAllCount = m_pContext.GetHitCount(ExplorerRangeTypeEnum.All, m_pBaseFilter);
                this.rbAll.Text = LoadString("rbAllCount", Format(m_nAllCount));

                // The Filter label keeps its previous text while no explorer filter is selected.
                if (null != pExplorFilter)
                {
                    this.rbFilter.Text = LoadString("rbFilterCount", Format(m_pContext.GetHitCount(pExplorFilter, m_pBaseFilter)));
                }
            }
            else
            {
                m_nSelCount = m_pContext.GetHitCount(ExplorerRangeTypeEnum.Selected);
                this.rbSel.Text = LoadString("rbSelCount", Format(m_nSelCount));

                m_nAllCount = m_pContext.GetHitCount(ExplorerRangeTypeEnum.All);
                this.rbAll.Text = LoadString("rbAllCount", Format(m_nAllCount));

                if (null != pExplorFilter)
                {
                    this.rbFilter.Text = LoadString("rbFilterCount", Format(m_pContext.GetHitCount(pExplorFilter)));
                }
            }

            EnableDisable();
        }
    }
}
