using System;
using System.Windows.Forms;
using WeltaNex.Data;
using WeltaNex.Utils;
using WeltaNex.Reports;
using WeltaNex.Interfaces;
using WeltaNex.Dialogs;

namespace WeltaNex.Controls
{
  /// <summary>
  ///   Represents the editors of the chart and pivottable brick.
  /// </summary>
  internal class BricksEditor : IBricksEditor, IBrickEditor
  {
    /// <summary>
    ///   Class constructor.
    /// </summary>
    public BricksEditor(FormJalvedor pBricksEditor, IBrickEditor pChartEditor, IBrickEditor pPivotEditor)
    {
      // Each editor has to implement IBrickEditorInitialize, because InitializeEditors and
      // TerminateEditors cast to it without a check. A null argument also fails this test.
      if (!(pChartEditor is IBrickEditorInitialize))
      {
        throw new AddinException("Invalid arg. pChartEditor cannot be null.");
      }

      if (!(pPivotEditor is IBrickEditorInitialize))
      {
        throw new Exception("Invalid arg. pPivotEditor cannot be null.");
      }

      m_pBricksEditor = pBricksEditor;
      m_pChartEditor = pChartEditor;
      m_pPivotEditor = pPivotEditor;
    }

    #region IBricksEditor

    /// <summary>
    ///   Gets the active editor.
    /// </summary>
    public IBrickEditor ActiveEditor
    {
      get
      {
        return m_pBricksEditor.ActiveEditor;
      }
    }

    /// <summary>
    ///   Gets the current brick.
    /// </summary>
    public IBrick Brick
    {
      get
      {
        if (m_pBricksEditor != null &&
          m_pBricksEditor.ActiveEditor != null)
        {
          return m_pBricksEditor.ActiveEditor.Brick;
        }

        return null;
      }
    }

    /// <summary>
    ///   Gets the current preview mode.
    /// </summary>
    public int PreviewMode
    {
      get
      {
        return m_pBricksEditor.PreviewMode;
      }
    }

    /// <summary>
    ///   Activates the specified editor.
    /// </summary>
    public void ActivateEditor(IBrickEditorInitialize pEditor)
    {
      m_pBricksEditor.ActivateEditor(pEditor);
    }

    /// <summary>
    ///   Change the size of the preview area.
    /// </summary>
    public void ChangePreviewSize()
    {
      m_pBricksEditor.ChangePreviewSize();
    }

    /// <summary>
    ///   Shows or hides the preview area.
    /// </summary>
    public void ClosePreview()
    {
      m_pBricksEditor.ClosePreview();
    }

    /// <summary>
    ///   Sets the enabled state on the specified menu item.
    /// </summary>
    public void EnableDisableMenuItem(string sMenu, string sItem, bool bEnable)
    {
      m_pBricksEditor.EnableDisableMenuItem(sMenu, sItem, bEnable);
    }

    /// <summary>
    ///   Sets the enabled state on the specified toolbar button.
    /// </summary>
    public void EnableDisableToolbarButton(string sButton, bool bEnable)
    {
      m_pBricksEditor.EnableDisableToolbarButton(sButton, bEnable);
    }

    /// <summary>
    ///   Gets the specifiec menu item.
    /// </summary>
    public ToolStripMenuItem GetMenuItem(string sMenu, string sItem)
    {
      return m_pBricksEditor.GetMenuItem(sMenu, sItem);
    }

    /// <summary>
    ///   Gets the specified toolbar button.
    /// </summary>
    public ToolStripItem GetToolbarButton(string sButton)
    {
      return m_pBricksEditor.GetToolbarButton(sButton);
    }

    /// <summary>
    ///   Initializes the editors.
    /// </summary>
    public void InitializeEditors(Bricks pBricks, bool bPreview)
    {
      // Initialize the analyze editor.
      (m_pPivotEditor as IBrickEditorInitialize).InitializeEditor(this, pBricks, bPreview);
      (m_pPivotEditor as IBrickEditorInitialize).InitializeMenues();
      (m_pPivotEditor as IBrickEditorInitialize).InitializeToolbarItems();

      // Initialize the chart editor.
      (m_pChartEditor as IBrickEditorInitialize).InitializeEditor(this, pBricks, bPreview);
      (m_pChartEditor as IBrickEditorInitialize).InitializeMenues();
      (m_pChartEditor as IBrickEditorInitialize).InitializeToolbarItems();
    }

