/*
 * Builds a context menu of the fields of a named LDE class. Entries are grouped into ordinary
 * fields, built-in fields, and link fields whose submenus list the linked class's fields and are
 * filled the first time they open. Clicking an entry turns the dotted chain of local names above
 * it into field names and raises Click with both forms. Each public entry point and handler takes
 * COM references through m_pInterop and releases them in a finally block. Errors are shown to the
 * user rather than thrown.
 */
namespace WeltaNex.Controls
{
    internal class FieldMenu
    {
        /// <summary>
        /// Collects COM references taken with AddRef so each operation can release them with
        /// Release(false) when it ends.
        /// </summary>
        private WeltaNex.Utils.ComReferences m_pInterop;
        private System.Windows.Forms.ContextMenuStrip m_pMenu;
        /// <summary>
        /// Class whose fields fill the top level of the menu. It is also the root against which
        /// clicked paths are resolved.
        /// </summary>
        private string m_sClass = "";

        public event FieldMenuClickEventHandler Click;

        public FieldMenu(string sClass)
        {
            m_pInterop = new WeltaNex.Utils.ComReferences();
            m_sClass = sClass;
        }

        /// <summary>
        /// Each group is a SortedList keyed by local name, so entries appear in key order and a
        /// later field with a duplicate local name is dropped. Built-in fields go to pLinks without
        /// the IsFieldValid check. A valid link field appears twice: as a plain entry and as a
        /// submenu in the last group.
        /// </summary>
        private void AddSortedFields(LDE.Class pClass, System.Windows.Forms.ToolStripItemCollection pItems)
        {
            System.Collections.Generic.SortedList<string, LDE.Field> pFields = null;
            System.Collections.Generic.SortedList<string, LDE.Field> pLinks = null;
            System.Collections.Generic.SortedList<string, LDE.Field> pOutlookLinks = null;
            LDE.Fields pLimeFields = null;
            LDE.Field pField = null;

            pFields = new System.Collections.Generic.SortedList<string, LDE.Field>();
            pLinks = new System.Collections.Generic.SortedList<string, LDE.Field>();
            pOutlookLinks = new System.Collections.Generic.SortedList<string, LDE.Field>();

            pLimeFields = m_pInterop.AddRef(pClass.Fields);

            // The LDE field collection is indexed from 1 to Count inclusive.
            for (int i = 1; i <= pLimeFields.Count; i++)
            {
                pField = m_pInterop.AddRef(pLimeFields.Item(i));

                if (pField.BuiltIn)
                {
                    if (!pLinks.ContainsKey(pField.LocalName))
                    {
                        pLinks.Add(pField.LocalName, pField);
                    }
                }
                else if (IsFieldValid(pField))
                {
                    if (pField.Type == LDE.FieldTypeEnum.lkFieldTypeLink)
                    {
                        if (!pFields.ContainsKey(pField.LocalName))
                        {
                            pFields.Add(pField.LocalName, pField);
                        }

                        if (!pOutlookLinks.ContainsKey(pField.LocalName))
                        {
                            pOutlookLinks.Add(pField.LocalName, pField);
                        }
                    }
                    else if (!pFields.ContainsKey(pField.LocalName))
                    {
                        pFields.Add(pField.LocalName, pField);
                    }
                }
            }

            for (int i = 0; i < pFields.Count; i++)
            {
                CreateMenuItem(pItems, pFields.Values[i].LocalName);
            }

            // pItems is empty when this method starts in both callers, so this separator appears
            // only after at least one ordinary field.
            if (pItems.Count > 0)
            {
                pItems.Add("-");
            }

            for (int i = 0; i < pLinks.Count; i++)
            {
                CreateMenuItem(pItems, pLinks.Values[i].LocalName);
            }

            if (pLinks.Count > 0)
            {
                pItems.Add("-");
            }

            for (int i = 0; i < pOutlookLinks.Count; i++)
            {
                // This overload turns each link field into a submenu rather than a plain entry.
                CreateMenuItem(pItems, pOutlookLinks.Values[i]);
            }
        }

        private void CreateMenuItem(System.Windows.Forms.ToolStripItemCollection pItems, string sText)
        {
            // Plain entries raise OnMenuItemClick, which resolves their path.
            pItems.Add(sText).Click += new System.EventHandler(OnMenuItemClick);
        }

        private void CreateMenuItem(System.Windows.Forms.ToolStripItemCollection pItems, LDE.Field pField)
        {
            LDE.Class pLinkedClass = null;
            System.Windows.Forms.ToolStripMenuItem pItem = null;

            // Fields of other types get no entry from this overload.
            if (pField.Type == LDE.FieldTypeEnum.lkFieldTypeLink)
            {
                pLinkedClass = m_pInterop.AddRef(pField.LinkedField).Class;
                pItem = new System.Windows.Forms.ToolStripMenuItem(pField.LocalName);
                // Both Click and DropDownOpened go to the same handler, and its placeholder check
                // means the submenu is filled only once.
                pItem.Click += new System.EventHandler(OnMenuItemDropDown);
                pItem.DropDownOpened += new System.EventHandler(OnMenuItemDropDown);
                // The single "." child gives the item a drop-down arrow and carries the linked
                // class name in its Tag. OnMenuItemDropDown replaces it with the real fields on
                // first use.
                pItem.DropDownItems.Add(".").Tag = pLinkedClass.Name;
                pItems.Add(pItem);
            }
        }

