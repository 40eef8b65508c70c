/*
 * Provides the shared shell for brick editors: a property grid beside a vertical split between a
 * preview control and the brick's own control. Menu and toolbar commands common to all bricks are
 * handled here. Everything else, plus activation, termination and brick creation, is forwarded to
 * virtual methods that subclasses must override, since the base versions throw. InitializeEditor
 * must run first, because it sets the brick and owning editor that later handlers dereference.
 * Property edits flow from the grid into a requery or a subclass hook, then mark the report
 * modified and refresh the preview.
 */
using WeltaNex.EditableControls;
using WeltaNex.Interfaces;
using WeltaNex.Utils;
using System;
using System.Windows.Forms;

namespace WeltaNex.Controls
{
	internal class BrickEditorBase : LimeUserControl, IBrickEditor, IBrickEditorInitialize
	{
		public BrickEditorBase()
		{
			InitializeComponent();
		}

		public IBrick Brick
		{
			// IBrickEditor implementation (property)
			get { return m_pBrick; }
		}

		/// <summary>
		/// True when the property grid pane is shown, which is the Both visibility of the outer
		/// splitter.
		/// </summary>
		protected bool IsControlEditorVisible
		{
			get { return (ctlEditorSplitter.PanelVisibility == DevExpress.XtraEditors.SplitPanelVisibility.Both); }
		}

		/// <summary>
		/// The base throws so that a subclass missing an override fails at once instead of silently
		/// doing nothing.
		/// </summary>
		public virtual void ActivateEditor()
		{
			// IBrickEditor implementation (method)
			throw new Exception("BrickEditorBase.ActivateEditor must be overridden.");
		}

		protected void AddControlEditorControl(LocalizedObject pControl)
		{
			if (pControl != null) {
				ctlControlEditor.Add(pControl);
			}
		}

		protected void AddControlEditorControl(object pControl)
		{
			if (pControl != null) {
				ctlControlEditor.Add(pControl);
			}
		}

		protected void AddControlEditorControlRange(object[] pControls)
		{
			if (pControls != null) {
				ctlControlEditor.AddRange(pControls);
			}
		}

		protected void ClearControlEditor()
		{
			ctlControlEditor.Clear();
		}

		public virtual void DeactivateEditor()
		{
			// IBrickEditor implementation (method)
			throw new Exception("BrickEditorBase.DeactivateEditor must be overridden.");
		}

		public LocalizedObject GetControlFromOwner(object pOwner)
		{
			return ctlControlEditor.GetControlFromOwner(pOwner);
		}

		/// <summary>
		/// Starts with the preview hidden (only the brick-control panel) and the property grid
		/// hidden (only Panel1). The overridable InitializeEditor then supplies the brick before
		/// the preview and event handlers are wired, because the preview control needs that brick.
		/// </summary>
		public void InitializeEditor(IBricksEditor pEditor, Bricks pBricks, bool bPreview)
		{
			SuspendLayout();

			ctlPreviewSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel2;
			ctlEditorSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;

			// Initialize the object's properties
			m_pEditor = pEditor;
			m_pBrick = InitializeEditor(pBricks);

			// Initialize the preview control
			ctlPreview.InitializeControl(m_pBrick);

			// Hookup necessary events
			ctlPreview.ClosePreview += new EventHandler(OnClosePreview);
			ctlPreview.FullSizeChanged += new EventHandler(OnFullSizePreviewChanged);

			// Hookup necessary events
			ctlControlEditor.PropertyValueChanged += new LocalizedObjectPropertyChangedEventHandler(OnPropertyValueChanged);
			ctlControlEditor.SelectedControlChanged += new SelectedControlChangedEventHandler(OnSelectedControlChanged);

			if (bPreview) {
				// Passing false applies the preview layout from the editor's preview mode without
				// activating or deactivating the preview control itself.
				TogglePreview(false);
			}

			ResumeLayout();
		}

		/// <summary>
		/// Subclasses create and return their brick here; the base has none to give.
		/// </summary>
		protected virtual IBrick InitializeEditor(Bricks pBricks)
		{
			throw new Exception("BrickEditorBase.InitializeEditor must be overridden.");
		}

		public virtual void InitializeMenues()
		{
			// IBrickEditor implementation (method)
			throw new Exception("BrickEditorBase.InitializeMenues must be overridden.");
		}

		public virtual void InitializeToolbarItems()
		{
			// IBrickEditor implementation (method)
			throw new Exception("BrickEditorBase.InitializeToolbarItems must be overridden.");
		}

