/*
 * Turns one report field's data binding into values read from an XML record and written into a
 * DataRow. Construction resolves the binding through SetFetchMode into one or more
 * DataFetcherField readers. A binding that is exactly one bracketed field is read directly. Any
 * other binding becomes a format string: its numbered placeholders are filled with field values
 * and the result is evaluated by an LDE.Script. The constructor also picks the column type, and
 * AppendTableColumns must add the columns to the table before FetchValue writes rows, because rows
 * are addressed by the stored column names.
 */
using DevExpress.XtraPivotGrid;
using LDE;
using WeltaNex.Data;
using WeltaNex.Reports;
using WeltaNex.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Xml;
using static WeltaNex.Utils.LimeInterop;

namespace WeltaNex.Data {
	class DataFetcher {
		private string m_sExpression = "";
		private string m_sFieldName = "";
		private string m_sRawValueFieldName = "";
		private DateFormatter m_pDateFormatter = null;
		private object m_pDefaultValue = null;
		/// <summary>
		/// True only when the field hides empty values and is not in the pivot data area; then an
		/// empty or failing value makes FetchValue return false so the whole row is dropped.
		/// </summary>
		private bool m_bExcludeEmptyValue;
		private List<DataFetcherField> m_pFetcherFields = null;
		/// <summary>
		/// Cleared after the first logged error, so each fetcher logs at most one warning.
		/// </summary>
		private bool m_bLogFirstFetchError;
		/// <summary>
		/// Set only for DateTime fields that have a ValueFormat, where a second column keeps the
		/// unformatted date.
		/// </summary>
		private Type m_pRawValueType = null;
		private Report m_pReport;
		private Type m_pType = null;
		private string m_sValueFormat = "";

		public DataFetcher(Report pReport, ReportField pField, PivotArea nArea, bool bLogFirstFetchError) {
			m_pReport = pReport;
			m_sFieldName = pField.FieldName;
			m_sRawValueFieldName = pField.RawValueFieldName;
			m_bExcludeEmptyValue = ((pField.ShowEmptyValue == false) && (nArea != PivotArea.DataArea));
			m_pDefaultValue = pField.GetDefaultValue();
			m_bLogFirstFetchError = bLogFirstFetchError;

			// DataType holds a type name. Example: a DateTime field with ValueFormat yyyy-MM gets
			// m_sValueFormat {0:yyyy-MM}, its main column becomes a string, and the raw date goes
			// to the RawValueFieldName column.
			Type nType = Type.GetType(pField.DataType);
			if (nType == typeof(DateTime) && (pField.ValueFormat.Length > 0)) {
				m_pRawValueType = nType;
				m_pType = typeof(string);
				m_pDateFormatter = new DateFormatter();
				m_sValueFormat = "{0:" + pField.ValueFormat + "}";
			} else if (nType == typeof(string)) {
				// A string field whose ValueFormat reads as Integer or Double gets a double
				// column, and one that reads as DateTime gets a DateTime column, so FetchValue
				// converts each value to that type.
				Converters.FormatTypeEnum nFormatType = Converters.FormatConverter.GetFormatType(pField.ValueFormat);
				switch (nFormatType) {
					case Converters.FormatTypeEnum.Integer:
					case Converters.FormatTypeEnum.Double:
						m_pType = typeof(double);
						break;
					case Converters.FormatTypeEnum.DateTime:
						m_pType = typeof(DateTime);
						break;
					default:
						m_pType = nType;
						break;
				}
			} else {
				m_pType = nType;
			}
			SetFetchMode(pField, pField.DataBinding);
		}

		/// <summary>
		/// Prepares only the fetch path for an explicit binding; field names, column types and the
		/// empty-value rule keep their defaults, so only the FetchValue overload that returns an
		/// object uses what it sets up.
		/// </summary>
		public DataFetcher(Report pReport, ReportField pField, string sDataBinding, bool bLogFirstFetchError) {
			m_pReport = pReport;
			m_bLogFirstFetchError = bLogFirstFetchError;
			SetFetchMode(pField, sDataBinding);
		}

		public string FieldName {
			get { return (m_sFieldName); }
		}

		/// <summary>
		/// Adds the raw date column first when there is one, then the main column; DefaultValue
		/// fills any cell that FetchValue leaves unset because the value was null or empty.
		/// </summary>
		public void AppendTableColumns(DataTable pTable) {
			DataColumn pColumn = null;
			if (m_pRawValueType != null) {
				pTable.Columns.Add(new DataColumn(m_sRawValueFieldName, m_pRawValueType));
				pColumn = new DataColumn(m_sFieldName, m_pType);
				if (m_pDefaultValue != null) {
					pColumn.DefaultValue = m_pDefaultValue;
				}
				pTable.Columns.Add(pColumn);
			} else {
				pColumn = new DataColumn(m_sFieldName, m_pType);
				if (m_pDefaultValue != null) {
					pColumn.DefaultValue = m_pDefaultValue;
				}
				pTable.Columns.Add(pColumn);
			}
		}

