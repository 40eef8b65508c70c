// Stands in for DevExpress.XtraCharts' layout persistence: writes the chart's appearance, titles, legend, diagram and
// series settings as XML and reads them back onto the live chart, leaving its series' names and points alone.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace DevExpress.XtraCharts
{
	internal static class ChartLayoutSerializer
	{
		internal static XmlDocument Save(ChartControl pChart)
		{
			XmlDocument pDoc = new XmlDocument();
			pDoc.AppendChild(pDoc.CreateXmlDeclaration("1.0", "utf-16", null));
			XmlElement pRoot = pDoc.CreateElement("ChartControl");
			pDoc.AppendChild(pRoot);
			pRoot.SetAttribute("AppearanceName", pChart.AppearanceName);
			pRoot.SetAttribute("BackColor", ToText(pChart.BackColor));
			pRoot.SetAttribute("RuntimeSelection", ToText(pChart.RuntimeSelection));
			SaveObject(pRoot, "BorderOptions", pChart.BorderOptions);
			SaveObject(pRoot, "FillStyle", pChart.FillStyle);
			SaveObject(pRoot, "Legend", pChart.Legend);
			SaveObject(pRoot, "OptionsPrint", pChart.OptionsPrint);
			XmlElement pTitles = AddElement(pRoot, "Titles");
			foreach (ChartTitle pTitle in pChart.Titles)
				SaveObject(pTitles, "ChartTitle", pTitle);
			SaveObject(pRoot, "Diagram", pChart.Diagram).SetAttribute("Type", pChart.Diagram.GetType().Name);
			SaveSeries(pRoot, "SeriesTemplate", pChart.SeriesTemplate);
			XmlElement pSeries = AddElement(pRoot, "Series");
			foreach (Series s in pChart.Series)
				SaveSeries(pSeries, "Item", s);
			return pDoc;
		}

		internal static void Load(ChartControl pChart, XmlDocument pDoc)
		{
			XmlElement pRoot = pDoc.DocumentElement;
			if (pRoot == null || pRoot.Name != "ChartControl")
				throw new XmlException("The stream holds no chart layout.");
			if (pRoot.HasAttribute("AppearanceName"))
				pChart.AppearanceName = pRoot.GetAttribute("AppearanceName");
			if (pRoot.HasAttribute("BackColor"))
				pChart.BackColor = (Color)FromText(typeof(Color), pRoot.GetAttribute("BackColor"));
			if (pRoot.HasAttribute("RuntimeSelection"))
				pChart.RuntimeSelection = (bool)FromText(typeof(bool), pRoot.GetAttribute("RuntimeSelection"));
			LoadObject(pRoot["BorderOptions"], pChart.BorderOptions);
			LoadObject(pRoot["FillStyle"], pChart.FillStyle);
			LoadObject(pRoot["Legend"], pChart.Legend);
			LoadObject(pRoot["OptionsPrint"], pChart.OptionsPrint);
			if (pRoot["Titles"] != null)
			{
				pChart.Titles.Clear();
				foreach (XmlElement e in pRoot["Titles"].ChildNodes)
				{
					ChartTitle pTitle = new ChartTitle();
					LoadObject(e, pTitle);
					pChart.Titles.Add(pTitle);
				}
			}
			XmlElement pDiagram = pRoot["Diagram"];
			if (pDiagram != null && pDiagram.GetAttribute("Type") == pChart.Diagram.GetType().Name)
				LoadObject(pDiagram, pChart.Diagram);
			LoadSeries(pRoot["SeriesTemplate"], pChart.SeriesTemplate);
			if (pRoot["Series"] != null)
			{
				// Settings go onto the series there are now, by position; the series keep their names and points.
				XmlNodeList pItems = pRoot["Series"].ChildNodes;
				for (int i = 0; i < pItems.Count && i < pChart.Series.Count; i++)
					LoadSeries((XmlElement)pItems[i], pChart.Series[i]);
			}
			pChart.Invalidate();
		}

		private static void SaveSeries(XmlElement pParent, string sName, SeriesBase pSeries)
		{
			XmlElement e = SaveObject(pParent, sName, pSeries);
			SaveObject(e, "View", pSeries.View).SetAttribute("ViewType", pSeries.View.ViewType.ToString());
			SaveObject(e, "Label", pSeries.Label);
			SaveObject(e, "PointOptions", pSeries.PointOptions);
		}

		private static void LoadSeries(XmlElement e, SeriesBase pSeries)
		{
			if (e == null)
				return;
			LoadObject(e, pSeries);
			// View settings apply only to a view of the same type.
			if (e["View"] != null && e["View"].GetAttribute("ViewType") == pSeries.View.ViewType.ToString())
			{
				LoadObject(e["View"], pSeries.View);
				LoadObject(e["Label"], pSeries.Label);
				LoadObject(e["PointOptions"], pSeries.PointOptions);
			}
		}

		/// <summary>Writes the stored values of pObject: simple values as attributes, element objects as children.</summary>
		private static XmlElement SaveObject(XmlElement pParent, string sName, object pObject)
		{
			XmlElement e = AddElement(pParent, sName);
			foreach (PropertyInfo p in GetProperties(pObject))
			{
				object pValue = p.GetValue(pObject, null);
				if (pValue == null)
					continue;
				if (IsElement(p.PropertyType))
					SaveObject(e, p.Name, pValue);
				else if (p.CanWrite && p.GetSetMethod() != null)
					e.SetAttribute(p.Name, ToText(pValue));
			}
			return e;
		}

		private static void LoadObject(XmlElement e, object pObject)
		{
			if (e == null || pObject == null)
				return;
			foreach (PropertyInfo p in GetProperties(pObject))
			{
				if (IsElement(p.PropertyType))
					LoadObject(e[p.Name], p.GetValue(pObject, null));
				else if (p.CanWrite && p.GetSetMethod() != null && e.HasAttribute(p.Name))
					p.SetValue(pObject, FromText(p.PropertyType, e.GetAttribute(p.Name)), null);
			}
		}

		private static System.Collections.Generic.IEnumerable<PropertyInfo> GetProperties(object pObject)
		{
			foreach (PropertyInfo p in pObject.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
				if (p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(XmlIgnoreAttribute), true)
					&& (IsElement(p.PropertyType) || IsSimple(p.PropertyType)))
					yield return p;
		}

		private static bool IsElement(Type t)
		{
			return t.IsClass && t.Namespace == typeof(ChartControl).Namespace && !typeof(System.Collections.IEnumerable).IsAssignableFrom(t);
		}

		private static bool IsSimple(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(Font) || t == typeof(Size) || t == typeof(object);
		}

		private static XmlElement AddElement(XmlElement pParent, string sName)
		{
			XmlElement e = pParent.OwnerDocument.CreateElement(sName);
			pParent.AppendChild(e);
			return e;
		}

		private static string ToText(object pValue)
		{
			if (pValue is IConvertible && !(pValue is Enum))
				return Convert.ToString(pValue, CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(pValue.GetType()).ConvertToInvariantString(pValue);
		}

		private static object FromText(Type t, string sText)
		{
			if (t == typeof(object))
			{
				// Untyped values (an axis range) come back as numbers where they are numbers.
				double d;
				return double.TryParse(sText, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (object)d : sText;
			}
			if (t.IsPrimitive || t == typeof(string))
				return Convert.ChangeType(sText, t, CultureInfo.InvariantCulture);
			return TypeDescriptor.GetConverter(t).ConvertFromInvariantString(sText);
		}
	}
}