		/// <summary>
		/// Close and full-size requests from the preview are handled by the owning editor, not by
		/// this control.
		/// </summary>
		private void OnClosePreview(object sender, EventArgs e)
		{
			// Forward to the editor
			m_pEditor.ClosePreview();
		}

		protected virtual bool OnEditorItemClick(ToolStripItem pItem)
		{
			// Main menu or toolbar item selected
			throw new Exception("BrickEditorBase.OnEditorItemClick must be overridden.");
		}

		protected virtual void OnEditorItemDropDown(ToolStripItem pItem)
		{
			// Main menu or toolbar item drop down
			throw new Exception("BrickEditorBase.OnEditorItemDropDown must be overridden.");
		}

		private void OnFullSizePreviewChanged(object sender, EventArgs e)
		{
			// Forward to the editor
			m_pEditor.ChangePreviewSize();
		}

		public void OnMenuDropDown(ToolStripMenuItem pMenu)
		{
			// IBrickEditor implementation (method)
			OnEditorItemDropDown(pMenu);
		}

		/// <summary>
		/// Save As, Print and the property-grid toggle are handled here for every brick. Any other
		/// name goes to OnEditorItemClick, which throws unless a subclass overrides it.
		/// </summary>
		public bool OnMenuItemClick(ToolStripMenuItem pItem)
		{
			// IBrickEditor implementation (method)
			switch (pItem.Name) {
				case "mnuFileSaveAs":
					// File | Save As...
					ctlPreview.SaveAs();
					return true;

				case "mnuFilePrint":
					// File | Print...
					ctlPreview.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.Print);
					return true;

				case "mnuViewPropertyGrid":
					// View | Property Grid
					ToggleControlEditor();
					return true;

				default:
					return OnEditorItemClick(pItem);
			}
		}

		public void OnMenuItemDropDown(ToolStripMenuItem pItem)
		{
			// IBrickEditor implementation (method)
			OnEditorItemDropDown(pItem);
		}

		/// <summary>
		/// A DataRequery change goes through the owning editor to requery the data. Any other
		/// requirement goes to the overridable hook. Both paths then mark the report modified and
		/// refresh the preview. Any exception is shown to the user and swallowed, so the cursor
		/// reset after the try block always runs.
		/// </summary>
		private void OnPropertyValueChanged(object sender, LocalizedPropertyChangedEventArgs e)
		{
			try {
				LimeInterop.SetWaitCursor();

				if (e.Requires == PropertyChangeRequiresEnum.DataRequery) {
					(m_pEditor as IBrickEditor).Requery(DataRefreshModeEnum.Default);
				} else {
					OnPropertyValueChanged(e.Requires);
				}

				// Mark report modified
				SetModified();

				// Refresh preview control
				if (m_pBrick != null) {
					m_pBrick.RefreshPreview();
				}
			} catch (Exception ex) {
				AddinLocalizer.ShowError(ex);
			}

			LimeInterop.SetDefaultCursor();
		}

		protected virtual void OnPropertyValueChanged(PropertyChangeRequiresEnum e)
		{
			// Do nothing
		}

		/// <summary>
		/// The event is acted on only while this editor is the owner's active editor.
		/// </summary>
		private void OnSelectedControlChanged(object sender, LocalizedObject pEditableObject)
		{
			// Don't handle this event if our editor isn't active
			if (m_pEditor.ActiveEditor == this) {
				OnSelectedControlChanged(pEditableObject);
			}
		}

		protected virtual void OnSelectedControlChanged(LocalizedObject pEditableObject)
		{
			// Do nothing
		}

		public void OnTogglePreview()
		{
			// IBrickEditor implementation (method)
			TogglePreview(true);
		}

		public bool OnToolbarButtonClick(ToolStripItem pButton)
		{
			// IBrickEditor implementation (method)
			switch (pButton.Name) {
				case "btnFilePrint":
					// File | Print...
					ctlPreview.ExecCommand(DevExpress.XtraPrinting.PrintingSystemCommand.Print);
					return true;

				case "btnViewPropertyGrid":
					// View | Property Grid (Editor)
					(pButton as ToolStripButton).Checked = ToggleControlEditor();
					return true;

				default:
					return OnEditorItemClick(pButton);
			}
		}

		public void OnToolbarButtonItemsDropDown(ToolStripItem pButton)
		{
			// IBrickEditor implementation (method)
			OnEditorItemDropDown(pButton);
		}