		/// <summary>
		/// Any exception from reading, evaluating or converting is swallowed here. The row is then
		/// kept with the cell unset, unless empty values are excluded, in which case false drops
		/// the row.
		/// </summary>
		public bool FetchValue(DataRow pRow, System.Xml.XmlElement pRecord, LDE.Script pScript) {
			object pValue = null;
			bool bRetVal = true;
			try {
				if (m_pFetcherFields.Count > 0) {
					pValue = this.FetchValue(pRecord, pScript);
				}
				bRetVal = FetchValue(pRow, pValue);
			} catch {
				if (m_bExcludeEmptyValue) {
					bRetVal = false;
				}
			}
			return (bRetVal);
		}

		/// <summary>
		/// With no expression, the single field is read directly. Otherwise each field is read in
		/// binding order into the expression's numbered placeholders, and a null field value makes
		/// the result null without evaluating the script.
		/// </summary>
		public object FetchValue(System.Xml.XmlElement pRecord, LDE.Script pScript) {
			object[] pValues = null;
			object pRetVal = null;

			string sScript = "";
			try {
				if (m_pFetcherFields.Count > 0) {
					if (m_sExpression.Length == 0) {
						pRetVal = m_pFetcherFields[0].FetchValue(pRecord);
					} else {
						pValues = new object[m_pFetcherFields.Count];
						for (int index = 0; index < m_pFetcherFields.Count && pValues != null; index++) {
							pValues[index] = m_pFetcherFields[index].FetchValue(pRecord, true);
							if (pValues[index] == null) {
								pValues = null;
							} else if (pValues[index] is string) {
								// Doubling quotes keeps a value such as Ab"c inside the quoted
								// literal it replaces, as Ab""c.
								pValues[index] = ((string)pValues[index]).Replace("\"", "\"\"");
							}
						}
						if (pValues != null) {
							// Example: the expression CDbl("{0}") > 5 with the field value 3.5
							// evaluates CDbl("3.5") > 5; sScript keeps the text for the log
							// message below.
							sScript = string.Format(m_sExpression, pValues);
							pRetVal = pScript.Eval(string.Format(m_sExpression, pValues));
						}
					}
				}
			} catch (System.Runtime.InteropServices.COMException e) {
				// The first error of either kind is logged, with the expression text for COM
				// errors, and is then rethrown to the caller.
				if (m_bLogFirstFetchError) {
					LimeInterop.AddLog(LDE.LogTypeEnum.lkLogTypeWarning, e.TargetSite.ToString(), string.Format("Message: {0}\nExpression:{1}", e.Message, sScript));
					m_bLogFirstFetchError = false;
				}
				throw e;
			} catch (System.Exception e) {
				if (m_bLogFirstFetchError) {
					LimeInterop.AddLog(LDE.LogTypeEnum.lkLogTypeWarning, e.TargetSite.ToString(), e.Message);
					m_bLogFirstFetchError = false;
				}
				throw e;
			}
			return (pRetVal);
		}

		/// <summary>
		/// Turns null and empty strings into DBNull and converts other values to the column type.
		/// It then writes only non-empty values, so the column default applies to the rest.
		/// </summary>
		protected bool FetchValue(System.Data.DataRow pRow, object pValue) {
			object pRawValue = null;

			if ((pValue == null) || (pValue.GetType() == typeof(string) && pValue.ToString().Length == 0)) {
				pValue = DBNull.Value;
			}
			if (pValue != null && pValue != DBNull.Value) {
				if (m_pRawValueType != null) {
					if (m_pRawValueType == typeof(DateTime)) {
						// Dates are parsed with the invariant culture and formatted with
						// DateFormatter as the format provider, while the unformatted date is kept
						// for the raw column.
						DateTime nDate = Convert.ToDateTime(pValue, CultureInfo.InvariantCulture);
						if (m_pDateFormatter != null) {
							pRawValue = nDate;
							pValue = string.Format(m_pDateFormatter, m_sValueFormat, nDate);
						} else {
							pValue = nDate;
						}
					}
				} else if (pValue.GetType() != m_pType) {
					if (m_pType == typeof(double)) {
						pValue = Convert.ToDouble(pValue, CultureInfo.InvariantCulture);
					} else if (m_pType == typeof(DateTime)) {
						pValue = Convert.ToDateTime(pValue, CultureInfo.InvariantCulture);
					} else if (m_pType == typeof(int)) {
						pValue = Convert.ToInt32(pValue);
					} else if (pValue.ToString().Length > 0) {
						pValue = pValue.ToString();
					}
				}
			}
			// DBNull's string form is empty, so this single check covers null, DBNull and empty
			// text; false makes the caller drop the row.
			if ((pValue == null || pValue == DBNull.Value || pValue.ToString().Length == 0) && m_bExcludeEmptyValue) {
				return (false);
			}
			if (pRawValue != null) {
				pRow[m_sRawValueFieldName] = pRawValue;
			}
			if (pValue != null && pValue != DBNull.Value) {
				pRow[m_sFieldName] = pValue;
			}
			return (true);
		}