        /// <summary>
        /// Walks up the OwnerItem chain, joining texts with dots. Example: an item "City" inside
        /// the submenu "Company" gives "Company.City".
        /// </summary>
        private string GetFieldPath(System.Windows.Forms.ToolStripItem pItem)
        {
            if (pItem.OwnerItem != null)
            {
                return string.Format("{0}.{1}", GetFieldPath(pItem.OwnerItem), pItem.Text);
            }

            return pItem.Text;
        }

        /// <summary>
        /// Rejects fields hidden everywhere and the listed types.
        /// </summary>
        public static bool IsFieldValid(LDE.Field pField)
        {
            if (pField.Invisible == LDE.FieldInvisibleEnum.lkFieldInvisibleEverywhere)
            {
                return false;
            }

            switch (pField.Type)
            {
                case LDE.FieldTypeEnum.lkFieldTypeGeography:
                case LDE.FieldTypeEnum.lkFieldTypeDocument:
                case LDE.FieldTypeEnum.lkFieldTypeSet:
                case LDE.FieldTypeEnum.lkFieldTypeHTML:
                case LDE.FieldTypeEnum.lkFieldTypeXMLNode:
                case LDE.FieldTypeEnum.lkFieldTypeXMLNodeList:
                case LDE.FieldTypeEnum.lkFieldTypeMultiLink:
                    return false;
                default:
                    return true;
            }
        }

        private void OnMenuItemClick(object sender, System.EventArgs e)
        {
            System.Windows.Forms.ToolStripItem pItem = null;
            LDE.Class pClass = null;
            string sFieldName = ""; // Full path with field names
            string sFieldPath = ""; // Full path with field local name

            try
            {
                // Nothing is resolved when no one subscribes to Click.
                if (Click != null)
                {
                    pItem = sender as System.Windows.Forms.ToolStripItem;
                    sFieldPath = GetFieldPath(pItem);
                    pClass = WeltaNex.Utils.LimeInterop.Cache.AddRef(WeltaNex.Utils.LimeInterop.Classes.Item(m_sClass));
                    m_pInterop.AddRef(pClass.Fields);
                    // The local-name path is resolved against the root class, which is why
                    // m_sClass is used here instead of the class of the clicked submenu.
                    sFieldName = pClass.Fields.Resolve(sFieldPath, LDE.ResolveTypeEnum.lkResolveToName);
                    // The field-name path becomes FullPath and the local-name path becomes
                    // FullPathLocalized.
                    Click.Invoke(this, new FieldSelectedEventArgs(sFieldName, sFieldPath));
                }
            }
            catch (System.Exception pException)
            {
                WeltaNex.Utils.AddinLocalizer.ShowError(pException);
            }
            finally
            {
                m_pInterop.Release(false);
            }
        }

        private void OnMenuItemDropDown(object sender, System.EventArgs e)
        {
            LDE.Class pClass = null;
            System.Windows.Forms.ToolStripMenuItem pItem = null;
            string sClass = "";

            try
            {
                pItem = sender as System.Windows.Forms.ToolStripMenuItem;

                // Filling happens only while the submenu still holds just the "." placeholder.
                // Once it has been replaced, later opens or clicks change nothing. When the linked
                // class does not exist, the placeholder stays.
                if (pItem.DropDownItems.Count == 1 && "." == pItem.DropDownItems[0].Text)
                {
                    sClass = (string)pItem.DropDownItems[0].Tag;

                    if (WeltaNex.Utils.LimeInterop.Classes.Exists(sClass))
                    {
                        pClass = WeltaNex.Utils.LimeInterop.Cache.AddRef(WeltaNex.Utils.LimeInterop.Classes.Item(sClass));
                        pItem.DropDownItems.Clear();
                        AddSortedFields(pClass, pItem.DropDownItems);
                    }
                }
            }
            catch (System.Exception pException)
            {
                WeltaNex.Utils.AddinLocalizer.ShowError(pException);
            }
            finally
            {
                m_pInterop.Release(false);
            }
        }

        public void Show(System.Windows.Forms.Control pControl, System.Windows.Forms.ToolStripDropDownDirection nDirection)
        {
            LDE.Class pClass = null;
            System.Drawing.Point pLocation = System.Drawing.Point.Empty;

            try
            {
                if (WeltaNex.Utils.LimeInterop.Classes.Exists(m_sClass) == false)
                {
                    throw new System.Exception(WeltaNex.Utils.AddinLocalizer.LoadString("Exception.InvalidClassName", m_sClass));
                }

                // The menu is built only once from the menu's class and reused on every
                // later call.
                pClass = WeltaNex.Utils.LimeInterop.Cache.AddRef(WeltaNex.Utils.LimeInterop.Classes.Item(m_sClass));

                if (m_pMenu == null && pClass != null)
                {
                    m_pMenu = new System.Windows.Forms.ContextMenuStrip();
                    AddSortedFields(pClass, m_pMenu.Items);
                }

                // Places the menu's right edge at the control's right edge, just under it, in the
                // parent's coordinates. Example: a control with Right 300 and a menu width of 180
                // gives x = 120.
                pLocation = new System.Drawing.Point(pControl.Right - m_pMenu.Width, pControl.Bottom);
                m_pMenu.Show(pControl.Parent, pLocation, nDirection);
            }
            catch (System.Exception pException)
            {
                WeltaNex.Utils.AddinLocalizer.ShowError(pException);
            }
            finally
            {
                m_pInterop.Release(false);
            }
        }
    }
}