		protected void RefreshControlEditor()
		{
			ctlControlEditor.Refresh();
		}

		/// <summary>
		/// Refreshes only when the given object is the one currently selected, compared by
		/// reference.
		/// </summary>
		public void RefreshControlEditor(LocalizedObject pControl)
		{
			if ((ctlControlEditor.SelectedItem as LocalizedObject) == pControl) {
				ctlControlEditor.Refresh();
			}
		}

		protected void RemoveControlEditorControl(object pControl)
		{
			ctlControlEditor.Remove(pControl);
		}

		public void Requery(DataRefreshModeEnum nMode)
		{
			// IBrickEditor implementation (method)
			if (m_pBrick != null) {
				m_pBrick.Requery(nMode);
			}
		}

		/// <summary>
		/// Panel2 of the preview splitter holds at most one brick control. Any earlier one is
		/// removed before the new one is docked to fill.
		/// </summary>
		protected void SetBrickControl(Control pControl)
		{
			if (ctlPreviewSplitter.Panel2.Controls.Count > 0) {
				ctlPreviewSplitter.Panel2.Controls.Clear();
			}

			if (pControl != null) {
				if (pControl.Dock != DockStyle.Fill) {
					pControl.Dock = DockStyle.Fill;
				}

				ctlPreviewSplitter.Panel2.Controls.Add(pControl);
			}
		}

		protected void SetControlEditorControl(LocalizedObject pControl, bool bShow)
		{
			SetControlEditorControl((object)pControl, bShow);
		}

		protected void SetControlEditorControl(object pControl, bool bShow)
		{
			ctlControlEditor.SetSelectedControl(pControl);

			// If hidden, toggle the editor
			if (bShow && (ctlEditorSplitter.PanelVisibility != DevExpress.XtraEditors.SplitPanelVisibility.Both)) {
				ctlEditorSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
				m_pEditor.SetCheckedStatusOnToolbarButton("btnViewPropertyGrid", true);
			}
		}

		/// <summary>
		/// Needs a brick, so it is valid only after InitializeEditor.
		/// </summary>
		public void SetModified()
		{
			m_pBrick.Report.Modified = true;
		}

		public virtual void Terminate()
		{
			// IBrickEditor implementation (method)
			throw new Exception("BrickEditorBase.Terminate must be overridden.");
		}

		/// <summary>
		/// Refreshes the grid before revealing it so it does not show stale values. Returns the new
		/// visibility: true means shown.
		/// </summary>
		private bool ToggleControlEditor()
		{
			if (ctlEditorSplitter.PanelVisibility != DevExpress.XtraEditors.SplitPanelVisibility.Both) {
				// Refresh prior to displaying
				RefreshControlEditor();

				ctlEditorSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
				return true;
			}

			ctlEditorSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
			return false;
		}