		/// <summary>
		/// Asks the pivot fields which data fields the binding references. Example: a binding of
		/// exactly [name], compared case-insensitively, gives one name and direct reading; a
		/// binding such as [a] + [b] gives two names and expression mode. Errors are printed and
		/// swallowed, and the COM references gathered here are terminated in finally.
		/// </summary>
		private void SetFetchMode(ReportField pField, string sDataBinding) {
			ComReferences pInterop = new ComReferences();
			StringCollection pFieldNames = null;
			try {
				pFieldNames = m_pReport.Pivot.Fields.GetLimeFields(sDataBinding, false);

				// Look if DataBinding contains only a field.
				if (((pFieldNames.Count == 1) && (string.Compare(string.Format("[{0}]", pFieldNames[0]), sDataBinding, true) == 0))) {
					SetFetchMode(pInterop, pFieldNames[0]);
				} else if (pFieldNames.Count > 0) {
					SetFetchMode(pInterop, pFieldNames, sDataBinding);
				}
			} catch (System.Exception e) {
				Jalvedor.DebugPrint(e);
			} finally {
				pInterop.Terminate();
			}
		}

		/// <summary>
		/// Looks the field up by path; if it isn't found, no fetcher list is created.
		/// </summary>
		private void SetFetchMode(ComReferences pInterop, string sFieldName) {
			LDE.Fields pFields = null;
			LDE.Field pField = null;

			pFields = pInterop.AddRef(m_pReport.GetClass().Fields);
			pField = pInterop.AddRef(pFields.Lookup(sFieldName, LDE.LookupFieldEnum.lkLookupFieldByPath));
			if (pField != null) {
				m_pFetcherFields = new List<DataFetcherField>();
				m_pFetcherFields.Add(new DataFetcherField(pInterop, pField, sFieldName));
			}
		}

		/// <summary>
		/// Rewrites the binding into a format string: each [name] becomes a numbered placeholder,
		/// wrapped in a conversion that matches the field's data type. Example: a double field at
		/// index 0 turns [price] into CDbl("{0}"), and a date field at index 1 turns [when] into
		/// CDate("{1}").
		/// </summary>
		private void SetFetchMode(ComReferences pInterop, StringCollection pFieldNames, string sDataBinding) {
			LDE.Fields pFields = null;
			LDE.Field pField = null;
			string sFieldName = "";

			this.m_pFetcherFields = new List<DataFetcherField>();
			this.m_sExpression = sDataBinding;
			pFields = pInterop.AddRef(m_pReport.GetClass().Fields);
			for (int index = 0; index < pFieldNames.Count; index++) {
				sFieldName = pFieldNames[index];
				pField = pInterop.AddRef(pFields.Lookup(sFieldName, LDE.LookupFieldEnum.lkLookupFieldByPath));
				if (pField != null) {
					DataFetcherField pFetcher = new DataFetcherField(pInterop, pField, sFieldName);
					switch (pFetcher.DataType) {
						case LDE.DataTypeEnum.lkDataTypeDateTime:
							m_sExpression = m_sExpression.Replace(string.Format("[{0}]", sFieldName), string.Format("CDate(\"{{{0}}}\")", index.ToString()));
							break;
						case LDE.DataTypeEnum.lkDataTypeDouble:
						case LDE.DataTypeEnum.lkDataTypeCurrency:
							m_sExpression = m_sExpression.Replace(string.Format("[{0}]", sFieldName), string.Format("CDbl(\"{{{0}}}\")", index.ToString()));
							break;
						case LDE.DataTypeEnum.lkDataTypeLong:
						case LDE.DataTypeEnum.lkDataTypeBoolean:
							// Link and option fields of long or boolean type are put in as quoted
							// text without conversion; other long and boolean fields go through
							// CLng.
							switch (pField.Type) {
								case LDE.FieldTypeEnum.lkFieldTypeLink:
								case LDE.FieldTypeEnum.lkFieldTypeOption:
									m_sExpression = m_sExpression.Replace(string.Format("[{0}]", sFieldName), string.Format("\"{{{0}}}\"", index.ToString()));
									break;
								default:
									// lkFieldTypePrimaryKey could be compared using integers.
									m_sExpression = m_sExpression.Replace(string.Format("[{0}]", sFieldName), string.Format("CLng(\"{{{0}}}\")", index.ToString()));
									break;
							}
							break;
						default:
							m_sExpression = m_sExpression.Replace(string.Format("[{0}]", sFieldName), string.Format("\"{{{0}}}\"", index.ToString()));
							break;
					}
					m_pFetcherFields.Add(pFetcher);
				}
			}
		}
	}
}