    /// <summary>
    ///   Handles the MenuDropDown event.
    /// </summary>
    public void OnMenuDropDown(ToolStripMenuItem pMenu)
    {
      // Every item starts disabled, and each editor then enables the ones it supports, so items
      // that no editor claims stay disabled.
      foreach (ToolStripItem pItem in pMenu.DropDownItems)
      {
        pItem.Enabled = false;
      }

      m_pPivotEditor.OnMenuDropDown(pMenu);
      m_pChartEditor.OnMenuDropDown(pMenu);
    }

    /// <summary>
    ///   Handles the MenuItemClick event.
    /// </summary>
    public bool OnMenuItemClick(ToolStripMenuItem pItem)
    {
      bool bHandled = false;

      switch (pItem.Name)
      {
        // The view switch items are offered to both editors whichever one is active: the pivot
        // editor first, then the chart editor if the pivot editor did not handle them.
        case "mnuViewChart":
        case "mnuViewPivotGrid":

          bHandled = m_pPivotEditor.OnMenuItemClick(pItem);

          if (bHandled == false)
          {
            bHandled = m_pChartEditor.OnMenuItemClick(pItem);
          }

          break;

        default:

          // All other items go only to the active editor; with no active editor the click is
          // reported as not handled.
          if (this.ActiveEditor != null)
          {
            bHandled = this.ActiveEditor.OnMenuItemClick(pItem);
          }

          break;
      }

      return bHandled;
    }

    /// <summary>
    ///   Occurs when the user clicks on a drop-down item.
    /// </summary>
    public void OnMenuItemDropDown(ToolStripMenuItem pItem)
    {
      if (this.ActiveEditor != null)
      {
        this.ActiveEditor.OnMenuItemDropDown(pItem);
      }
    }

    /// <summary>
    ///   Persists the current chart type in the settings and toggles the
    ///   chart preview component.
    /// </summary>
    public void OnTogglePreview()
    {
      // The active editor toggles first, and the other editor follows it.
      if (this.ActiveEditor == m_pPivotEditor)
      {
        m_pPivotEditor.OnTogglePreview();
        m_pChartEditor.OnTogglePreview();
      }
      else
      {
        m_pChartEditor.OnTogglePreview();
        m_pPivotEditor.OnTogglePreview();
      }
    }

    /// <summary>
    ///   Occurs when the user clicks on a toolbar button.
    /// </summary>
    public bool OnToolbarButtonClick(ToolStripItem pButton)
    {
      if (this.ActiveEditor != null)
      {
        return this.ActiveEditor.OnToolbarButtonClick(pButton);
      }

      return false;
    }

    /// <summary>
    ///   Occurs when the user clicks on a drop-down item.
    /// </summary>
    public void OnToolbarButtonItemsDropDown(ToolStripItem pButton)
    {
      if (this.ActiveEditor != null)
      {
        this.ActiveEditor.OnToolbarButtonItemsDropDown(pButton);
      }
    }

    /// <summary>
    ///   Removes the specified menu item.
    /// </summary>
    public void RemoveMenuItem(string sMenu, string sItem)
    {
      m_pBricksEditor.RemoveMenuItem(sMenu, sItem);
    }

    /// <summary>
    ///   Removes the specified toolbar button.
    /// </summary>
    public void RemoveToolbarButton(string sButton)
    {
      m_pBricksEditor.RemoveToolbarButton(sButton);
    }

    /// <summary>
    ///   Resets the status bar text.
    /// </summary>
    public void ResetStatusText()
    {
      m_pBricksEditor.ResetStatusText();
    }

    /// <summary>
    ///   Refreshes the data of the current brick.
    /// </summary>
    public void Requery(DataRefreshModeEnum nMode)
    {
      // Both editors are refreshed every time, not only the active one.
      m_pPivotEditor.Requery(nMode);
      m_pChartEditor.Requery(nMode);
    }

    /// <summary>
    ///   Sets the checked status on the specified toolbar button.
    /// </summary>
    public void SetCheckedStatusOnToolbarButton(string sButton, bool bChecked)
    {
      m_pBricksEditor.SetCheckedStatusOnToolbarButton(sButton, bChecked);
    }

    /// <summary>
    ///   Terminates the editors.
    /// </summary>
    public void TerminateEditors()
    {
      (m_pChartEditor as IBrickEditorInitialize).Terminate();
      (m_pPivotEditor as IBrickEditorInitialize).Terminate();
    }

    /// <summary>
    ///   Sets the text of the status bar to the specified value.
    /// </summary>
    public void SetStatusText(string sText)
    {
      m_pBricksEditor.SetStatusText(sText);
    }

    #endregion

    #region Private Variables

    private FormJalvedor m_pBricksEditor;
    private IBrickEditor m_pChartEditor;
    private IBrickEditor m_pPivotEditor;

    #endregion
  }
}
