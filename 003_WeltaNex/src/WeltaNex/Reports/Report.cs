/*
 * A report definition made of its own property dictionary plus chart, pivot (with its field list)
 * and preview page parts, persisted as XML with report, properties, pivot, chart and preview
 * sections. LoadContents parses bytes and fills each part's dictionary through LoadReport, then
 * clears Modified. SaveContents and SaveToFile build a fresh skeleton document and write every
 * part back through SaveReport. Any accepted SetProperty here or in a part sets Modified, which
 * raises ModifiedStatusChanged only when the value actually changes.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using WeltaNex.Utils;

namespace WeltaNex.Reports
{
	internal class Report : PropertiesBase
	{
		private ReportChart m_pChart;
		private bool m_bModified = false;
		private ReportPivot m_pPivot;
		private PreviewPage m_pPreviewPage;

		public EventHandler ModifiedStatusChanged;

		public Report() : base(new System.Collections.Specialized.StringDictionary())
		{
			m_pPivot = new ReportPivot(this);
			m_pChart = new ReportChart(this);
			m_pPreviewPage = new PreviewPage(this);
		}

		/// <summary>
		/// Null or empty data leaves a blank report. Otherwise the parts are created first so that
		/// LoadContents has dictionaries to fill.
		/// </summary>
		public Report(byte[] arrData) : base(new System.Collections.Specialized.StringDictionary())
		{
			m_pPivot = new ReportPivot(this);
			m_pChart = new ReportChart(this);
			m_pPreviewPage = new PreviewPage(this);
			if ((arrData != null) && (arrData.Length > 0))
			{
				LoadContents(arrData);
			}
		}

		public string BaseFilterXml
		{
			get
			{
				return GetProperty("filterxml", "");
			}
			set
			{
				SetProperty("filterxml", value);
			}
		}

		public string Category
		{
			get
			{
				return GetProperty("category", "");
			}
			set
			{
				SetProperty("category", value);
			}
		}

		public ReportChart Chart
		{
			get
			{
				return m_pChart;
			}
		}

		public string Class
		{
			get
			{
				// Falls back to supportedclass when class is empty, so a report that stores only
				// that key still resolves a class.
				string sClass = GetProperty("class", "");
				if (sClass.Length == 0)
				{
					sClass = GetProperty("supportedclass", "");
				}
				return sClass;
			}
		}

		public string CreatedBy
		{
			get
			{
				return GetProperty("createdby", "");
			}
		}

		public string CreatedTimestamp
		{
			get
			{
				return GetProperty("createdtimestamp", "");
			}
		}

		public bool HasBaseFilter
		{
			get
			{
				return (this.BaseFilterXml.Length > 0);
			}
		}

		public bool HasLockFilter
		{
			get
			{
				return (this.LockFilterXml.Length > 0);
			}
		}

		public bool IsNew
		{
			get
			{
				// A report counts as new until SetUpdateInfo has stored a creator or creation
				// time. ReportChart.Edited relies on this.
				return ((this.CreatedBy.Length == 0) && (this.CreatedTimestamp.Length == 0));
			}
		}

		public string LockFilterXml
		{
			get
			{
				return GetProperty("lockfilterxml", "");
			}
			set
			{
				SetProperty("lockfilterxml", value);
			}
		}

		public bool Modified
		{
			get
			{
				return m_bModified;
			}
			set
			{
				// The event fires only on a real change, so repeated writes that keep the report
				// dirty raise it once.
				if (m_bModified != value)
				{
					m_bModified = value;
					if (ModifiedStatusChanged != null)
					{
						ModifiedStatusChanged(this, new System.EventArgs());
					}
				}
			}
		}

		public string ModifiedBy
		{
			get
			{
				return GetProperty("modifiedby", "");
			}
		}

		public string ModifiedTimestamp
		{
			get
			{
				return GetProperty("modifiedtimestamp", "");
			}
		}

		public string Name
		{
			get
			{
				return GetProperty("name", "");
			}
			set
			{
				SetProperty("name", value);
			}
		}

		public ReportPivot Pivot
		{
			get
			{
				return m_pPivot;
			}
		}

		public int Policy
		{
			get
			{
				// Defaults to 2 when no policy property is stored.
				return GetProperty("policy", 2);
			}
			set
			{
				SetProperty("policy", value);
			}
		}

		public PreviewPage PreviewPage
		{
			get
			{
				return m_pPreviewPage;
			}
		}

		private XmlDocument CreateXmlDocument()
		{
			XmlDocument pXmlDocument = new XmlDocument();
			// The skeleton has properties, pivot and chart sections but no preview or chart/pivot
			// properties elements. SelectSingleNode creates those while saving.
			pXmlDocument.LoadXml(@"<?xml version=""1.0"" encoding=""utf-16"" ?><report><properties/><pivot/><chart/></report>");
			return pXmlDocument;
		}

		public LDE.Class GetClass()
		{
			string sClass = this.Class;
			// Returns null when no class name is stored, whether under class or supportedclass.
			if (sClass.Length > 0)
			{
				return LimeInterop.Cache.AddRef(LimeInterop.Classes.Item(sClass));
			}
			return null;
		}

		public void LoadContents(byte[] arrData)
		{
			MemoryStream pMemoryStream = null;
			XmlDocument pXmlDocument = null;
			if (arrData != null)
			{
				// Only the report's own properties are cleared here. The part dictionaries are
				// cleared one by one inside LoadProperties.
				m_pProperties.Clear();
				pMemoryStream = new MemoryStream();
				pMemoryStream.Write(arrData, 0, arrData.Length);
				pMemoryStream.Flush();
				pMemoryStream.Position = 0;
				pXmlDocument = new XmlDocument();
				pXmlDocument.Load(pMemoryStream);
				LoadReport(pXmlDocument);
			}
			// Runs both after loading and when the data is null. LoadProperties writes the
			// dictionaries directly without SetProperty, so this line also resets any earlier
			// dirty state.
			this.Modified = false;
		}

		private void LoadFields(XmlDocument pXmlDocument)
		{
			XmlNodeList pXmlNodeList = pXmlDocument.SelectNodes("/report/pivot/fields/field");
			ReportField pReportField = null;

			// The existing field list is replaced, not merged. Field elements with no children are
			// skipped, so a field saved without properties does not come back.
			m_pPivot.Fields.Clear();
			foreach (XmlNode pXmlNode in pXmlNodeList)
			{
				if (pXmlNode.ChildNodes.Count > 0)
				{
					pReportField = new ReportField(this);
					LoadProperties(pReportField.Properties, pXmlNode.ChildNodes);
					m_pPivot.Fields.Add(pReportField);
				}
			}
		}

		private void LoadProperties(System.Collections.Specialized.StringDictionary pProperties, XmlNodeList pPropertyNodes)
		{			
			// Each element is expected to carry exactly one attribute, whose name is the key and
			// whose value is the value: for example, a property element with caption="Sales"
			// yields caption = Sales. Elements with zero or several attributes are ignored.
			// StringDictionary.Add throws on a duplicate key.
			pProperties.Clear();
			foreach (XmlElement pXmlElement in pPropertyNodes)
			{
				if (pXmlElement.Attributes.Count == 1)
				{
					pProperties.Add(pXmlElement.Attributes[0].Name, pXmlElement.Attributes[0].Value);
				}
			}
		}

		private void LoadReport(XmlDocument pXmlDocument)
		{
			// These paths have no leading slash but are evaluated from the document node, so they
			// select the same elements as the absolute paths used below.
			LoadProperties(this.Properties, pXmlDocument.SelectNodes("report/properties/property"));
			LoadProperties(m_pChart.Properties, pXmlDocument.SelectNodes("report/chart/properties/property"));
			LoadProperties(m_pPivot.Properties, pXmlDocument.SelectNodes("report/pivot/properties/property"));
			// Preview properties sit directly under preview, while header and footer properties
			// sit in child elements of their own. SaveReport writes the same layout, and touching
			// Footer and Header here creates them if needed.
			LoadProperties(m_pPreviewPage.Properties, pXmlDocument.SelectNodes("/report/preview/property"));
			LoadProperties(m_pPreviewPage.Footer.Properties, pXmlDocument.SelectNodes("/report/preview/footer/property"));
			LoadProperties(m_pPreviewPage.Header.Properties, pXmlDocument.SelectNodes("/report/preview/header/property"));

			LoadFields(pXmlDocument);
		}

		public byte[] SaveContents(bool bSetUpdateInfo)
		{
			XmlDocument pXmlDocument = null;
			MemoryStream pMemoryStream = null;
			byte[] arrData = null;

			// Stamping the creator or modifier goes through SetProperty and so sets Modified.
			// Nothing in this method clears Modified afterwards.
			if (bSetUpdateInfo)
			{
				SetUpdateInfo();
			}
			pXmlDocument = CreateXmlDocument();
			SaveReport(pXmlDocument);
			pMemoryStream = new MemoryStream();
			pXmlDocument.Save(pMemoryStream);
			pMemoryStream.Flush();
			pMemoryStream.Position = 0;
			// The whole stream is copied into an array sized to its length. The Read call converts
			// that length to an int.
			arrData = new byte[pMemoryStream.Length];
			pMemoryStream.Read(arrData, 0, Convert.ToInt32(pMemoryStream.Length));
			return arrData;
		}

		private void SaveFields(XmlDocument pXmlDocument)
		{
			XmlElement pXmlElement = SelectSingleNode(pXmlDocument, "/report/pivot/fields", true);
			if (pXmlElement.ChildNodes.Count > 0)
			{
				// Removal runs backwards so the indexes of the remaining children stay valid while
				// nodes are removed.
				for (int nCounter = pXmlElement.ChildNodes.Count-1; nCounter >= 0; nCounter--)
				{
					XmlNode pXmlNode = pXmlElement.ChildNodes[nCounter];
					pXmlElement.RemoveChild(pXmlNode);
				}
			}

			foreach (ReportField pReportField in m_pPivot.Fields)
			{
				// Fields without properties are not written, which matches LoadFields skipping
				// empty field elements.
				if (pReportField.Properties.Count > 0)
				{
					XmlElement pField = pXmlDocument.CreateElement("field");
					SaveProperties(pReportField.Properties, pXmlDocument, pField);
					pXmlElement.AppendChild(pField);
				}
			}
		}

		private void SaveProperties(System.Collections.Specialized.StringDictionary pProperties, XmlDocument pXmlDocument, XmlNode pPropertiesElement)
		{
			XmlElement pPropertyElement = null;
			
			if (pPropertiesElement.ChildNodes.Count > 0)
			{
				for (int nCounter = pPropertiesElement.ChildNodes.Count-1; nCounter >= 0; nCounter--)
				{
					XmlNode pXmlNode = pPropertiesElement.ChildNodes[nCounter];
					pPropertiesElement.RemoveChild(pXmlNode);
				}
			}
			
			// Each key becomes its own property element with a single attribute, which is the form
			// LoadProperties reads back.
			foreach (string sName in pProperties.Keys)
			{
				pPropertyElement = pXmlDocument.CreateElement("property");
				pPropertyElement.SetAttribute(sName, pProperties[sName]);
				pPropertiesElement.AppendChild(pPropertyElement);
			}
		}

		private void SaveReport(XmlDocument pXmlDocument)
		{
			SaveProperties(this.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/properties", true));
			SaveProperties(m_pChart.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/chart/properties", true));
			SaveProperties(m_pPivot.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/pivot/properties", true));
			// The preview element is filled before footer and header are created as its children.
			// SaveProperties removes all existing children first, so filling preview after them
			// would delete them.
			SaveProperties(m_pPreviewPage.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/preview", true));
			SaveProperties(m_pPreviewPage.Footer.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/preview/footer", true));
			SaveProperties(m_pPreviewPage.Header.Properties, pXmlDocument, SelectSingleNode(pXmlDocument, "/report/preview/header", true));

			SaveFields(pXmlDocument);
		}

		public void SaveToFile(string sFileName)
		{
			XmlDocument pXmlDocument = CreateXmlDocument();
			SaveReport(pXmlDocument);
			pXmlDocument.Save(sFileName);
		}

		/// <summary>
		/// When the path is missing and bCreate is set, the parent path is resolved recursively and
		/// the last segment is appended as a new element. For example, /report/preview/footer on
		/// the skeleton first creates preview under report, then footer under it. Every segment is
		/// used directly as an element name.
		/// </summary>
		private XmlElement SelectSingleNode(XmlDocument pXmlDocument, string sXPath, bool bCreate)
		{
			XmlElement pXmlNode = null;
			XmlElement pNewNode = null;
			int nIndex = 0;
			string sSubXPath="";
			
			pXmlNode = (XmlElement)pXmlDocument.SelectSingleNode(sXPath);
			if ((pXmlNode == null) & bCreate)
			{
				nIndex = sXPath.LastIndexOf("/");
				sSubXPath = sXPath.Substring(0, nIndex);
				pNewNode = SelectSingleNode(pXmlDocument, sSubXPath, bCreate);
				pXmlNode = pXmlDocument.CreateElement(sXPath.Substring(nIndex+1));
				pNewNode.AppendChild(pXmlNode);
			}
			return pXmlNode;
		}

		public void SetClass(LDE.Class pClass)
		{
			// Passing null stores an empty class name, so Class then falls back to supportedclass.
			if (pClass != null)
			{
				SetProperty("class", pClass.Name);
			}
			else
			{
				SetProperty("class", "");
			}
		}

		protected override bool SetProperty(string sName, string sValue)
		{
			bool bRet = base.SetProperty (sName, sValue);
			if (bRet)
			{
				this.Modified = bRet;
			}
			return bRet;
		}
		protected override bool SetProperty(string sName, int nValue)
		{
			bool bRet = base.SetProperty (sName, nValue.ToString());
			if (bRet)
			{
				this.Modified = bRet;
			}
			return bRet;
		}

		public void SetUpdateInfo()
		{
			try
			{
				// The first stamp goes to createdby and createdtimestamp, and later ones to
				// modifiedby and modifiedtimestamp. Timestamps use local time in the yyyy-MM-dd
				// HH:mm:ss pattern.
				if (this.CreatedBy.Length == 0)
				{
					SetProperty("createdby", LimeInterop.Cache.AddRef(LimeInterop.Application.ActiveUser).UserName);
					SetProperty("createdtimestamp", string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
				}
				else
				{
					SetProperty("modifiedby", LimeInterop.Cache.AddRef(LimeInterop.Application.ActiveUser).UserName);
					SetProperty("modifiedtimestamp", string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
				}
			}
			catch (Exception pException)
			{
				Jalvedor.DebugPrint(pException);
			}
		}
	}
}
