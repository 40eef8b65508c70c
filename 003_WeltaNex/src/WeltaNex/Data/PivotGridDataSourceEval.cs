/*
 * Loads report records over LDE as an XML node list and serves them by index. SetLimeFields
 * decides which data fields the binding needs. Requery turns those fields into a filter on empty
 * values and a view, runs a distinct query, and parses its XML into m_pRecords. Inheriting
 * ComReferences lets COM objects obtained through AddRef or AddRefNV be tracked on the instance.
 * PivotGridDataSource derives from this class and reuses its fields, records, view and requery
 * flag with its own query and field logic.
 */
using LDE;
using WeltaNex.Reports;
using WeltaNex.Utils;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Xml;


namespace WeltaNex.Data {
	class PivotGridDataSourceEval : ComReferences, WeltaNex.Interfaces.IBrickDataSource {
		protected LDE.Class m_pClass = null;
		protected LDE.Fields m_pFields = null;
		protected System.Xml.XmlNodeList m_pRecords = null;
		protected Context m_pContext = null;
		protected Report m_pReport;
		protected System.Collections.Specialized.StringCollection m_pLimeFields = null;
		/// <summary>
		/// Starts true, so the first Requery always queries.
		/// </summary>
		protected bool m_bNeedsRequery = true;
		/// <summary>
		/// Stays empty unless it is set by the second constructor or by SetLimeFields(string).
		/// </summary>
		private string m_sDataBinding = "";

		protected PivotGridDataSourceEval(Context pContext) {
			m_pContext = pContext;
			m_pReport = m_pContext.Report;
			m_pClass = m_pReport.GetClass();
			m_pFields = this.AddRefNV(m_pClass.Fields);
		}

		public PivotGridDataSourceEval(Context pContext, string sDataBinding) {
			this.m_pContext = pContext;
			this.m_pReport = m_pContext.Report;
			this.m_pClass = m_pReport.GetClass();
			this.m_pFields = this.AddRefNV((m_pClass.Fields));
			this.m_sDataBinding = sDataBinding;
		}

		public Context Context {
			get { return (this.m_pContext); }
		}

		public virtual int Count {
			get {
				if (m_pRecords == null) {
					return 0;
				}
				return (m_pRecords.Count);
			}
		}

		public virtual System.Data.DataTable DataTable {
			get { return (null); }
		}

		public virtual int FullCount {
			get {
				if (m_pRecords == null) {
					return 0;
				}
				return (m_pRecords.Count);
			}
		}

		/// <summary>
		/// Throws instead of returning null when no records are loaded or the index lies outside 0
		/// to Count-1.
		/// </summary>
		public System.Xml.XmlElement this[int i] {
			get {
				if (m_pRecords == null) {
					throw new AddinException("m_pRecords is null.");
				}
				if (i >= m_pRecords.Count || i < 0) {
					throw new AddinException("Invalid arg. Index is out of bounds.");
				}
				return ((XmlElement)this.m_pRecords[i]);
			}
		}

		/// <summary>
		/// True when every item of b is in a, so an empty b gives true. Example: a {x,y,z} and b
		/// {x,y} give true.
		/// </summary>
		protected bool AContainsB(StringCollection a, StringCollection b) {
			bool bContainsB = true;
			for (int index = 0; index < b.Count && bContainsB; index++) {
				if (a.Contains(b[index]) == false) {
					bContainsB = false;
				}
			}
			return (bContainsB);
		}

