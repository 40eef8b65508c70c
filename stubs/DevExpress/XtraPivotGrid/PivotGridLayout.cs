// Stand-in for the DevExpress.XtraPivotGrid layout persistence that 003 WeltaNex uses (own code, written from its
// callers): SaveLayoutToXml/RestoreLayoutFromXml write and read the grid's options, appearances, format conditions
// and the settings of each field, matched by field Name, as an XML file.
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using DevExpress.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.Utils;
using DevExpress.XtraGrid;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridControl
    {
        private static readonly string[] s_oFormatNames = { "ValueFormat", "CellFormat", "TotalCellFormat", "GrandTotalCellFormat", "TotalValueFormat" };

        /// <summary>Writes the layout of the grid to an XML file.</summary>
        public void SaveLayoutToXml(string sPath)
        {
            // The XML written here has a PivotGridLayout root and this stub's own element names.
            // DevExpress writes its layouts with an XtraSerializer root, so layout files from the
            // real grid and this stub cannot be read by each other.
            XmlDocument pDoc = new XmlDocument();
            XmlElement pRoot = pDoc.CreateElement("PivotGridLayout");
            pDoc.AppendChild(pRoot);

            pRoot.AppendChild(WriteProperties(pDoc, "OptionsView", m_pOptionsView));
            pRoot.AppendChild(WriteProperties(pDoc, "OptionsPrint", m_pOptionsPrint));

            XmlElement pAppearances = pDoc.CreateElement("Appearance");
            foreach (KeyValuePair<string, AppearanceObject> pAppearance in m_pAppearance.All)
            {
                pAppearances.AppendChild(WriteAppearance(pDoc, pAppearance.Key, pAppearance.Value));
            }

            pRoot.AppendChild(pAppearances);

            XmlElement pFields = pDoc.CreateElement("Fields");
            foreach (PivotGridField pField in m_oFields)
            {
                XmlElement pElement = pDoc.CreateElement("Field");
                pElement.SetAttribute("Name", pField.Name);
                pElement.SetAttribute("Area", pField.Area.ToString());
                pElement.SetAttribute("AreaIndex", pField.AreaIndex.ToString(CultureInfo.InvariantCulture));
                pElement.SetAttribute("Width", pField.Width.ToString(CultureInfo.InvariantCulture));
                pElement.SetAttribute("SummaryType", pField.SummaryType.ToString());
                pElement.SetAttribute("SummaryDisplayType", pField.SummaryDisplayType.ToString());
                pElement.SetAttribute("SortMode", pField.SortMode.ToString());
                pElement.SetAttribute("TopValueCount", pField.TopValueCount.ToString(CultureInfo.InvariantCulture));
                pElement.SetAttribute("TopValueType", pField.TopValueType.ToString());
                pElement.SetAttribute("TopValueShowOthers", pField.TopValueShowOthers.ToString());
                pElement.SetAttribute("EmptyCellText", pField.EmptyCellText);
                pElement.SetAttribute("EmptyValueText", pField.EmptyValueText);
                pElement.SetAttribute("UnboundType", pField.UnboundType.ToString());
                pElement.SetAttribute("AllowDrag", pField.Options.AllowDrag.ToString());
                pElement.SetAttribute("AllowFilter", pField.Options.AllowFilter.ToString());
                PivotGridField pSortBy = pField.SortBySummaryInfo.Field as PivotGridField;
                if (pSortBy != null)
                {
                    pElement.SetAttribute("SortBySummaryField", pSortBy.Name);
                }

                for (int i = 0; i < s_oFormatNames.Length; i++)
                {
                    FormatInfo pFormat = GetFormat(pField, i);
                    XmlElement pFormatElement = pDoc.CreateElement(s_oFormatNames[i]);
                    pFormatElement.SetAttribute("FormatString", pFormat.FormatString);
                    pFormatElement.SetAttribute("FormatType", pFormat.FormatType.ToString());
                    pElement.AppendChild(pFormatElement);
                }

                if (pField.FilterValues.HasFilter)
                {
                    XmlElement pFilter = pDoc.CreateElement("ValuesExcluded");
                    foreach (object pValue in pField.FilterValues.ValuesExcluded)
                    {
                        pFilter.AppendChild(WriteValue(pDoc, "Value", pValue));
                    }

                    pElement.AppendChild(pFilter);
                }

                pFields.AppendChild(pElement);
            }

            pRoot.AppendChild(pFields);

            XmlElement pConditions = pDoc.CreateElement("FormatConditions");
            foreach (PivotGridStyleFormatCondition pCondition in m_oFormatConditions)
            {
                XmlElement pElement = pDoc.CreateElement("FormatCondition");
                pElement.SetAttribute("Condition", pCondition.Condition.ToString());
                pElement.SetAttribute("Field", pCondition.Field != null ? pCondition.Field.Name : "");
                pElement.SetAttribute("ApplyToCell", pCondition.ApplyToCell.ToString());
                pElement.SetAttribute("ApplyToTotalCell", pCondition.ApplyToTotalCell.ToString());
                pElement.SetAttribute("ApplyToGrandTotalCell", pCondition.ApplyToGrandTotalCell.ToString());
                if (pCondition.Value1 != null)
                {
                    pElement.AppendChild(WriteValue(pDoc, "Value1", pCondition.Value1));
                }

                if (pCondition.Value2 != null)
                {
                    pElement.AppendChild(WriteValue(pDoc, "Value2", pCondition.Value2));
                }

                pElement.AppendChild(WriteAppearance(pDoc, "Appearance", pCondition.Appearance));
                pConditions.AppendChild(pElement);
            }

            pRoot.AppendChild(pConditions);
            pDoc.Save(sPath);
        }

        /// <summary>Reads a layout written by SaveLayoutToXml; each field's settings go to the field of the same Name.</summary>
        public void RestoreLayoutFromXml(string sPath)
        {
            XmlDocument pDoc = new XmlDocument();
            pDoc.Load(sPath);
            XmlElement pRoot = pDoc.DocumentElement;
            if (pRoot == null || pRoot.Name != "PivotGridLayout")
            {
                throw new XmlException("The file holds no pivot grid layout: " + sPath);
            }

            BeginUpdate();
            try
            {
                ReadProperties(pRoot["OptionsView"], m_pOptionsView);
                ReadProperties(pRoot["OptionsPrint"], m_pOptionsPrint);

                XmlElement pAppearances = pRoot["Appearance"];
                if (pAppearances != null)
                {
                    foreach (KeyValuePair<string, AppearanceObject> pAppearance in m_pAppearance.All)
                    {
                        ReadAppearance(pAppearances[pAppearance.Key], pAppearance.Value);
                    }
                }

                Dictionary<PivotGridField, string> oSortBy = new Dictionary<PivotGridField, string>();
                XmlElement pFields = pRoot["Fields"];
                if (pFields != null)
                {
                    foreach (XmlElement pElement in pFields.GetElementsByTagName("Field"))
                    {
                        PivotGridField pField = m_oFields.GetFieldByName(pElement.GetAttribute("Name"));
                        if (pField == null)
                        {
                            continue;
                        }

                        pField.SetAreaRaw(ReadEnum(pElement, "Area", pField.Area));
                        pField.SetAreaIndexRaw(ReadInt(pElement, "AreaIndex", pField.AreaIndex));
                        pField.SetWidthRaw(ReadInt(pElement, "Width", pField.Width));
                        pField.SummaryType = ReadEnum(pElement, "SummaryType", pField.SummaryType);
                        pField.SummaryDisplayType = ReadEnum(pElement, "SummaryDisplayType", pField.SummaryDisplayType);
                        pField.SortMode = ReadEnum(pElement, "SortMode", pField.SortMode);
                        pField.TopValueCount = ReadInt(pElement, "TopValueCount", pField.TopValueCount);
                        pField.TopValueType = ReadEnum(pElement, "TopValueType", pField.TopValueType);
                        pField.TopValueShowOthers = ReadBool(pElement, "TopValueShowOthers", pField.TopValueShowOthers);
                        pField.EmptyCellText = pElement.GetAttribute("EmptyCellText");
                        pField.EmptyValueText = pElement.GetAttribute("EmptyValueText");
                        pField.UnboundType = ReadEnum(pElement, "UnboundType", pField.UnboundType);
                        pField.Options.AllowDrag = ReadEnum(pElement, "AllowDrag", pField.Options.AllowDrag);
                        pField.Options.AllowFilter = ReadEnum(pElement, "AllowFilter", pField.Options.AllowFilter);
                        if (pElement.HasAttribute("SortBySummaryField"))
                        {
                            oSortBy[pField] = pElement.GetAttribute("SortBySummaryField");
                        }

                        for (int i = 0; i < s_oFormatNames.Length; i++)
                        {
                            XmlElement pFormatElement = pElement[s_oFormatNames[i]];
                            if (pFormatElement != null)
                            {
                                FormatInfo pFormat = GetFormat(pField, i);
                                pFormat.FormatString = pFormatElement.GetAttribute("FormatString");
                                pFormat.FormatType = ReadEnum(pFormatElement, "FormatType", pFormat.FormatType);
                            }
                        }

                        XmlElement pFilter = pElement["ValuesExcluded"];
                        List<object> oExcluded = new List<object>();
                        if (pFilter != null)
                        {
                            foreach (XmlElement pValue in pFilter.GetElementsByTagName("Value"))
                            {
                                oExcluded.Add(ReadValue(pValue));
                            }
                        }

                        pField.FilterValues.SetExcludedRaw(oExcluded.Count > 0 ? oExcluded.ToArray() : null);
                    }
                }

                foreach (KeyValuePair<PivotGridField, string> pSortBy in oSortBy)
                {
                    pSortBy.Key.SortBySummaryInfo.SetFieldRaw(m_oFields.GetFieldByName(pSortBy.Value));
                }

                NormalizeAreaIndexes();

                XmlElement pConditions = pRoot["FormatConditions"];
                if (pConditions != null)
                {
                    m_oFormatConditions.Clear();
                    foreach (XmlElement pElement in pConditions.GetElementsByTagName("FormatCondition"))
                    {
                        PivotGridStyleFormatCondition pCondition = new PivotGridStyleFormatCondition();
                        pCondition.Condition = ReadEnum(pElement, "Condition", FormatConditionEnum.None);
                        pCondition.Field = m_oFields.GetFieldByName(pElement.GetAttribute("Field"));
                        pCondition.ApplyToCell = ReadBool(pElement, "ApplyToCell", true);
                        pCondition.ApplyToTotalCell = ReadBool(pElement, "ApplyToTotalCell", true);
                        pCondition.ApplyToGrandTotalCell = ReadBool(pElement, "ApplyToGrandTotalCell", true);
                        pCondition.Value1 = pElement["Value1"] != null ? ReadValue(pElement["Value1"]) : null;
                        pCondition.Value2 = pElement["Value2"] != null ? ReadValue(pElement["Value2"]) : null;
                        ReadAppearance(pElement["Appearance"], pCondition.Appearance);
                        m_oFormatConditions.Add(pCondition);
                    }
                }

                m_bDirty = true;
            }
            finally
            {
                EndUpdate();
            }
        }

        private static FormatInfo GetFormat(PivotGridField pField, int nIndex)
        {
            switch (nIndex)
            {
                case 0: return pField.ValueFormat;
                case 1: return pField.CellFormat;
                case 2: return pField.TotalCellFormat;
                case 3: return pField.GrandTotalCellFormat;
                default: return pField.TotalValueFormat;
            }
        }

        /// <summary>Writes the bool, int and DefaultBoolean properties of an options object as attributes.</summary>
        private static XmlElement WriteProperties(XmlDocument pDoc, string sName, object pOptions)
        {
            XmlElement pElement = pDoc.CreateElement(sName);
            foreach (PropertyInfo pProperty in pOptions.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pProperty.CanRead && pProperty.CanWrite)
                {
                    pElement.SetAttribute(pProperty.Name, Convert.ToString(pProperty.GetValue(pOptions, null), CultureInfo.InvariantCulture));
                }
            }

            return pElement;
        }

        private static void ReadProperties(XmlElement pElement, object pOptions)
        {
            if (pElement == null)
            {
                return;
            }

            foreach (PropertyInfo pProperty in pOptions.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (pProperty.CanRead && pProperty.CanWrite && pElement.HasAttribute(pProperty.Name))
                {
                    string sValue = pElement.GetAttribute(pProperty.Name);
                    object pValue = pProperty.PropertyType.IsEnum
                        ? Enum.Parse(pProperty.PropertyType, sValue)
                        : Convert.ChangeType(sValue, pProperty.PropertyType, CultureInfo.InvariantCulture);
                    pProperty.SetValue(pOptions, pValue, null);
                }
            }
        }

        private static XmlElement WriteAppearance(XmlDocument pDoc, string sName, AppearanceObject pAppearance)
        {
            XmlElement pElement = pDoc.CreateElement(sName);
            pElement.SetAttribute("BackColor", ColorTranslator.ToHtml(pAppearance.BackColor));
            pElement.SetAttribute("BackColor2", ColorTranslator.ToHtml(pAppearance.BackColor2));
            pElement.SetAttribute("BorderColor", ColorTranslator.ToHtml(pAppearance.BorderColor));
            pElement.SetAttribute("ForeColor", ColorTranslator.ToHtml(pAppearance.ForeColor));
            if (pAppearance.Font != null)
            {
                pElement.SetAttribute("Font", TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(pAppearance.Font));
            }

            pElement.SetAttribute("UseBackColor", pAppearance.Options.UseBackColor.ToString());
            pElement.SetAttribute("UseFont", pAppearance.Options.UseFont.ToString());
            pElement.SetAttribute("UseForeColor", pAppearance.Options.UseForeColor.ToString());
            return pElement;
        }

        private static void ReadAppearance(XmlElement pElement, AppearanceObject pAppearance)
        {
            if (pElement == null)
            {
                return;
            }

            pAppearance.BackColor = ColorTranslator.FromHtml(pElement.GetAttribute("BackColor"));
            pAppearance.BackColor2 = ColorTranslator.FromHtml(pElement.GetAttribute("BackColor2"));
            pAppearance.BorderColor = ColorTranslator.FromHtml(pElement.GetAttribute("BorderColor"));
            pAppearance.ForeColor = ColorTranslator.FromHtml(pElement.GetAttribute("ForeColor"));
            if (pElement.HasAttribute("Font"))
            {
                pAppearance.Font = (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(pElement.GetAttribute("Font"));
            }

            pAppearance.Options.UseBackColor = ReadBool(pElement, "UseBackColor", false);
            pAppearance.Options.UseFont = ReadBool(pElement, "UseFont", false);
            pAppearance.Options.UseForeColor = ReadBool(pElement, "UseForeColor", false);
        }

        /// <summary>Writes a value with its type, so that it reads back as the same type.</summary>
        private static XmlElement WriteValue(XmlDocument pDoc, string sName, object pValue)
        {
            XmlElement pElement = pDoc.CreateElement(sName);
            if (pValue == null || pValue is DBNull)
            {
                pElement.SetAttribute("Type", "null");
                return pElement;
            }

            pElement.SetAttribute("Type", pValue.GetType().FullName);
            pElement.InnerText = pValue is DateTime
                ? ((DateTime)pValue).ToString("o", CultureInfo.InvariantCulture)
                : Convert.ToString(pValue, CultureInfo.InvariantCulture);
            return pElement;
        }

        private static object ReadValue(XmlElement pElement)
        {
            string sType = pElement.GetAttribute("Type");
            if (sType == "null")
            {
                return DBNull.Value;
            }

            Type pType = Type.GetType(sType) ?? typeof(string);
            if (pType == typeof(DateTime))
            {
                return DateTime.Parse(pElement.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            return Convert.ChangeType(pElement.InnerText, pType, CultureInfo.InvariantCulture);
        }

        private static T ReadEnum<T>(XmlElement pElement, string sName, T nDefault) where T : struct
        {
            T nValue;
            return pElement.HasAttribute(sName) && Enum.TryParse(pElement.GetAttribute(sName), out nValue) ? nValue : nDefault;
        }

        private static int ReadInt(XmlElement pElement, string sName, int nDefault)
        {
            int nValue;
            return int.TryParse(pElement.GetAttribute(sName), NumberStyles.Integer, CultureInfo.InvariantCulture, out nValue) ? nValue : nDefault;
        }

        private static bool ReadBool(XmlElement pElement, string sName, bool bDefault)
        {
            bool bValue;
            return bool.TryParse(pElement.GetAttribute(sName), out bValue) ? bValue : bDefault;
        }
    }
}