		/// <summary>
		/// Bit 1 of PreviewMode enables preview and bit 2 selects print preview. For example, mode
		/// 3 shows only the preview (Panel1), mode 1 shows preview and brick control together
		/// (Both), and modes 0 or 2 show only the brick control (Panel2). The preview control is
		/// activated or deactivated only when bToggleStatus is true. With no brick, nothing
		/// changes.
		/// </summary>
		public void TogglePreview(bool bToggleStatus)
		{
			// Show or hide?
			DevExpress.XtraEditors.SplitPanelVisibility nHideShow = DevExpress.XtraEditors.SplitPanelVisibility.Panel2;
			int nBitShowPreview = 1;
			int nBitShowPrintPreview = 2;

			if (m_pBrick != null) {
				if ((m_pEditor.PreviewMode & nBitShowPreview) == nBitShowPreview) {
					nHideShow = ((m_pEditor.PreviewMode & nBitShowPrintPreview) == nBitShowPrintPreview) ? DevExpress.XtraEditors.SplitPanelVisibility.Panel1 : DevExpress.XtraEditors.SplitPanelVisibility.Both;
				}
	
				if (nHideShow != DevExpress.XtraEditors.SplitPanelVisibility.Panel2) {
					// Something to show
					if (ctlPreviewSplitter.PanelVisibility != nHideShow) {
						ctlPreviewSplitter.PanelVisibility = nHideShow;
					}
	
					// Show it
					if (bToggleStatus && !ctlPreview.Activated) {
						ctlPreview.Activate();
					}
				} else {
					if (ctlPreviewSplitter.PanelVisibility != DevExpress.XtraEditors.SplitPanelVisibility.Panel2) {
						ctlPreviewSplitter.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel2;
					}
	
					// hide it
					if (bToggleStatus && ctlPreview.Activated) {
						ctlPreview.Deactivate();
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The outer splitter's Panel1 holds the preview splitter and its Panel2 holds the property
		/// grid. The preview splitter stacks the preview control (Panel1) over the brick-control
		/// area (Panel2). Panel2 is the fixed-size panel in both splitters.
		/// </summary>
		private void InitializeComponent()
		{
			ctlEditorSplitter = new DevExpress.XtraEditors.SplitContainerControl();
			ctlPreviewSplitter = new DevExpress.XtraEditors.SplitContainerControl();
			ctlPreview = new PreviewControl();
			ctlControlEditor = new ControlPropertyEditor();
			((System.ComponentModel.ISupportInitialize)(ctlEditorSplitter)).BeginInit();
			ctlEditorSplitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(ctlPreviewSplitter)).BeginInit();
			ctlPreviewSplitter.SuspendLayout();
			this.SuspendLayout();

			// ctlEditorSplitter
			ctlEditorSplitter.Dock = DockStyle.Fill;
			ctlEditorSplitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			ctlEditorSplitter.Location = new System.Drawing.Point(0, 0);
			ctlEditorSplitter.Name = "ctlEditorSplitter";
			ctlEditorSplitter.Panel1.Controls.Add(this.ctlPreviewSplitter);
			ctlEditorSplitter.Panel1.Text = "Panel1";
			ctlEditorSplitter.Panel2.Controls.Add(this.ctlControlEditor);
			ctlEditorSplitter.Panel2.Text = "Panel2";
			ctlEditorSplitter.Size = new System.Drawing.Size(795, 553);
			ctlEditorSplitter.SplitterPosition = 223;
			ctlEditorSplitter.TabIndex = 0;
			ctlEditorSplitter.Text = "splitContainerControl1";

			// ctlPreviewSplitter
			ctlPreviewSplitter.Dock = DockStyle.Fill;
			ctlPreviewSplitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
			ctlPreviewSplitter.Horizontal = false;
			ctlPreviewSplitter.Location = new System.Drawing.Point(0, 0);
			ctlPreviewSplitter.Name = "ctlPreviewSplitter";
			ctlPreviewSplitter.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			ctlPreviewSplitter.Panel1.Controls.Add(this.ctlPreview);
			ctlPreviewSplitter.Panel1.Text = "Panel1";
			ctlPreviewSplitter.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			ctlPreviewSplitter.Panel2.Text = "Panel2";
			ctlPreviewSplitter.Size = new System.Drawing.Size(562, 549);
			ctlPreviewSplitter.SplitterPosition = 210;
			ctlPreviewSplitter.TabIndex = 0;
			ctlPreviewSplitter.Text = "splitContainerControl2";

			// ctlPreview
			ctlPreview.Dock = DockStyle.Fill;
			ctlPreview.Location = new System.Drawing.Point(0, 0);
			ctlPreview.Name = "ctlPreview";
			ctlPreview.Size = new System.Drawing.Size(562, 333);
			ctlPreview.TabIndex = 0;

			// ctlControlEditor
			ctlControlEditor.Dock = DockStyle.Fill;
			ctlControlEditor.HelpVisible = true;
			ctlControlEditor.ItemsVisible = true;
			ctlControlEditor.Location = new System.Drawing.Point(0, 0);
			ctlControlEditor.Name = "ctlControlEditor";
			ctlControlEditor.Size = new System.Drawing.Size(219, 549);
			ctlControlEditor.TabIndex = 0;

			// BrickEditorBase
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(this.ctlEditorSplitter);
			Name = "BrickEditorBase";
			Size = new System.Drawing.Size(795, 553);
			((System.ComponentModel.ISupportInitialize)(ctlEditorSplitter)).EndInit();
			ctlEditorSplitter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(ctlPreviewSplitter)).EndInit();
			ctlPreviewSplitter.ResumeLayout(false);
			ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.SplitContainerControl ctlEditorSplitter;
		private DevExpress.XtraEditors.SplitContainerControl ctlPreviewSplitter;
		private PreviewControl ctlPreview;
		private ControlPropertyEditor ctlControlEditor;

		private IBrick m_pBrick;
		/// <summary>
		/// Protected so subclasses can reach the owning editor. It is set in InitializeEditor and
		/// dereferenced by the event handlers.
		/// </summary>
		protected IBricksEditor m_pEditor;
	}
}
