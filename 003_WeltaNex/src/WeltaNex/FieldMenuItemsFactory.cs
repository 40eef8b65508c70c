/*
 * Expands a menu placeholder into menu items for the fields of a LIME class. The collection starts
 * with a single "." item whose Tag names the class, and AppendMenuItems replaces it with sorted
 * items in three groups: ordinary fields, a separator, built-in fields, a separator, then link
 * fields. Each link field becomes a submenu with its own "." placeholder, tagged with the linked
 * class, so this same method can expand it later. COM objects fetched on the way are held in a
 * ComReferences and released in finally, while class objects go through LimeInterop.Cache.
 * IsFieldValid decides which non-built-in fields are listed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeltaNex.Utils;
using DataRecord = System.Data.IDataRecord;

namespace WeltaNex
{
    using Lime;

    /// <summary>
    /// Class FieldMenuItemsFactory
    /// </summary>
    class FieldMenuItemsFactory
    {
        public int AppendMenuItems(ToolStripItemCollection pItems)
        {
            SortedList<string, ToolStripMenuItem> tSortedFields            = null;
            SortedList<string, ToolStripMenuItem> tSortedBuiltinFields     = null;
            SortedList<string, ToolStripMenuItem> tSortedLinkedProperties  = null;
            ComReferences                         tReferences              = null;
            ToolStripMenuItem                     tLinkedField             = null;
            LDE.Class                             tClass                   = null;
            LDE.Class                             tSourceClass             = null;
            LDE.Fields                            tFields                  = null;
            LDE.Field                             tField                   = null;
            LDE.Field                             tLinkField               = null;
            string                                sClassName               = "";
            int                                   result                   = 0;

            try
            {
                // Only a collection that still holds just the "." placeholder is expanded;
                // anything else leaves pItems untouched and returns 0.
                if (pItems.Count == 1 && "." == pItems[0].Text)
                {
                    sClassName = (string)pItems[0].Tag;

                    // An unknown class name also leaves the placeholder in place and returns 0.
                    if (LimeInterop.Classes.Exists(sClassName))
                    {
                        // Class objects go to LimeInterop.Cache rather than tReferences, so the
                        // Terminate in finally does not release them.
                        tClass = LimeInterop.Cache.AddRef(LimeInterop.Classes.Item(sClassName));

                        pItems.Clear();
                        tReferences                 = new ComReferences();
                        tSortedFields               = new SortedList<string, ToolStripMenuItem>();
                        tSortedBuiltinFields        = new SortedList<string, ToolStripMenuItem>();
                        tSortedLinkedProperties     = new SortedList<string, ToolStripMenuItem>();
                        tFields                     = tReferences.AddRef(tClass.Fields);

                        // LDE collections are indexed from 1 to Count inclusive.
                        for (int n = 1; n <= tFields.Count; ++n)
                        {
                            tField = tReferences.AddRef(tFields.Item(n));

                            // Built-in fields skip IsFieldValid, so they are listed even when
                            // hidden everywhere or of an excluded type; for a duplicate local name
                            // the first field wins.
                            if (tField.BuiltIn)
                            {
                                if (!tSortedBuiltinFields.ContainsKey(tField.LocalName))
                                {
                                    tSortedBuiltinFields.Add(tField.LocalName, new ToolStripMenuItem(tField.LocalName));
                                }
                            }
                            else if (IsFieldValid(tField))
                            {
                                // A valid link field appears twice, as a plain item among the
                                // fields and as a submenu among the linked properties; e.g. a link
                                // into class "company" yields a submenu whose "." child has Tag
                                // "company".
                                if (tField.Type == LDE.FieldTypeEnum.lkFieldTypeLink && !tSortedLinkedProperties.ContainsKey(tField.LocalName))
                                {
                                    tLinkField = tReferences.AddRef(tField.LinkedField);
                                    tSourceClass = LimeInterop.Cache.AddRef(tLinkField.Class);

                                    tLinkedField = new ToolStripMenuItem(tField.LocalName);
                                    tLinkedField.DropDownItems.Add(".").Tag = tSourceClass.Name;

                                    tSortedLinkedProperties.Add(tField.LocalName, tLinkedField);
                                }

                                if (!tSortedFields.ContainsKey(tField.LocalName))
                                {
                                    tSortedFields.Add(tField.LocalName, new ToolStripMenuItem(tField.LocalName));
                                }
                            }
                        }

                        // SortedList orders each group by local name using the default string
                        // comparer.
                        for (int n = 0; n < tSortedFields.Count; ++n)
                        {
                            pItems.Add(tSortedFields.Values[n]);
                            // result counts field items but not separators; e.g. 3 valid fields
                            // (one a link) and 2 built-ins give 8 entries (3, separator, 2,
                            // separator, 1) but return 6.
                            ++result;
                        }

                        // The first separator is added only when at least one ordinary field was
                        // added; the second is always added, even when nothing follows it.
                        if (pItems.Count > 0)
                        {
                            pItems.Add("-");
                        }

                        for (int n = 0; n < tSortedBuiltinFields.Count; ++n)
                        {
                            pItems.Add(tSortedBuiltinFields.Values[n]);
                            ++result;
                        }

                        pItems.Add("-");

                        for (int n = 0; n < tSortedLinkedProperties.Count; ++n)
                        {
                            pItems.Add(tSortedLinkedProperties.Values[n]);
                            ++result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // tReferences is still null when the method did not expand anything.
                if (tReferences != null)
                {
                    tReferences.Terminate();
                }
            }
            return result;
        }

        public bool IsFieldValid(LDE.Field pField)
        {
            // A field hidden everywhere is rejected whatever its type; other Invisible values go
            // on to the type check.
            if (LDE.FieldInvisibleEnum.lkFieldInvisibleEverywhere == pField.Invisible)
            {
                return false;
            }

            // These multi-valued, document, XML, HTML and geography types are rejected; every
            // other type, links included, is accepted.
            switch (pField.Type)
            {
                case LDE.FieldTypeEnum.lkFieldTypeSet:
                case LDE.FieldTypeEnum.lkFieldTypeMultiLink:
                case LDE.FieldTypeEnum.lkFieldTypeDocument:
                case LDE.FieldTypeEnum.lkFieldTypeXMLNode:
                case LDE.FieldTypeEnum.lkFieldTypeXMLNodeList:
                case LDE.FieldTypeEnum.lkFieldTypeHTML:
                case LDE.FieldTypeEnum.lkFieldTypeGeography:
                    return false;
            }
            return true;
        }
    }
}
