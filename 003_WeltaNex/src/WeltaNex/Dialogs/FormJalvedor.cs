/*
 * Runs a two-tab report editor, a pivot grid editor and a chart editor, inside a menu, a toolbar
 * and a three-label status strip. The constructor takes the report from the shared Context and
 * builds a Bricks model plus a BricksEditor over both editor controls; OnLoad hands the model to
 * the editors, trims and wires the tool strips, and starts tracking the report's Modified flag.
 * Menu, toolbar and drop-down events are handled here for a few fixed item names and otherwise
 * forwarded to the BricksEditor through the IBrickEditor reference. The bit field m_nPreviewMode
 * is shared by every preview path: bit 1 means the preview is shown, bit 2 means it is full size.
 * Saving works only in Edit mode and needs a SaveReport subscriber; closing with unsaved edits
 * asks whether to save first.
 */
using Lime;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Interfaces;
using WeltaNex.Reports;
using WeltaNex.Utils;
using WeltaNex.Dialogs.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WeltaNex.Dialogs
{
    /// <summary>
    /// Implements IBricksEditor, and the constructor passes this form to BricksEditor as its host,
    /// so the public enable, remove, check and status-text methods below are what the editors can
    /// call back into.
    /// </summary>
    class FormJalvedor : LimeForm, IBricksEditor
    {
        // Events
        #region Events

        public SaveReportEventHandler SaveReport;

        #endregion

        // Members
        #region Members

        private IBrickEditor m_pActiveEditor;
        /// <summary>
        /// Holds the same object as m_pBricksEditor, reached through IBrickEditor; Requery,
        /// OnTogglePreview and the forwarded menu and toolbar events go through this reference,
        /// while InitializeEditors and TerminateEditors go through the concrete field.
        /// </summary>
        private IBrickEditor m_pBrickEditors;
        /// <summary>
        /// Report model built from the context and report mode; OnLoad subscribes to its requery
        /// events, Save writes it before raising SaveReport, and ResetStatusText reads the data
        /// source of its PivotGridBrick.
        /// </summary>
        private Bricks m_pBricks;
        /// <summary>
        /// Owns both editor controls; initialized in OnLoad and terminated in OnClosed.
        /// </summary>
        private BricksEditor m_pBricksEditor;
        /// <summary>
        /// Shared context that supplies the report, and that the status text reads the lock filter,
        /// name and range from; it is also handed to the data source dialog.
        /// </summary>
        private Context m_pContext;
        /// <summary>
        /// Bit field with values 0 to 3. Example: opening with preview gives 3; ChangePreviewSize
        /// then clears bit 2, giving 1; Preview then clears bit 1, giving 0.
        /// </summary>
        private int m_nPreviewMode = 0;

        /// <summary>
        /// Show hides saving and stores the preview choice on close; Edit turns on the filter link,
        /// Ctrl+S, the page-size note in the status text and the requery before preview.
        /// </summary>
        private ReportModeEnum m_nReportMode = ReportModeEnum.Show;

        /// <summary>
        /// Same report object the context holds; its Modified flag decides whether Save, the save
        /// prompt, Ctrl+S and the save button do anything.
        /// </summary>
        private Report m_pReport;

        #endregion
        // Constructor
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FormJalvedor" /> class.
        /// </summary>
        /// <param name="pContext">Klassen Context som lagrar referenser till alla gemensamma objekt för pivotgridredigeringen.</param>
        /// <param name="nReportMode">Hur rapporten ska visas för användaren.</param>
        /// <param name="bPreview">Sant om rapporten ska visas med förhandsgranskning.</param>
        public FormJalvedor(Context pContext, ReportModeEnum nReportMode, bool bPreview)
        {
            // The context must already carry its report, because the next line reads it and
            // Localize and OnLoad use it without a null check.
            m_pContext = pContext;
            m_pReport = m_pContext.Report;
            m_nReportMode = nReportMode;

            // True sets both bits (1 | 2 = 3), so the preview starts shown and full size; false
            // gives 0, although OnLoad may still add bit 2 from the stored setting.
            m_nPreviewMode = bPreview ? 3 : 0;

            // Must come before the BricksEditor is created, because the two editor controls passed
            // to it are null until InitializeComponent assigns them.
            InitializeComponent();

            // Only created here; the editors receive this model later, in OnLoad.
            m_pBricks = new Bricks(m_pContext, m_nReportMode);

            // Hands over this form as host together with the chart editor and the pivot grid
            // editor controls.
            m_pBricksEditor = new BricksEditor(this, ctlChartEditor, ctlPivotGridEditor);
            // Both fields now refer to one object, so nothing is forwarded to a second editor
            // host.
            m_pBrickEditors = m_pBricksEditor;
        }

        #endregion

        // Properties
        #region Properties

        #region ActiveEditor

        // Hämta den editor som har fokus just nu.
        public IBrickEditor ActiveEditor
        {
            get
            {
                // Resolved from the selected tab on first read only; after that the value cached
                // here or by OnSelectedTabChange on Selecting is returned. If the selected tab has
                // no editor control, or that control is not an IBrickEditor, the result stays null
                // and the lookup is repeated on the next read.
                if (m_pActiveEditor == null)
                {
                    m_pActiveEditor = GetEditorFromTab(ctlEditorTabs.SelectedTab) as IBrickEditor;
                }
                return m_pActiveEditor;
            }
        }

        #endregion
        #region DisplayName

        // Hämta visningsnamnet för Limes strängintepreterare.
        protected override string DisplayName
        {
            get { return "ReportEditor"; }
        }

        #endregion
        #region PreviewMode

        // Hämta förhandsgranskningsflaggan.
        public int PreviewMode
        {
            // Exposes the raw bits (1 preview shown, 2 full size), so a caller gets a value from 0
            // to 3.
            get { return m_nPreviewMode; }
        }

        #endregion
        #endregion

        // Methods
        #region Methods

        #region ActivateEditor

        // Säg åt vyn att aktivera pEditor.  
        /// <summary>
        /// Aktiverar ett editorobjekt.
        /// </summary>
        /// <param name="pEditor">Editorobjekt som ska aktiveras.</param>
        public void ActivateEditor(IBrickEditorInitialize pEditor)
        {
            // Only changes the selected tab; the editor itself is activated by OnSelectedTabChange
            // when the TabControl raises Selecting. A null editor, the editor that is already
            // active, or an editor found on no tab leaves everything unchanged.
            TabPage pTab = null;

            if (pEditor != null && pEditor != this.ActiveEditor)
            {
                pTab = this.GetTabFromEditor(pEditor);
                if (pTab != null && pTab != ctlEditorTabs.SelectedTab)
                {
                    ctlEditorTabs.SelectedTab = pTab;
                }
            }
        }

        #endregion
        #region ChangePreviewSize

        // Växla mellan liten och hel storlek på förhandsgranskningen.
        public void ChangePreviewSize()
        {
            // Flips bit 2 and stores the new state under FullSizePreview, which OnLoad reads back.
            // Example: mode 1 becomes 3 and writes true; mode 3 becomes 1 and writes false.
            if ((m_nPreviewMode & 2) == 2)
            {
                m_nPreviewMode &= ~2;
                Settings.Write("FullSizePreview", false);
            }
            else
            {
                m_nPreviewMode |= 2;
                Settings.Write("FullSizePreview", true);
            }

            // The editors are told to redraw the preview whether or not bit 1 is currently set.
            m_pBrickEditors.OnTogglePreview();
        }

        #endregion
        #region ClosePreview

        // Stäng förhandsgranskningsfönstret, dvs rita ut den redigerande editorn igen.
        public void ClosePreview()
        {
            LimeInterop.SetWaitCursor();

            // Preview flips bit 1, so with the preview showing this clears it and switches the
            // editors back to their editing view; the wait cursor covers the switch.
            this.Preview();

            LimeInterop.SetDefaultCursor();
        }

        #endregion
        #region ConnectMenuItems

        /// <summary>
        /// Koppla ihop menyn med lokala eventmetoder.
        /// </summary>
        private void ConnectMenuItems()
        {
            // Wires two levels: every top-level item gets DropDownOpened, and each direct child
            // that is a ToolStripMenuItem gets Click and DropDownOpened, while separators drop out
            // through the as-cast. The outer loop casts every top-level item to ToolStripMenuItem,
            // so another item type there throws InvalidCastException. Runs once from
            // LoadToolStrips; a second call would subscribe the handlers again and fire each
            // twice.
            ToolStripMenuItem sub = null;

            // Hämta huvudmenyns alla huvudmenyalternativ (undermenyalternativen).
            foreach (ToolStripMenuItem item in this.mnuMainMenu.Items)
            {
                // Koppla itemets händelser till metoder i modulen.
                item.DropDownOpened += OnMenuDropDown;

                // Hämta alla alternativ i varje huvudmenyalternativ.
                foreach (ToolStripItem subItem in item.DropDownItems)
                {
                    sub = subItem as ToolStripMenuItem;
                    if (sub != null)
                    {
                        sub.Click += OnMenuItemClick;
                        sub.DropDownOpened += OnMenuItemDropDown;
                    }
                }
            }
        }

        #endregion
        #region ConnectStatusBarItems

        // Koppla ihop status baren med lokala metoder.
        private void ConnectStatusBarItems()
        {
            // Only in Edit mode does the filter label become a clickable link that opens the
            // filter dialog; in other modes it stays a plain label.
            if (m_nReportMode == ReportModeEnum.Edit)
            {
                this.lblStatusFilter.IsLink = true;
                this.lblStatusFilter.Click += new EventHandler(OnStatusFilterClick);
            }

        }


        #endregion

        #region ConnectToolbarItems

        // Koppla ihop toolstriptoolbaren med lokala metoder.
        private void ConnectToolbarItems()
        {
            // Split buttons get both a click handler and a drop-down handler, drop-down buttons
            // only the drop-down handler, plain buttons only the click handler, and separators or
            // other item types get nothing.
            foreach (ToolStripItem item in tbrTools.Items)
            {
                if (item is ToolStripSplitButton)
                {
                    ((item as ToolStripSplitButton)).ButtonClick += new EventHandler(OnToolbarButtonClick);
                    ((item as ToolStripSplitButton)).DropDownOpened += new EventHandler(OnToolbarButtonItemDropDown);
                    continue;
                }
                else if (item is ToolStripDropDownButton)
                {
                    ((item as ToolStripDropDownButton)).DropDownOpened += new EventHandler(OnToolbarButtonItemDropDown);
                    continue;
                }
                else if (item is ToolStripButton)
                {
                    ((item as ToolStripButton)).Click += new EventHandler(this.OnToolbarButtonClick);
                    continue;
                }
            }
        }

        #endregion
        #region EditDataSource

        // Redigera datakällan för rapporten.
        private void EditDataSource()
        {
            // The dialog gets the shared context and the report mode; on OK a Force refresh
            // reloads the data through the editors, and any other result leaves the data as it
            // was.
            DataSourceDlg pDlg = new DataSourceDlg(m_pContext, m_nReportMode);

            // Redigera datakällan i dialogrutan, och kontrollera sedan om använaren klickade OK.
            if (pDlg.ShowDialog(this) == DialogResult.OK)
            {
                // Ladda om datan i pivotgridden.
                LimeInterop.SetWaitCursor();

                this.RefreshData(DataRefreshModeEnum.Force);
                LimeInterop.SetDefaultCursor();
            }
        }
        #endregion
        #region EnableDisableMenuItem

        // Disabla ett undermenyalternativ.
        public void EnableDisableMenuItem(string sMenu, string sItem, bool bEnable)
        {
            // Silently does nothing when the item is not found, which includes any request under
            // the btnFile or btnData keys because GetMenuItem returns null for those.
            ToolStripItem pItem = this.GetMenuItem(sMenu, sItem);
            if (pItem != null)
            {
                pItem.Enabled = bEnable;
            }
        }
        #endregion
        #region EnableDisableToolbarButton

        // Disabla en toolstripknapp.
        public void EnableDisableToolbarButton(string sButton, bool bEnable)
        {
            // Does nothing when no toolbar item has that name, for example the save button after
            // LoadToolStrips removed it in Show mode.
            ToolStripItem pItem = this.GetToolbarButton(sButton);
            if (pItem != null)
            {
                pItem.Enabled = bEnable;
            }
        }
        #endregion
        #region GetEditorFromTab

        /// <summary>
        /// Hämta referensen till editorn på en tab.
        /// </summary>
        /// <param name="pTab"></param>
        /// <returns></returns>
        private IBrickEditorInitialize GetEditorFromTab(TabPage pTab)
        {
            // Returns the first direct child control of the tab that implements
            // IBrickEditorInitialize; nested controls are not searched, and a null tab or a tab
            // with no such child yields null.
            if (pTab != null)
            {
                foreach (Control pChild in pTab.Controls)
                {
                    if (pChild is IBrickEditorInitialize)
                    {
                        return pChild as IBrickEditorInitialize;
                    }
                }
            }
            return null;
        }
        #endregion
        #region GetMenuItem

        // Hämta ett undermenyalternativ med Text, från en huvudmeny med MenuKey.
        public ToolStripMenuItem GetMenuItem(string sMenu, string sItem)
        {
            // Looks items up by their Name key rather than their shown text, which Localize
            // rewrites. Example: ("mnuFile", "mnuFileSave") returns the save item, unless
            // LoadToolStrips removed it in Show mode.
            ToolStripMenuItem pMenu = null;
            ToolStripMenuItem pItem = null;

            // The keys btnfile and btndata, matched in any letter case, return null without
            // searching the menu; a null sMenu throws here at ToLower.
            switch (sMenu.ToLower())
            {
                case "btnfile":
                case "btndata":
                    return pItem;
            }

            if (mnuMainMenu.Items.ContainsKey(sMenu))
            {
                pMenu = mnuMainMenu.Items[sMenu] as ToolStripMenuItem;
                if (pMenu != null && pMenu.DropDownItems.ContainsKey(sItem))
                {
                    pItem = pMenu.DropDownItems[sItem] as ToolStripMenuItem;
                }
            }
            // Null when the top-level key is missing, the item under it is missing, or either one
            // is not a ToolStripMenuItem.
            return pItem;
        }
        #endregion
        #region GetTabFromEditor

        /// <summary>
        /// Hämta tabben som innehåller editorerns kontroll.
        /// </summary>
        /// <param name="pEditor"></param>
        private TabPage GetTabFromEditor(IBrickEditorInitialize pEditor)
        {
            // Linear scan over the tabs using the same direct-child lookup, matching by reference;
            // the first tab whose editor is the given object wins.
            if (pEditor != null)
            {
                foreach (TabPage pTab in ctlEditorTabs.TabPages)
                {
                    if (this.GetEditorFromTab(pTab) == pEditor)
                    {
                        return pTab;
                    }
                }
            }
            return null;
        }
        #endregion
        #region GetToolbarButton

        // Hämta en toolstripknapp med namn sButton från den aktuella toolstriptoolbaren.
        public ToolStripItem GetToolbarButton(string sButton)
        {
            // Lookup by Name key; null when no item has that name.
            ToolStripItem pButton = null;
            if (this.tbrTools.Items.ContainsKey(sButton))
            {
                pButton = tbrTools.Items[sButton];
            }
            return pButton;
        }
        #endregion
        #region LoadToolStrips

        // Ladda innehållet i menyn.
        private void LoadToolStrips()
        {
            // Ta bort dialogspecifika menyalternativ.
            if (ReportModeEnum.Show == m_nReportMode)
            {
                // With both save entries gone in Show mode, the later checks for btnFileSave find
                // nothing, so the modified-status handler never touches a button.
                this.mnuFile.DropDownItems.RemoveByKey("mnuFileSave");
                this.tbrTools.Items.RemoveByKey("btnFileSave");
            }

            // Ta bort debugmenyalternativen.
            this.mnuMainMenu.Items.Remove(this.mnuDebug);

            // Ta bort och dölj alla alternativ som ska fixas och som finns med i manifestet.
            this.FixToolStrips(mnuMainMenu);
            // The main menu and the toolbar both pass through FixToolStrips before the emptiness
            // check below, so that check sees what it left.
            this.FixToolStrips(tbrTools.Items);

            // Ta bort toolbaren om den är helt tom.
            if (this.tbrTools.Items.Count == 0)
            {
                // A toolbar with nothing left is taken out of the top panel entirely, leaving only
                // the menu there.
                this.ctlToolStrips.TopToolStripPanel.Controls.Remove(this.tbrTools);
            }

            // The panel's own layout gives it the height of its rows (the menu, then the toolbar);
            // sized automatically, Mono fits both strips in one row's height and hides the toolbar.
            this.ctlToolStrips.TopToolStripPanel.AutoSize = false;

            // Disabla knappen för spara i läge EditReport.
            if (this.tbrTools.Items.ContainsKey("btnFileSave"))
            {
                // The save button starts disabled; OnReportModifiedStatusChanged enables it once
                // the report reports a change.
                this.tbrTools.Items["btnFileSave"].Enabled = false;
            }

            // Koppla ihop menyn med lokala metoder.
            this.ConnectMenuItems();

            // Koppla ihop toolbaren med lokala metoder.
            this.ConnectToolbarItems();

            // Koppla ihop statusbaren med lokala metoder.
            this.ConnectStatusBarItems();

            // Koppla ihop förhandsgranskningsknappen med förhandsgranskningsflaggan.
            btnFilePreview.Checked = ((m_nPreviewMode & 1) == 1);
        }
        #endregion

        #region Localize

        /// <summary>
        /// Den rutin som gör ett anrop till Limes "översätt"funktion. 
        /// </summary>
        protected override void Localize()
        {
            // The base class runs first; the status labels are then cleared and set again here so
            // the base pass does not leave them with text.
            base.Localize();

            lblStatusHelp.Text = "";
            lblStatusHelp.ToolTipText = "";

            lblStatusData.Text = "";
            lblStatusData.ToolTipText = "";

            // The filter label's text and tooltip come from the add-in's own string table and not
            // from the form's resources.
            lblStatusFilter.Text = AddinLocalizer.LoadString("Status.Filter");
            lblStatusFilter.ToolTipText = AddinLocalizer.LoadString("Status.FilterToolTip");

            // Texter från meny och toolbar.
            this.Localize(mnuMainMenu.Items, this.GetType().Name);
            // The form's type name is the owner key for every menu and toolbar lookup, so the
            // design-time Text values act as the resource keys.
            this.Localize(tbrTools.Items, this.GetType().Name);

            // Texter från tabbarna.
            foreach (TabPage pTab in ctlEditorTabs.TabPages)
            {
                // Tab captions are looked up by tab Name (ctlTabPivotGrid, ctlTabCharts), not by
                // their design-time text.
                pTab.Text = AddinLocalizer.GetString(pTab.Name, this.GetType().Name);
            }

            lblStatusHelp.Text = "";

            // Formuläret.
            switch (m_nReportMode)
            {
                case ReportModeEnum.Edit:
                    // Edit mode uses the EditCaption format and every other mode the Caption
                    // format; both are filled with the report name and the add-in name, so the
                    // report must exist when this runs.
                    this.Text = this.LoadString("EditCaption", m_pReport.Name, AddinLocalizer.LoadString("Addin.Name"));
                    break;

                default:
                    this.Text = this.LoadString("Caption", m_pReport.Name, AddinLocalizer.LoadString("Addin.Name"));
                    break;
            }

        }

        /// <summary>
        /// Översätt alla alternativ i en meny och alla undermenyalternativ. 
        /// </summary>
        /// <param name="pItems">Samlingen med ToolStripItems.</param>
        /// <param name="sOwnerTypeName">Namnet på forumläret menyn tillhör.</param>
        protected void Localize(ToolStripItemCollection pItems, string sOwnerTypeName)
        {
            // Walks the tree depth first: separators are skipped, an item with empty text is not
            // translated but its children are still visited, and only menu items and drop-down
            // buttons are descended into.
            foreach (ToolStripItem pToolStripItem in pItems)
            {
                if (!(pToolStripItem is ToolStripSeparator))
                {
                    if (pToolStripItem.Text.Length > 0)
                    {
                        this.Localize(pToolStripItem, sOwnerTypeName);
                    }

                    // Undermenyalternativ.
                    if (pToolStripItem is ToolStripMenuItem)
                    {
                        ToolStripMenuItem pMenuItem = pToolStripItem as ToolStripMenuItem;
                        if (pMenuItem.DropDownItems.Count > 0)
                        {
                            this.Localize(pMenuItem.DropDownItems, sOwnerTypeName);
                        }
                    }

                    else if (pToolStripItem is ToolStripDropDownButton)
                    {
                        ToolStripDropDownButton pToolStripDropDownButton = pToolStripItem as ToolStripDropDownButton;
                        if (pToolStripDropDownButton.DropDownItems.Count > 0)
                        {
                            this.Localize(pToolStripDropDownButton.DropDownItems, sOwnerTypeName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Översätt ett enkelt undermenyalternativ via Limes översätt funktioner.
        /// </summary>
        /// <param name="pItem">Itemet som ska översättas.</param>
        /// <param name="sOwnerTypeName">Namnet på forumläret menyalternativet tillhör.</param>
        protected void Localize(ToolStripItem pItem, string sOwnerTypeName)
        {
            // The item's current Text is the lookup key (for example FileSave); it is replaced
            // only when the lookup returns something different.
            string sText = "";
            string sTipText = "";

            try
            {
                sText = AddinLocalizer.GetString(pItem.Text, sOwnerTypeName);
                if (sText != pItem.Text)
                {
                    pItem.Text = sText;
                }

                // Tooltips are translated only when AutoToolTip is off, since with it on the
                // tooltip follows Text; the designer switches it off on the toolbar buttons and
                // gives them keys such as FileSaveToolTip.
                if (!pItem.AutoToolTip)
                {
                    if (pItem.ToolTipText != null && pItem.ToolTipText.Length > 0)
                    {
                        sTipText = AddinLocalizer.GetString(pItem.ToolTipText, sOwnerTypeName);
                        if (sTipText != pItem.ToolTipText)
                        {
                            pItem.ToolTipText = sTipText;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the surrounding loop goes on with the next item.
                Jalvedor.DebugPrint(ex);
            }
        }

        #endregion

        #region OnAfterRequery

        /// <summary>
        /// Ändra statusbarens text efter omladdning av pivotgriden.
        /// </summary>
        /// <param name="sender">Vyobjektet som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnAfterRequery(object sender, EventArgs e)
        {
            // Runs after each requery of the bricks and rebuilds both status texts from the new
            // data counts.
            ResetStatusText();
        }

        #endregion
        #region OnBeforeRequery

        /// <summary>
        /// Kalla statusbaren för att invänta omladdning av pivotgriden.
        /// </summary>
        /// <param name="sender">Vyobjektet som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnBeforeRequery(object sender, EventArgs e)
        {
            // Shows the requery message and clears the row count until OnAfterRequery fills it in
            // again.
            this.lblStatusHelp.Text = this.GetString("StatusRequery");
            this.lblStatusData.Text = "";
        }

        #endregion
        #region OnClosed

        /// <summary>
        /// Stäng ned förhandsgranskningsfönstret och alla editorer som använder DevExpress pivotgridkontroll. 
        /// </summary>
        /// <param name="e">EventArgs med eventdatan.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Shuts the editors down before the base class finishes closing the form.
            m_pBricksEditor.TerminateEditors();

            base.OnClosed(e);
        }
        #endregion
        #region OnClosing

        /// <summary>
        /// Fråga användare om ändringar ska sparas, om läget är redigera rapport. 
        /// </summary>
        /// <param name="e">EventArgs med eventdatan för stängningen.</param>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();

                // The prompt appears only outside Show mode, with unsaved changes, and when the
                // form is not closing with DialogResult OK.
                if (m_nReportMode != ReportModeEnum.Show
                    && m_pReport.Modified && DialogResult != DialogResult.OK)
                {
                    // Cancel is set before asking, so a Cancel answer or a dismissed box keeps the
                    // form open; Yes saves and allows the close, No discards. If Save throws,
                    // Cancel stays true, the catch shows the error and the form stays open.
                    e.Cancel = true;

                    switch (AddinLocalizer.MessageBox(AddinLocalizer.LoadString("Query.SaveChanges"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            this.Save();
                            e.Cancel = false;
                            break;

                        case DialogResult.No:
                            e.Cancel = false;
                            break;
                    }
                }

                // Skriv ner inställningen för förhandsgranskning innan formuläret stängs.
                if (ReportModeEnum.Show == m_nReportMode)
                {
                    // Only Show mode stores whether the preview was showing (bit 1) under
                    // ShowWithPreview, through a fresh AddinSettings instance rather than the
                    // Settings store used for FullSizePreview.
                    AddinSettings pSettings = new AddinSettings();
                    pSettings.Write("ShowWithPreview", (m_nPreviewMode & 1) == 1);
                }

                // Runs after Cancel is decided, so the form's Closing subscribers see the final
                // value.
                base.OnClosing(e);
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            // Outside the try block, so the default cursor comes back on both the normal and the
            // failing path.
            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region OnKeyDown

        /// <summary>
        /// Fånga snabbtangenterna CTRL + S, och reagera i rapporten genom att spara förändringarna.
        /// </summary>
        /// <param name="e">Data om vilka snabbtangenter som tryckts in.s</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                // The base handler runs first; when something there marks the key as handled, no
                // save happens. KeyPreview, set in OnLoad, lets the form see the keys before the
                // focused editor does.
                base.OnKeyDown(e);
                if (!e.Handled)
                {
                    // Begära förändringarna i rapporten (spara).
                    if (m_pReport.Modified && m_nReportMode == ReportModeEnum.Edit)
                    {
                        // Ctrl+S saves only in Edit mode with a modified report; Save repeats both
                        // checks itself.
                        if (e.Control && Keys.S == e.KeyCode)
                        {
                            LimeInterop.SetWaitCursor();

                            this.Save();

                            LimeInterop.SetDefaultCursor();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
        }

        #endregion
        #region OnLoad

        // Ladda menyerna.
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Runs the base load, which raises Load, before the editors are set up.
                base.OnLoad(e);

                this.SuspendLayout();

                // Visa export xls och export rtf knappen beroende på rapporttyp.
                if (mnuFile != null && mnuFile.DropDownItems.Contains(mnuFileSaveAs))
                {
                    // Save As is removed when export is not enabled for this report; the menu
                    // drop-down never brings it back.
                    if (!Jalvedor.IsExportEnabled(m_pReport))
                    {
                        mnuFile.DropDownItems.Remove(mnuFileSaveAs);
                    }
                }

                // Kontrollera förhandsgranskningsflaggan.
                if ((m_nPreviewMode & 2) != 2)
                {
                    // Adds bit 2 from the stored setting unless the constructor already set it.
                    // Example: opening without preview gives 0, and a stored true makes it 2, so
                    // the preview stays hidden but will open full size.
                    if (Settings.Read("FullSizePreview", false))
                    {
                        m_nPreviewMode |= 2;
                    }
                }

                // Förbered vyn inför rendering.
                m_pBricks.AfterRequery += new EventHandler(OnAfterRequery);
                // Subscribed before the editors are initialized, so requeries raised from here on
                // already update the status bar.
                m_pBricks.BeforeRequery += new EventHandler(OnBeforeRequery);

                // Första gången man öppnar en editor läses brickets egenskaper in.
                m_pBricksEditor.InitializeEditors(m_pBricks, (m_nPreviewMode & 1) == 1);

                // Koppla ihop menydelen med editorfönstret.
                LoadToolStrips();

                // Kontrollera om reporten har några ändringar som måste sparas.
                if (m_pReport.Modified)
                {
                    // Clears any Modified flag left by the loading steps above, and does it before
                    // the handler below is attached, so the form starts unchanged with saving
                    // disabled.
                    m_pReport.Modified = false;
                }
                // Koppla eventhanteraren till ändringar i reportobjektet.
                m_pReport.ModifiedStatusChanged += new EventHandler(OnReportModifiedStatusChanged);

                // Lets OnKeyDown see Ctrl+S while a child control has focus.
                this.KeyPreview = true;

                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                // A failure is shown to the user and the form stays open, possibly with some
                // wiring done and the rest not.
                AddinLocalizer.ShowError(ex);
            }
        }
        #endregion
        #region OnMenuDropDown

        /// <summary>
        /// Ändra huvudmenyalternativens status i samband med att undermenyalternativen visas.
        /// </summary>
        /// <param name="sender">Referens till huvudmenyalternativet som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnMenuDropDown(object sender, EventArgs e)
        {
            ToolStripMenuItem menuStripItem = null;

            try
            {
                LimeInterop.SetWaitCursor();

                menuStripItem = sender as ToolStripMenuItem;
                if (menuStripItem != null)
                {
                    // The File menu is handled here and is not forwarded to the editors; every
                    // other top-level menu is forwarded and then filtered.
                    switch (menuStripItem.Name)
                    {
                        case "mnuFile":
                            // Save is enabled only while the report is modified, and the preview
                            // entry's check mirrors bit 1.
                            mnuFileSave.Enabled = m_pReport.Modified;
                            mnuFilePreview.Checked = ((m_nPreviewMode & 1) == 1);
                            break;

                        // The editors adjust the menu first, and FixToolStrips then runs over the
                        // result, so items the editors changed still pass through it.
                        default:
                            // Anropa fönstret för att skicka dropmenyevenet till exempelvis
                            // Diagrameditorn eller Pivotgrideditorn.
                            m_pBrickEditors.OnMenuDropDown(menuStripItem);

                            // Ladda om Diagrammeny och Pivotgridmeny så att schemat ändras på den ordningsmeny''
                            // som döljs resp. visas.
                            if (menuStripItem.DropDownItems.Count > 0)
                            {
                                this.FixToolStrips(menuStripItem.DropDownItems);
                            }

                            if ("mnuEdit" == menuStripItem.Name)
                            {
                                // Set after the editors and FixToolStrips have run, so the data
                                // source entry is enabled every time the Edit menu opens.
                                mnuEditDataSource.Enabled = true;
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }

            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region OnMenuItemClick

        /// <summary>
        /// Fånga klickningar på huvud och undermenyalternativen av typen ToolStripMenuItem. 
        /// </summary>
        /// <param name="sender">Referens till undermenyalternativet som utgjorde snurran för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem pItem = null;

            try
            {
                LimeInterop.SetWaitCursor();
                // Pumps pending messages so the menu closes and the wait cursor shows before any
                // long work; other queued input is processed too.
                System.Windows.Forms.Application.DoEvents();

                pItem = sender as ToolStripMenuItem;
                if (pItem != null)
                {
                    // Four names are handled here; every other name, mnuFilePrint among them, goes
                    // to the editors.
                    switch (pItem.Name)
                    {
                        case "mnuFileSave":
                            Save();
                            break;

                        case "mnuFilePreview":
                            this.Preview();
                            break;

                        case "mnuFileExit":
                            // Closing goes through OnClosing, so unsaved edits still trigger the
                            // save prompt.
                            this.Close();
                            break;

                        case "mnuEditDataSource":
                            this.EditDataSource();
                            break;

                        default:
                            // Anropa undersidan för att eventuell vidare behandling görs.
                            m_pBrickEditors.OnMenuItemClick(pItem);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }

            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region OnMenuItemDropDown

        /// <summary>
        /// Handles a second-level item opening its own submenu: the editors adjust it first, and
        /// FixToolStrips then runs over its items.
        /// </summary>
        private void OnMenuItemDropDown(object sender, EventArgs e)
        {
            ToolStripMenuItem pItem = null;

            try
            {
                LimeInterop.SetWaitCursor();

                pItem = sender as ToolStripMenuItem;
                if (pItem != null)
                {
                    m_pBrickEditors.OnMenuItemDropDown(pItem);

                    // Ladda om Diagrammeny och Pivotgridmeny så att schemat ändras på den ordningsmeny''
                    // som döljs resp. visas.
                    if (pItem.DropDownItems.Count > 0)
                    {
                        this.FixToolStrips(pItem.DropDownItems);
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region OnReportModifiedStatusChanged

        /// <summary>
        /// Hantera att rapporten har förändrats eller att informationen i rapporten har sparats. 
        /// </summary>
        /// <param name="sender">Rapportobjektet som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnReportModifiedStatusChanged(object sender, EventArgs e)
        {
            // Only the toolbar button is updated here; the menu's save entry is set each time the
            // File menu opens.
            if (this.tbrTools.Items.ContainsKey("btnFileSave"))
            {
                this.tbrTools.Items["btnFileSave"].Enabled = m_pReport.Modified;
            }
        }
        #endregion
        #region OnSaveStrings

        private void OnSaveStrings(object sender, EventArgs e)
        {
        }
        #endregion
        #region OnSelectedTabChange

        /// <summary>
        /// Hantera byte av tabb.
        /// </summary>
        /// <param name="sender">Tabben som utgjorde källan för eventet.</param>
        /// <param name="e">Eventets data.</param>
        private void OnSelectedTabChange(object sender, TabControlCancelEventArgs e)
        {
            // Wired to both Selecting and Deselecting, so one tab switch calls this twice: first
            // for the old tab, which sets the wait cursor and deactivates it, then for the new
            // one, which caches and activates its editor and resets the cursor. A tab with no
            // editor control is ignored, and the switch is never cancelled here.
            IBrickEditorInitialize pEditor = null;

            try
            {
                // Få referenser till fönstret de eventen berör.
                pEditor = GetEditorFromTab(e.TabPage);
                if (pEditor != null)
                {
                    switch (e.Action)
                    {
                        case TabControlAction.Selecting:
                            // This cache is what ActiveEditor and Print return afterwards.
                            this.m_pActiveEditor = pEditor as IBrickEditor;
                            pEditor.ActivateEditor();
                            LimeInterop.SetDefaultCursor();
                            break;

                        case TabControlAction.Deselecting:
                            LimeInterop.SetWaitCursor();
                            pEditor.DeactivateEditor();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }

        }
        #endregion
        #region OnSizeChanged

        /// <summary>
        /// Ändra storleken på statusbaren och dockningskontrollen.
        /// </summary>
        /// <param name="e">EventArgs med eventdatan.</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Runs the base handler before the strips container and status labels are resized.
            base.OnSizeChanged(e);

            // Sätt storleken på dockningskontrollen.
            if (ctlToolStrips != null)
            {
                // Anropa Handlegettern för att hindra exception, om formuläret inte är visat.
                IntPtr nHandle = ctlToolStrips.Handle;

                ctlToolStrips.Size = new System.Drawing.Size(ClientSize.Width, ClientSize.Height);
            }
            // Status label widths are shared out again on every resize, since the help label takes
            // whatever width is left.
            ResizeStatusbarItems();
        }
        #endregion
        #region OnShown

        /// <summary>
        /// När formuläret har visat sig.
        /// </summary>
        /// <param name="e">EventArgs med eventdatan.</param>
        protected override void OnShown(EventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();

                base.OnShown(e);

                // Resized once the form is on screen, when the status strip has its real width.
                ResizeStatusbarItems();

                // Lets the form paint before the editor activation, which may take a while.
                System.Windows.Forms.Application.DoEvents();

                // The pivot grid tab is selected at start and the TabControl raises Selecting only
                // when the selection changes, so that editor is activated here directly.
                ctlPivotGridEditor.ActivateEditor();

                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                // Failures here are only logged and not shown to the user.
                Jalvedor.DebugPrint(ex);
            }
        }
        #endregion    
        #region OnStatusFilterClick

        // Alla sorters filter kan visas upp.
        private void OnStatusFilterClick(object sender, EventArgs e)
        {
            // Every COM object created through refs is released in the finally block, whatever the
            // outcome.
            ComReferences refs = new ComReferences();
            LDE.Filter pFilter = null;

            try
            {
                LimeInterop.SetWaitCursor();

                pFilter = refs.CreateObject("LDE.Filter") as LDE.Filter;
                // The dialog starts from the report's stored base filter.
                pFilter.XML = m_pReport.BaseFilterXml;

                Lime.Dialog pDlg = refs.CreateObject("Lime.Dialog") as Lime.Dialog;
                pDlg["Filter"] = pFilter;

                // Klassen som styr reporten som är öppen i formuläret.
                pDlg["Class"] = m_pReport.GetClass();

                // The normal cursor is restored before the modal dialog so the user does not see a
                // wait cursor while editing.
                LimeInterop.SetDefaultCursor();

                // Any result other than cancel stores the edited filter XML on the report and
                // reloads with a Default refresh.
                if (pDlg.Show(DialogTypeEnum.lkDialogFilter) != (short)DialogResultEnum.lkDialogCancel)
                {
                    LimeInterop.SetWaitCursor();

                    // Spara och ladda om all data.
                    m_pReport.BaseFilterXml = pFilter.XML;
                    RefreshData(DataRefreshModeEnum.Default);
                }

                // Ändra markör.
                LimeInterop.SetDefaultCursor();
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            finally
            {
                refs.Terminate();
            }


        }
        #endregion
        #region OnToolbarButtonClick

        /// <summary>
        /// Fånga klickningar på knapperna i toolstriptoolbaren.
        /// </summary>
        /// <param name="sender">Referens till knappen som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnToolbarButtonClick(object sender, EventArgs e)
        {
            ToolStripItem pItem = null;

            try
            {
                LimeInterop.SetWaitCursor();

                pItem = sender as ToolStripItem;
                if (pItem != null)
                {
                    // The refresh button asks for ForceFull, the data source dialog for Force, the
                    // filter link for Default and preview in Edit mode for Full; every name not
                    // listed, btnFilePrint among them, goes to the editors.
                    switch (pItem.Name)
                    {
                        case "btnFilePreview":
                            Preview();
                            break;

                        case "btnFileSave":
                            Save();
                            break;

                        // Begära omladdning av datan i pivotgriden.
                        case "btnDataRefresh":
                            RefreshData(DataRefreshModeEnum.ForceFull);
                            break;

                        // Skicka anropet vidare till underobjektet.
                        default:
                            // Berätta för pivotgriden (alt. diagrammet, och att knappen
                            // har blivit nedtryckt.
                            m_pBrickEditors.OnToolbarButtonClick(pItem);

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region OnToolbarButtonItemDropDown

        /// <summary>
        /// Hantera att undermenyalternativen i toolbarknapparna visas.
        /// </summary>
        /// <param name="sender">Referens till knappen som utgjorde källan för eventet.</param>
        /// <param name="e">EventArgs med eventdatan.</param>
        private void OnToolbarButtonItemDropDown(object sender, EventArgs e)
        {
            try
            {
                LimeInterop.SetWaitCursor();

                System.Windows.Forms.ToolStripItemCollection pDropItems = null;
                // Only split and drop-down buttons carry items; for any other sender the list
                // stays null and nothing is forwarded.
                if (sender is ToolStripSplitButton)
                {
                    pDropItems = (sender as ToolStripSplitButton).DropDownItems;
                }
                else if (sender is System.Windows.Forms.ToolStripDropDownButton)
                {
                    pDropItems = (sender as System.Windows.Forms.ToolStripDropDownButton).DropDownItems;
                }

                if (pDropItems != null)
                {
                    // The editors get the button itself, and FixToolStrips then runs over its
                    // items when there are any.
                    m_pBrickEditors.OnToolbarButtonItemsDropDown(sender as System.Windows.Forms.ToolStripItem);

                    // Ladda om Diagrammeny och Pivotgridmeny så att schemat ändras på den ordningsmeny''
                    // som döljs resp. visas.
                    if (pDropItems.Count > 0)
                    {
                        this.FixToolStrips(pDropItems);
                    }
                }
            }
            catch (Exception ex)
            {
                AddinLocalizer.ShowError(ex);
            }
            LimeInterop.SetDefaultCursor();
        }
        #endregion
        #region Preview

        // Växla förhandsgranskningsläget.
        private void Preview()
        {
            // Exceptions are not caught here; the menu or toolbar handler that called this shows
            // them, while the finally block still restores the status text.
            try
            {
                // Bitflaggan 1 avgör om förhandsgranskningen visas.
                if ((m_nPreviewMode & 1) == 1)
                {
                    m_nPreviewMode &= ~1;
                }
                else
                {
                    m_nPreviewMode |= 1;
                }

                // Styr hur förhandsgranskningsknappen visas som checkad eller utan check.
                btnFilePreview.Checked = ((m_nPreviewMode & 1) == 1);

                // The button's check state, updated just above, decides which branch runs.
                if (btnFilePreview.Checked)
                {
                    this.SetStatusText("Förbereder förhandsgranskning");

                    // Det är mycket felmedelandena kommer, om en redigerar i pivotgridden.
                    // Stäng av redigeringsläget innan förhandsgranskningen.
                    if (m_nReportMode == ReportModeEnum.Edit)
                    {
                        // Only Edit mode runs a Full requery before the preview opens; Show mode
                        // switches straight away.
                        m_pBrickEditors.Requery(DataRefreshModeEnum.Full);
                    }
                }
                else
                {
                    this.SetStatusText("Stänger förhandsgranskning");
                }
                // Byt vy i BricksEditorn från redigeringsfönstret.
                m_pBrickEditors.OnTogglePreview();
            }
            finally
            {
                ResetStatusText();
            }
        }
        #endregion
        #region Print

        // Skriv ut innehåll.
        private void Print()
        {
            // Reading ActiveEditor also fills m_pActiveEditor, so the field read below is not null
            // once this check passes.
            if (ActiveEditor != null)
            {
                // A fresh preview control is built over the active editor's brick, activated and
                // printed, apart from the preview shown in the form.
                PreviewControl printControl = new PreviewControl();

                printControl.InitializeControl(m_pActiveEditor.Brick);
                printControl.Activate();
                printControl.Print();
            }
        }
        #endregion
        #region RefreshData

        /// <summary>
        /// Hämta data i pivotgriden.
        /// </summary>
        /// <param name="nMode">De olika lägena att genomföra.</param>
        private void RefreshData(DataRefreshModeEnum nMode)
        {
            // Every refresh request made by this form goes through this one call; the mode chooses
            // how deep the requery goes.
            m_pBrickEditors.Requery(nMode);
        }
        #endregion
        #region RemoveMenuItem

        // Ta bort ett undermenyalternativ med Text från huvudmenyn med Key.
        public void RemoveMenuItem(string sMenu, string sItem)
        {
            // GetMenuItem runs first, so the btnFile and btnData keys and items that are not menu
            // items are never removed; the lookup is then repeated and the item removed by its
            // key.
            ToolStripMenuItem pMenu = null;

            if (this.GetMenuItem(sMenu, sItem) != null)
            {
                if (mnuMainMenu.Items.ContainsKey(sMenu))
                {
                    pMenu = mnuMainMenu.Items[sMenu] as ToolStripMenuItem;
                    if (pMenu != null && pMenu.DropDownItems.ContainsKey(sItem))
                    {
                        pMenu.DropDownItems.RemoveByKey(sItem);
                    }
                }
            }
        }
        #endregion
        #region RemoveToolbarButton

        // Ta bort en toolstripknapp med namn sButton från den aktiva toolstriptoolbaren.
        public void RemoveToolbarButton(string sButton)
        {
            // Removing an item that is not there is a no-op.
            if (tbrTools.Items.ContainsKey(sButton))
            {
                tbrTools.Items.RemoveByKey(sButton);
            }
        }
        #endregion
        #region ResetStatusText

        /// <summary>
        /// Visa status för filtrering, gruppering, och när datan senast har hämtats. 
        /// </summary>
        public void ResetStatusText()
        {
            // Hämta text som finns med i filter. 
            LDE.Filter pFilter = null;
            // The filter text is chosen in this order: the lock filter's name, then the context
            // name, then the explorer range (all, filter or selected), then a filter range, and
            // finally the empty description. A lock filter with an empty name goes straight to the
            // empty description and does not reach the context name.
            PivotGridDataSource pGridSource = null;
            string sFilterText = "";
            string sDataText = "";
            int nCount = 0;
            int nFullCount = 0;
            // Row limit for Edit mode; it is compared with the shown row count further down.
            int nPageSize = Jalvedor.cEditPageSize;

            try
            {
                // A lock filter, when present, overrides every range-based description below.
                pFilter = m_pContext.LockFilter;
                if (pFilter != null)
                {
                    if (pFilter.Name.Length > 0)
                    {
                        sFilterText = this.LoadString("StatusFilter", pFilter.Name);
                    }
                }
                else
                {
                    if (m_pContext.Name.Length > 0)
                    {
                        sFilterText = m_pContext.Name;
                    }
                    else
                    {
                        if (m_pContext.RangeType == RangeTypeEnum.Explorer)
                        {
                            switch (m_pContext.ExplorerRangeType)
                            {
                                case ExplorerRangeTypeEnum.All:
                                    sFilterText = this.LoadString("StatusAll", m_pContext.GetRangeExplorer().Name);
                                    break;

                                case ExplorerRangeTypeEnum.Filter:
                                    pFilter = m_pContext.GetRangeExplorerFilter();
                                    if (pFilter != null && pFilter.Name.Length > 0)
                                    {
                                        sFilterText = this.LoadString("StatusFilter", pFilter.Name);
                                    }
                                    break;

                                case ExplorerRangeTypeEnum.Selected:
                                    sFilterText = this.LoadString("StatusSelected", m_pContext.GetRangeExplorer().Name);
                                    break;
                            }
                        }
                        else if (m_pContext.RangeType == RangeTypeEnum.Filter)
                        {
                            pFilter = m_pContext.Range as LDE.Filter;
                            if (pFilter != null && pFilter.Name.Length > 0)
                            {
                                sFilterText = this.LoadString("StatusFilter", pFilter.Name);
                            }
                        }
                    }
                }

                if (sFilterText.Length == 0)
                {
                    sFilterText = this.GetString("StatusEmptyDescription");
                }

                // Visa ev meddelande om att antalet rader visas är begränsade.
                pGridSource = m_pBricks.PivotGridBrick.DataSource as PivotGridDataSource;
                if (pGridSource != null)
                {
                    nCount = pGridSource.Count;
                    nFullCount = pGridSource.FullCount;

                    // Visa meddelande om att datamängden är avgränsad.
                    if (nCount < nFullCount)
                    {
                        // Example: 500 of 1200 rows loaded gives the count-of-count text with 500
                        // and 1200; with 1200 of 1200 the single-count text with 1200 is used.
                        sDataText = this.LoadString("StatusDataCountOfCount", this.Format(nCount), this.Format(nFullCount));
                    }
                    else
                    {
                        sDataText = this.LoadString("StatusDataCount", this.Format(nCount));
                    }
                }

                // Mäng antal rader är bara begränsat i läge redigera pivotgrid.
                if (m_nReportMode == ReportModeEnum.Edit && nCount <= nPageSize)
                {
                    sFilterText = this.LoadString("StatusPageSize", sFilterText, this.Format(nPageSize));
                }

                // Both labels are assigned only at the end, so any exception before this leaves
                // them unchanged, and the empty catch hides it.
                lblStatusHelp.Text = sFilterText;
                lblStatusData.Text = sDataText;
                // Widths depend on the new texts, so the labels are resized after every text
                // change.
                ResizeStatusbarItems();
            }
            catch
            {
            }
        }
        #endregion
        #region ResizeStatusBar

        private void ResizeStatusbarItems()
        {
            Graphics pGraphics = null;
            // Padding in pixels added to each measured text width.
            int nDummyWidth = 35;
            int nCalcWidth = 0;
            int nDataWidth = 0;
            int nFilterWidth = 0;

            try
            {
                if (ctlStatusbar != null)
                {
                    // Hantera att handleget returnerar null, om kontrollen inte är synlig på formuläret.
                    IntPtr nHandle = ctlStatusbar.Handle;

                    pGraphics = this.CreateGraphics();

                    // The width to share out is the strip's width minus a block as wide as the
                    // strip is tall.
                    int nWidth = ctlStatusbar.Width - ctlStatusbar.Height;

                    if (m_pReport != null)
                    {
                        // Datatexten är alltid hel.
                        if (lblStatusData.Text.Length > 0)
                        {
                            // The data label gets its measured text width plus the padding, or 0
                            // when it has no text.
                            nDataWidth = (int)pGraphics.MeasureString(lblStatusData.Text, lblStatusData.Font).Width + nDummyWidth;
                        }

                        // Filtertexten är också hel i nuläget.
                        if (m_pReport.BaseFilterXml.Length > 0)
                        {
                            // The filter label gets width only when the report has a base filter:
                            // a label with text and width 0 is measured, and otherwise it keeps
                            // its current width. Without a base filter it shrinks to 0.
                            if (this.lblStatusFilter.Width == 0 && this.lblStatusFilter.Text.Length > 0)
                            {
                                nFilterWidth = (int)pGraphics.MeasureString(this.lblStatusFilter.Text, lblStatusFilter.Font).Width + nDummyWidth;
                            }
                            else
                            {
                                nFilterWidth = this.lblStatusFilter.Width;
                            }
                        }
                    }

                    // The help label gets what is left. Example: a 1089 by 22 strip leaves 1067;
                    // data text measuring 80 makes 115; a filter label of 109 leaves 843 for help.
                    nCalcWidth = nWidth - nDataWidth - nFilterWidth;

                    this.lblStatusHelp.Size = new Size(nCalcWidth, this.lblStatusHelp.Height);
                    this.lblStatusData.Size = new Size(nDataWidth, this.lblStatusData.Height);
                    this.lblStatusFilter.Size = new Size(nFilterWidth, this.lblStatusFilter.Height);
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// Anropa förändrade rapporten mot rapportmotorn. Rapporter, Diagram och Kolumndata.
        /// </summary>
        private void Save()
        {
            // Does nothing unless the report is modified and the form is in Edit mode.
            if (m_pReport.Modified)
            {
                if (m_nReportMode == ReportModeEnum.Edit)
                {
                    try
                    {
                        SetStatusText(AddinLocalizer.LoadString("Status.Save"));
                        // Without a SaveReport subscriber this throws before anything is written,
                        // and callers such as OnClosing or the menu handlers show the error.
                        if (SaveReport == null)
                        {
                            throw new AddinException("The SaveReport event of FormJalvedor must be handled or the report cannot be saved.");
                        }

                        // The bricks are written first, so the SaveReport subscriber receives the
                        // report after their state has been saved.
                        this.m_pBricks.Save();
                        SaveReport(this, new SaveReportEventArgs(m_pReport));
                    }
                    finally
                    {
                        // The status text is rebuilt even when saving fails; the exception still
                        // passes on to the caller.
                        ResetStatusText();
                    }
                }
            }
        }
        #endregion

        #region SetCheckedStatusOnToolbarButton

        // Ändrat markeringen hos en toolbarknapp: checked = nedtryckt istället för upp, unchecked = uppåt.
        public void SetCheckedStatusOnToolbarButton(string sButton, bool bChecked)
        {
            // Only plain toolbar buttons can be checked; a name that matches another item type, or
            // no item, is ignored.
            System.Windows.Forms.ToolStripButton pButton = this.GetToolbarButton(sButton) as System.Windows.Forms.ToolStripButton;
            if (pButton != null)
            {
                pButton.Checked = bChecked;
            }
        }
        #endregion
        #region SetStatusText

        // Ändra statusbarens text för handlingarna.
        public void SetStatusText(string sText)
        {
            this.lblStatusHelp.Text = sText;
            // Pumps messages so the new text paints before the work that follows on the UI thread;
            // other pending input is handled here too.
            System.Windows.Forms.Application.DoEvents();
        }
        #endregion

        #endregion

        #region Wsd Generated Code
        #region Components

        private System.ComponentModel.IContainer components;

        #region fileSystemWatcher1

        private System.IO.FileSystemWatcher fileSystemWatcher1;

        #endregion
        #region ctlStatusbar

        private System.Windows.Forms.StatusStrip ctlStatusbar;

        #endregion
        #region ctlToolStrips

        private System.Windows.Forms.ToolStripContainer ctlToolStrips;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePreview;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;

        #region Toolbar
        /// <summary>
        /// Holds the toolbar buttons; ConnectToolbarItems, Localize and FixToolStrips all work on
        /// its Items collection by name.
        /// </summary>
        private System.Windows.Forms.ToolStrip tbrTools;
        private System.Windows.Forms.ToolStripButton btnFileSave;
        private System.Windows.Forms.ToolStripButton btnFilePreview;
        #endregion
        #region Fönstermeny
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPropertyGrid;
        /// <summary>
        /// Every top-level item here must be a ToolStripMenuItem, because ConnectMenuItems casts
        /// each of them.
        /// </summary>
        private System.Windows.Forms.MenuStrip mnuMainMenu;
        #endregion
        #region Redigeringsmeny
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuEditNewField;
        private System.Windows.Forms.ToolStripMenuItem mnuEditRemoveField;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton btnEditNewField;
        private System.Windows.Forms.ToolStripDropDownButton btnEditRemoveField;
        private System.Windows.Forms.ToolStripMenuItem dummyToolStripMenuItem;
        #endregion
        #region Debugmeny
        /// <summary>
        /// Added by the designer and removed from the main menu again in LoadToolStrips.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mnuDebug;
        private System.Windows.Forms.ToolStripMenuItem mnuDebug1;
        #endregion
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnDataRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuDebug2;
        #endregion
        #region ctlEditorTabs
        /// <summary>
        /// Both Selecting and Deselecting go to OnSelectedTabChange; the pivot grid tab is added
        /// first and selected at index 0.
        /// </summary>
        private System.Windows.Forms.TabControl ctlEditorTabs;
        private System.Windows.Forms.TabPage ctlTabCharts;
        private System.Windows.Forms.ImageList ctlTabImages;
        private System.Windows.Forms.TabPage ctlTabPivotGrid;
        /// <summary>
        /// Passed to BricksEditor in the constructor and activated directly in OnShown.
        /// </summary>
        private WeltaNex.Controls.PivotGridEditor ctlPivotGridEditor;
        private WeltaNex.Controls.ChartEditor ctlChartEditor;
        #endregion

        #region btnViewChartType
        private System.Windows.Forms.ToolStripDropDownButton btnViewChartType;
        #endregion

        private System.Windows.Forms.ToolStripButton btnViewPropertyGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPivotGrid;
        private System.Windows.Forms.ToolStripMenuItem mnuViewChart;
        /// <summary>
        /// AutoSize is off on all three status labels, so the widths set by ResizeStatusbarItems
        /// stay as set.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel lblStatusHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuDebug3;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuFilePrint;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusData;
        private System.Windows.Forms.ToolStripStatusLabel lblStatusFilter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnFilePrint;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuEditDataSource;
        private System.Windows.Forms.ToolStripMenuItem mnuDebug4;

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container, which owns the tab image list, before
            // the base form disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the Text values of menu items, buttons and tabs are resource keys that
        /// Localize replaces, and toolbar buttons have AutoToolTip off so their tooltip keys are
        /// translated too.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormJalvedor));
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.ctlStatusbar = new System.Windows.Forms.StatusStrip();
            this.lblStatusHelp = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusData = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatusFilter = new System.Windows.Forms.ToolStripStatusLabel();
            this.ctlToolStrips = new System.Windows.Forms.ToolStripContainer();
            this.ctlEditorTabs = new System.Windows.Forms.TabControl();
            this.ctlTabPivotGrid = new System.Windows.Forms.TabPage();
            this.ctlPivotGridEditor = new WeltaNex.Controls.PivotGridEditor();
            this.ctlTabCharts = new System.Windows.Forms.TabPage();
            this.ctlChartEditor = new WeltaNex.Controls.ChartEditor();
            this.ctlTabImages = new System.Windows.Forms.ImageList(this.components);
            this.mnuMainMenu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFilePreview = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditNewField = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditRemoveField = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditDataSource = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewPivotGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewPropertyGrid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDebug3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tbrTools = new System.Windows.Forms.ToolStrip();
            this.btnFileSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnFilePrint = new System.Windows.Forms.ToolStripButton();
            this.btnFilePreview = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnEditNewField = new System.Windows.Forms.ToolStripDropDownButton();
            this.btnEditRemoveField = new System.Windows.Forms.ToolStripDropDownButton();
            this.dummyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDataRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnViewPropertyGrid = new System.Windows.Forms.ToolStripButton();
            this.mnuDebug4 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnViewChartType = new System.Windows.Forms.ToolStripDropDownButton();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.ctlStatusbar.SuspendLayout();
            this.ctlToolStrips.ContentPanel.SuspendLayout();
            this.ctlToolStrips.TopToolStripPanel.SuspendLayout();
            this.ctlToolStrips.SuspendLayout();
            this.ctlEditorTabs.SuspendLayout();
            this.ctlTabPivotGrid.SuspendLayout();
            this.ctlTabCharts.SuspendLayout();
            this.mnuMainMenu.SuspendLayout();
            this.tbrTools.SuspendLayout();
            this.SuspendLayout();
            //
            // fileSystemWatcher1
            //
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            //
            // ctlStatusbar
            //
            this.ctlStatusbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.ctlStatusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatusHelp,
            this.lblStatusData,
            this.lblStatusFilter});
            this.ctlStatusbar.Location = new System.Drawing.Point(0, 667);
            this.ctlStatusbar.Name = "ctlStatusbar";
            this.ctlStatusbar.ShowItemToolTips = true;
            this.ctlStatusbar.Size = new System.Drawing.Size(1089, 22);
            this.ctlStatusbar.TabIndex = 5;
            this.ctlStatusbar.Text = "statusStrip1";
            //
            // lblStatusHelp
            //
            this.lblStatusHelp.AutoSize = false;
            this.lblStatusHelp.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusHelp.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblStatusHelp.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblStatusHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusHelp.Name = "lblStatusHelp";
            this.lblStatusHelp.Padding = new System.Windows.Forms.Padding(0, 0, 25, 0);
            this.lblStatusHelp.Size = new System.Drawing.Size(57, 17);
            this.lblStatusHelp.Text = "Help";
            this.lblStatusHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStatusHelp.Click += new System.EventHandler(this.lblStatusHelp_Click);
            //
            // lblStatusData
            //
            this.lblStatusData.AutoSize = false;
            this.lblStatusData.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusData.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblStatusData.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblStatusData.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusData.Image = ((System.Drawing.Image)(resources.GetObject("lblStatusData.Image")));
            this.lblStatusData.Name = "lblStatusData";
            this.lblStatusData.Size = new System.Drawing.Size(109, 17);
            this.lblStatusData.Text = "Data";
            //
            // lblStatusFilter
            //
            this.lblStatusFilter.AutoSize = false;
            this.lblStatusFilter.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusFilter.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.lblStatusFilter.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
            this.lblStatusFilter.Image = ((System.Drawing.Image)(resources.GetObject("lblStatusFilter.Image")));
            this.lblStatusFilter.Name = "lblStatusFilter";
            this.lblStatusFilter.Size = new System.Drawing.Size(109, 17);
            this.lblStatusFilter.Text = "Filter";
            //
            // ctlToolStrips
            //
            //
            // ctlToolStrips.BottomToolStripPanel
            //
            this.ctlToolStrips.BottomToolStripPanelVisible = false;
            //
            // ctlToolStrips.ContentPanel
            //
            this.ctlToolStrips.ContentPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ctlToolStrips.ContentPanel.Controls.Add(this.ctlEditorTabs);
            this.ctlToolStrips.ContentPanel.Size = new System.Drawing.Size(1089, 618);
            this.ctlToolStrips.Dock = System.Windows.Forms.DockStyle.Fill;
            //
            // ctlToolStrips.LeftToolStripPanel
            //
            this.ctlToolStrips.LeftToolStripPanelVisible = false;
            this.ctlToolStrips.Location = new System.Drawing.Point(0, 0);
            this.ctlToolStrips.Name = "ctlToolStrips";
            //
            // ctlToolStrips.RightToolStripPanel
            //
            this.ctlToolStrips.RightToolStripPanelVisible = false;
            this.ctlToolStrips.Size = new System.Drawing.Size(1089, 667);
            this.ctlToolStrips.TabIndex = 8;
            this.ctlToolStrips.Text = "toolStripContainer1";
            //
            // ctlToolStrips.TopToolStripPanel
            //
            this.ctlToolStrips.TopToolStripPanel.Controls.Add(this.mnuMainMenu);
            this.ctlToolStrips.TopToolStripPanel.Controls.Add(this.tbrTools);
            //
            // ctlEditorTabs
            //
            this.ctlEditorTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlEditorTabs.Controls.Add(this.ctlTabPivotGrid);
            this.ctlEditorTabs.Controls.Add(this.ctlTabCharts);
            this.ctlEditorTabs.ImageList = this.ctlTabImages;
            this.ctlEditorTabs.Location = new System.Drawing.Point(3, 6);
            this.ctlEditorTabs.Name = "ctlEditorTabs";
            this.ctlEditorTabs.SelectedIndex = 0;
            this.ctlEditorTabs.Size = new System.Drawing.Size(1085, 609);
            this.ctlEditorTabs.TabIndex = 1;
            this.ctlEditorTabs.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.OnSelectedTabChange);
            this.ctlEditorTabs.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.OnSelectedTabChange);
            //
            // ctlTabPivotGrid
            //
            this.ctlTabPivotGrid.Controls.Add(this.ctlPivotGridEditor);
            this.ctlTabPivotGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTabPivotGrid.ImageIndex = 0;
            this.ctlTabPivotGrid.Location = new System.Drawing.Point(4, 31);
            this.ctlTabPivotGrid.Name = "ctlTabPivotGrid";
            this.ctlTabPivotGrid.Size = new System.Drawing.Size(1077, 574);
            this.ctlTabPivotGrid.TabIndex = 2;
            this.ctlTabPivotGrid.Text = "PivotGrid";
            this.ctlTabPivotGrid.UseVisualStyleBackColor = true;
            //
            // ctlPivotGridEditor
            //
            this.ctlPivotGridEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlPivotGridEditor.Location = new System.Drawing.Point(0, 0);
            this.ctlPivotGridEditor.Name = "ctlPivotGridEditor";
            this.ctlPivotGridEditor.Size = new System.Drawing.Size(1077, 574);
            this.ctlPivotGridEditor.TabIndex = 0;
            //
            // ctlTabCharts
            //
            this.ctlTabCharts.BackColor = System.Drawing.Color.Transparent;
            this.ctlTabCharts.Controls.Add(this.ctlChartEditor);
            this.ctlTabCharts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctlTabCharts.ImageIndex = 1;
            this.ctlTabCharts.Location = new System.Drawing.Point(4, 31);
            this.ctlTabCharts.Name = "ctlTabCharts";
            this.ctlTabCharts.Size = new System.Drawing.Size(1077, 574);
            this.ctlTabCharts.TabIndex = 1;
            this.ctlTabCharts.Text = "Charts";
            this.ctlTabCharts.UseVisualStyleBackColor = true;
            //
            // ctlChartEditor
            //
            this.ctlChartEditor.BackColor = System.Drawing.SystemColors.Control;
            this.ctlChartEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlChartEditor.Location = new System.Drawing.Point(0, 0);
            this.ctlChartEditor.Name = "ctlChartEditor";
            this.ctlChartEditor.Size = new System.Drawing.Size(1077, 574);
            this.ctlChartEditor.TabIndex = 0;
            //
            // ctlTabImages
            //
            this.ctlTabImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ctlTabImages.ImageStream")));
            this.ctlTabImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ctlTabImages.Images.SetKeyName(0, "PivotTab.png");
            this.ctlTabImages.Images.SetKeyName(1, "ChartTab.png");
            //
            // mnuMainMenu
            //
            this.mnuMainMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuDebug});
            this.mnuMainMenu.Location = new System.Drawing.Point(0, 0);
            this.mnuMainMenu.Name = "mnuMainMenu";
            this.mnuMainMenu.Size = new System.Drawing.Size(1089, 24);
            this.mnuMainMenu.TabIndex = 0;
            this.mnuMainMenu.Text = "menuStrip1";
            //
            // mnuFile
            //
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.toolStripSeparator4,
            this.mnuFilePreview,
            this.mnuFilePrint,
            this.toolStripMenuItem2,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(61, 20);
            this.mnuFile.Tag = "";
            this.mnuFile.Text = "MenuFile";
            //
            // mnuFileSave
            //
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.Size = new System.Drawing.Size(139, 22);
            this.mnuFileSave.Text = "FileSave";
            //
            // mnuFileSaveAs
            //
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.Size = new System.Drawing.Size(139, 22);
            this.mnuFileSaveAs.Text = "FileSaveAs";
            //
            // toolStripSeparator4
            //
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(136, 6);
            //
            // mnuFilePreview
            //
            this.mnuFilePreview.Name = "mnuFilePreview";
            this.mnuFilePreview.Size = new System.Drawing.Size(139, 22);
            this.mnuFilePreview.Text = "FilePreview";
            //
            // mnuFilePrint
            //
            this.mnuFilePrint.Name = "mnuFilePrint";
            this.mnuFilePrint.Size = new System.Drawing.Size(139, 22);
            this.mnuFilePrint.Text = "FilePrint";
            //
            // toolStripMenuItem2
            //
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(136, 6);
            //
            // mnuFileExit
            //
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(139, 22);
            this.mnuFileExit.Text = "FileExit";
            //
            // mnuEdit
            //
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditNewField,
            this.mnuEditRemoveField,
            this.toolStripMenuItem1,
            this.mnuEditDataSource});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(63, 20);
            this.mnuEdit.Text = "MenuEdit";
            //
            // mnuEditNewField
            //
            this.mnuEditNewField.Name = "mnuEditNewField";
            this.mnuEditNewField.Size = new System.Drawing.Size(164, 22);
            this.mnuEditNewField.Text = "EditNewField";
            //
            // mnuEditRemoveField
            //
            this.mnuEditRemoveField.Name = "mnuEditRemoveField";
            this.mnuEditRemoveField.Size = new System.Drawing.Size(164, 22);
            this.mnuEditRemoveField.Text = "EditRemoveField";
            //
            // toolStripMenuItem1
            //
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(161, 6);
            //
            // mnuEditDataSource
            //
            this.mnuEditDataSource.Name = "mnuEditDataSource";
            this.mnuEditDataSource.Size = new System.Drawing.Size(164, 22);
            this.mnuEditDataSource.Text = "EditDataSource";
            //
            // mnuView
            //
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewPivotGrid,
            this.mnuViewChart,
            this.toolStripMenuItem3,
            this.mnuViewPropertyGrid});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(67, 20);
            this.mnuView.Text = "MenuView";
            //
            // mnuViewPivotGrid
            //
            this.mnuViewPivotGrid.Name = "mnuViewPivotGrid";
            this.mnuViewPivotGrid.Size = new System.Drawing.Size(168, 22);
            this.mnuViewPivotGrid.Text = "ViewPivotGrid";
            //
            // mnuViewChart
            //
            this.mnuViewChart.Name = "mnuViewChart";
            this.mnuViewChart.Size = new System.Drawing.Size(168, 22);
            this.mnuViewChart.Text = "ViewChart";
            //
            // toolStripMenuItem3
            //
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(165, 6);
            //
            // mnuViewPropertyGrid
            //
            this.mnuViewPropertyGrid.Name = "mnuViewPropertyGrid";
            this.mnuViewPropertyGrid.Size = new System.Drawing.Size(168, 22);
            this.mnuViewPropertyGrid.Text = "ViewPropertyGrid";
            //
            // mnuDebug
            //
            this.mnuDebug.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDebug1,
            this.mnuDebug2,
            this.mnuDebug3,
            this.mnuDebug4});
            this.mnuDebug.Name = "mnuDebug";
            this.mnuDebug.Size = new System.Drawing.Size(76, 20);
            this.mnuDebug.Text = "MenuDebug";
            //
            // mnuDebug1
            //
            this.mnuDebug1.Name = "mnuDebug1";
            this.mnuDebug1.Size = new System.Drawing.Size(122, 22);
            this.mnuDebug1.Text = "Debug1";
            //
            // mnuDebug2
            //
            this.mnuDebug2.Name = "mnuDebug2";
            this.mnuDebug2.Size = new System.Drawing.Size(122, 22);
            this.mnuDebug2.Text = "Debug2";
            //
            // mnuDebug3
            //
            this.mnuDebug3.Name = "mnuDebug3";
            this.mnuDebug3.Size = new System.Drawing.Size(122, 22);
            this.mnuDebug3.Text = "Debug3";
            //
            // tbrTools
            //
            this.tbrTools.Dock = System.Windows.Forms.DockStyle.None;
            this.tbrTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnFileSave,
            this.toolStripSeparator5,
            this.btnFilePrint,
            this.btnFilePreview,
            this.toolStripSeparator1,
            this.btnEditNewField,
            this.btnEditRemoveField,
            this.toolStripSeparator2,
            this.btnDataRefresh,
            this.toolStripSeparator3,
            this.btnViewPropertyGrid,
            this.btnViewChartType});
            this.tbrTools.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tbrTools.Location = new System.Drawing.Point(3, 24);
            this.tbrTools.Name = "tbrTools";
            this.tbrTools.Size = new System.Drawing.Size(623, 25);
            this.tbrTools.TabIndex = 1;
            //
            // btnFileSave
            //
            this.btnFileSave.AutoToolTip = false;
            this.btnFileSave.Image = ((System.Drawing.Image)(resources.GetObject("btnFileSave.Image")));
            this.btnFileSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFileSave.Name = "btnFileSave";
            this.btnFileSave.Size = new System.Drawing.Size(67, 22);
            this.btnFileSave.Text = "FileSave";
            this.btnFileSave.ToolTipText = "FileSaveToolTip";
            //
            // toolStripSeparator5
            //
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            //
            // btnFilePrint
            //
            this.btnFilePrint.AutoToolTip = false;
            this.btnFilePrint.Image = ((System.Drawing.Image)(resources.GetObject("btnFilePrint.Image")));
            this.btnFilePrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilePrint.Name = "btnFilePrint";
            this.btnFilePrint.Size = new System.Drawing.Size(65, 22);
            this.btnFilePrint.Text = "FilePrint";
            this.btnFilePrint.ToolTipText = "FilePrintToolTip";
            //
            // btnFilePreview
            //
            this.btnFilePreview.AutoToolTip = false;
            this.btnFilePreview.Image = ((System.Drawing.Image)(resources.GetObject("btnFilePreview.Image")));
            this.btnFilePreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFilePreview.Name = "btnFilePreview";
            this.btnFilePreview.Size = new System.Drawing.Size(81, 22);
            this.btnFilePreview.Text = "FilePreview";
            this.btnFilePreview.ToolTipText = "FilePreviewToolTip";
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            //
            // btnEditNewField
            //
            this.btnEditNewField.AutoToolTip = false;
            this.btnEditNewField.Image = ((System.Drawing.Image)(resources.GetObject("btnEditNewField.Image")));
            this.btnEditNewField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditNewField.Name = "btnEditNewField";
            this.btnEditNewField.Size = new System.Drawing.Size(97, 22);
            this.btnEditNewField.Text = "EditNewField";
            this.btnEditNewField.ToolTipText = "EditNewFieldToolTip";
            //
            // btnEditRemoveField
            //
            this.btnEditRemoveField.AutoToolTip = false;
            this.btnEditRemoveField.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dummyToolStripMenuItem});
            this.btnEditRemoveField.Image = ((System.Drawing.Image)(resources.GetObject("btnEditRemoveField.Image")));
            this.btnEditRemoveField.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditRemoveField.Name = "btnEditRemoveField";
            this.btnEditRemoveField.Size = new System.Drawing.Size(115, 22);
            this.btnEditRemoveField.Text = "EditRemoveField";
            this.btnEditRemoveField.ToolTipText = "EditRemoveFieldToolTip";
            //
            // dummyToolStripMenuItem
            //
            this.dummyToolStripMenuItem.Name = "dummyToolStripMenuItem";
            this.dummyToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.dummyToolStripMenuItem.Text = "dummy";
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            //
            // btnDataRefresh
            //
            this.btnDataRefresh.AutoToolTip = false;
            this.btnDataRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDataRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnDataRefresh.Image")));
            this.btnDataRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDataRefresh.Name = "btnDataRefresh";
            this.btnDataRefresh.Size = new System.Drawing.Size(23, 22);
            this.btnDataRefresh.Text = "DataRefresh";
            this.btnDataRefresh.ToolTipText = "DataRefreshToolTip";
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            //
            // btnViewPropertyGrid
            //
            this.btnViewPropertyGrid.AutoToolTip = false;
            this.btnViewPropertyGrid.Image = ((System.Drawing.Image)(resources.GetObject("btnViewPropertyGrid.Image")));
            this.btnViewPropertyGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewPropertyGrid.Name = "btnViewPropertyGrid";
            this.btnViewPropertyGrid.Size = new System.Drawing.Size(110, 22);
            this.btnViewPropertyGrid.Text = "ViewPropertyGrid";
            this.btnViewPropertyGrid.ToolTipText = "ViewPropertyGridToolTip";
            //
            // mnuDebug4
            //
            this.mnuDebug4.Name = "mnuDebug4";
            this.mnuDebug4.Size = new System.Drawing.Size(122, 22);
            this.mnuDebug4.Text = "Debug4";
            //
            // btnViewChartType
            //
            this.btnViewChartType.AutoToolTip = false;
            this.btnViewChartType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnViewChartType.Image = ((System.Drawing.Image)(resources.GetObject("btnViewChartType.Image")));
            this.btnViewChartType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnViewChartType.Name = "btnViewChartType";
            this.btnViewChartType.Size = new System.Drawing.Size(29, 22);
            this.btnViewChartType.Text = "ViewChartType";
            this.btnViewChartType.ToolTipText = "ViewChartTypeToolTip";
            //
            // FormJalvedor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1089, 689);
            this.Controls.Add(this.ctlToolStrips);
            this.Controls.Add(this.ctlStatusbar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.mnuMainMenu;
            this.MinimumSize = new System.Drawing.Size(600, 480);
            this.Name = "FormJalvedor";
            this.Text = "FormPivot";
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ctlStatusbar.ResumeLayout(false);
            this.ctlStatusbar.PerformLayout();
            this.ctlToolStrips.ContentPanel.ResumeLayout(false);
            this.ctlToolStrips.TopToolStripPanel.ResumeLayout(false);
            this.ctlToolStrips.TopToolStripPanel.PerformLayout();
            this.ctlToolStrips.ResumeLayout(false);
            this.ctlToolStrips.PerformLayout();
            this.ctlEditorTabs.ResumeLayout(false);
            this.ctlTabPivotGrid.ResumeLayout(false);
            this.ctlTabCharts.ResumeLayout(false);
            this.mnuMainMenu.ResumeLayout(false);
            this.mnuMainMenu.PerformLayout();
            this.tbrTools.ResumeLayout(false);
            this.tbrTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private void lblStatusHelp_Click(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