		/// <summary>
		/// Counts the items found in only one of the two collections. Example: a {x,y} and b {y,z}
		/// give 2, and identical collections give 0.
		/// </summary>
		protected int Compare(StringCollection a, StringCollection b) {
			int nEquals = 0;
			for (int index = 0; index < a.Count; index++) {
				if (b.Contains(a[index]) == false) {
					nEquals++; // Count Old Fields
				}
			}
			for (int index = 0; index < b.Count; index++) {
				if (a.Contains(b[index]) == false) {
					nEquals++; // Count New Fields
				}
			}
			return (nEquals);
		}
		/// <summary>
		/// Adds not-equal conditions for each data field, by data type: long-like fields get null
		/// and 0, dates get null, and text and option fields get the empty string. Conditions are
		/// joined with And once the filter holds more than one.
		/// </summary>
		private Filter CreateFilter() {
			LDE.Field pField = null;
			Filter pFilter = null;
			ConditionTypeEnum nConditionType = ConditionTypeEnum.lkConditionTypeUnspecified;
			FilterDecoratorEnum nFilterDecorator = FilterDecoratorEnum.lkFilterDecoratorNone;
			DataTypeEnum nDataType = DataTypeEnum.lkDataTypeUnspecified;

			pFilter = (LDE.Filter)CreateObject("LDE.Filter");
			foreach (string fieldName in m_pLimeFields) {
				pField = AddRef(m_pFields.Lookup(fieldName, LDE.LookupFieldEnum.lkLookupFieldByPath));
				switch (pField.DataType) {
					case DataTypeEnum.lkDataTypeDateTime:
						nDataType = DataTypeEnum.lkDataTypeDateTime;
						break;
					case DataTypeEnum.lkDataTypeLong:
					case DataTypeEnum.lkDataTypeDouble:
					case DataTypeEnum.lkDataTypeCurrency:
					case DataTypeEnum.lkDataTypeBoolean:
						if (pField.Type == FieldTypeEnum.lkFieldTypeOption) {
							nDataType = DataTypeEnum.lkDataTypeText;
						} else {
							nDataType = DataTypeEnum.lkDataTypeLong;
						}
						break;
					case DataTypeEnum.lkDataTypeText:
						nDataType = DataTypeEnum.lkDataTypeText;
						break;
				}
				switch (nDataType) {
					case DataTypeEnum.lkDataTypeLong:
						pFilter.AddCondition(fieldName, OperatorEnum.lkOpNotEqual, null, nConditionType, nFilterDecorator);
						if (pFilter.Count > 1) {
							pFilter.AddOperator(OperatorEnum.lkOpAnd);
						}
						pFilter.AddCondition(fieldName, OperatorEnum.lkOpNotEqual, 0, nConditionType, nFilterDecorator);
						break;
					case DataTypeEnum.lkDataTypeDateTime:
						pFilter.AddCondition(fieldName, OperatorEnum.lkOpNotEqual, null, nConditionType, nFilterDecorator);
						break;
					case DataTypeEnum.lkDataTypeText:
						pFilter.AddCondition(fieldName, OperatorEnum.lkOpNotEqual, "", nConditionType, nFilterDecorator);
						break;
				}
				if (pFilter.Count > 1) {
					pFilter.AddOperator(OperatorEnum.lkOpAnd);
				}
			}
			return (pFilter);
		}

		/// <summary>
		/// Each field is added under the alias that FieldDataNames.Map gives for it. The optional
		/// descending primary key sort is requested by Requery here but not by the paged query in
		/// PivotGridDataSource.
		/// </summary>
		protected LDE.View CreateView(bool bSortOnPrimaryKey) {
			LDE.View pView = (LDE.View)LimeInterop.CreateObject("LDE.View");
			foreach (string fieldName in m_pLimeFields) {
				pView.Add($"{fieldName} {FieldDataNames.Map(fieldName)}", SortOrderEnum.lkSortNone, true, "");
			}
			if (bSortOnPrimaryKey) {
				pView.Add(m_pClass.PrimaryKeyName, SortOrderEnum.lkSortDescending, true, "");
			}
			return (pView);
		}

		public void Requery() {
			this.Requery(false);
		}

		/// <summary>
		/// SetLimeFields runs first and may mark a requery; without that mark or bForce, the
		/// existing records are kept.
		/// </summary>
		public virtual void Requery(bool bForce) {
			System.Xml.XmlDocument xmlDoc = null;
			LDE.Query pQuery = null;
			this.SetLimeFields();
			if (m_pLimeFields == null || m_pLimeFields.Count == 0) {
				throw new AddinException("m_pLimeFields is null or contains 0 items.");
			}
			if (this.m_bNeedsRequery == false && bForce == false)
				return;
			this.Release(false);
			pQuery = (LDE.Query)CreateObject("LDE.Query");
			pQuery.Open(m_pClass, CreateFilter(), CreateView(true), LDE.OpenQueryEnum.lkOpenQueryDistinct, 0, 10);
			xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.LoadXml(pQuery.XMLText);
			// Records are the elements named after the class anywhere in the document; if none
			// match, all children of the root element are used instead.
			this.m_pRecords = xmlDoc.SelectNodes(string.Format("//{0}", m_pClass.Name));
			if (m_pRecords.Count == 0 && xmlDoc.DocumentElement != null) {
				m_pRecords = xmlDoc.DocumentElement.ChildNodes;
			}
			this.m_bNeedsRequery = false;
		}

		/// <summary>
		/// Uses the same field selection as the derived override, but limited to the stored
		/// binding; the held list is replaced only when the new one adds a field.
		/// </summary>
		virtual protected void SetLimeFields() {
			System.Collections.Specialized.StringCollection pLimeFields = null;

			if (string.Compare(LimeInterop.ActiveUser.UserName, "devuser", true) == 0) {
				pLimeFields = m_pReport.Pivot.Fields.GetLimeFields(m_sDataBinding, false);
			} else {
				pLimeFields = m_pReport.Pivot.Fields.GetLimeFields(m_sDataBinding, true);
			}
			if (pLimeFields.Count == 0) {
				throw new WeltaNex.Utils.ResInfoException("Exception.NoDataBindingFields");
			}
			if (m_pLimeFields == null || !AContainsB(m_pLimeFields, pLimeFields)) {
				m_pLimeFields = pLimeFields;
				m_bNeedsRequery = true;
			}
		}

		/// <summary>
		/// Stores the binding for the next SetLimeFields call without querying; the change takes
		/// effect when Requery runs.
		/// </summary>
		virtual public void SetLimeFields(string sDataBinding) {
			m_sDataBinding = sDataBinding;
		}
	}
}
