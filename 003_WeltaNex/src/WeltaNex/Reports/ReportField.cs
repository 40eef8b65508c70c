/*
 * One pivot field of a report, with its caption, binding, data type, formats and flags kept as
 * string properties. Its access flags defer to the pivot's report-wide settings. FieldType is
 * resolved lazily from the data binding through the report's class fields. The default value is
 * stored as text and parsed back according to DataType.
 */
using System.Collections.Specialized;
using System;
using System.Globalization;
using WeltaNex.Utils;

namespace WeltaNex.Reports
{
	internal class ReportField : Properties
	{
		private int m_nFieldType = -1;

		public ReportField(Report pReport) : base(pReport, new StringDictionary())
		{
			
		}

		public bool AllowFilter
		{
			get
			{
				// When the pivot sets AllowFilterFields to No, the per-field flag is ignored.
				// Otherwise it defaults to allowed (1), and AllowMove follows the same rule.
				if (PivotFieldAccessEnum.No == m_pReport.Pivot.AllowFilterFields)
				{
					return false;
				}
				else
				{
					return (GetProperty("allowfilter", 1) != 0);
				}
			}
			set
			{
				SetProperty("allowfilter", value ? 1 : 0);
			}
		}

		public bool AllowMove
		{
			get
			{
				if (PivotFieldAccessEnum.No == m_pReport.Pivot.AllowMoveFields)
				{
					return false;
				}
				else
				{
					return (GetProperty("allowmove", 1) != 0);
				}
			}
			set
			{
				SetProperty("allowmove", value ? 1 : 0);
			}
		}

		
		public string Caption
		{
			get
			{
				return GetProperty("caption", "");
			}
			set
			{
				SetProperty("caption", value);
			}
		}

		public string CellFormat
		{
			get
			{
				return GetProperty("cellformat", "");
			}
			set
			{
				SetProperty("cellformat", value);
			}
		}

		public string DataBinding
		{
			get
			{
				return GetProperty("databinding", "");
			}
			set
			{
				SetProperty("databinding", value);
				// Changing the binding recomputes the cached field type immediately.
				SetFieldType();
			}
		}

		public string DataType
		{
			get
			{
				return GetProperty("datatype", "");
			}
			set
			{
				SetProperty("datatype", value);
			}
		}

		public string DefaultValue
		{
			get
			{
				object pValue = GetDefaultValue();
				
				if (pValue == null)
				{
					return "";
				}
				else
				{
					return pValue.ToString();
				}
			}
			set
			{
				SetDefaultValue(value);
			}
		}

		private bool ExcludeEmptyValue
		{
			get
			{
				return GetProperty("excludeemptyvalue", 1) != 0;
			}
		}


		public string FieldName
		{
			get
			{
				return GetProperty("fieldname", "");
			}
			set
			{
				SetProperty("fieldname", value);
			}
		}

		public int FieldType
		{
			get
			{
				// -1 means the type has not been computed yet. SetFieldType sets it to 0 before
				// any lookup, so later reads reuse the cached value until DataBinding is set
				// again.
				if (-1 == m_nFieldType)
				{
					SetFieldType();
				}
				return m_nFieldType;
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

		public string RawValueFieldName
		{
			get
			{
				return this.FieldName + "_rawvalue";
			}
		}

		protected void SetFieldType()
		{
			ComReferences pComReferences = new ComReferences();
			StringCollection pFields = null;
			LDE.Fields pFieldsObj = null;
			LDE.Field pField = null;

			try
			{
				m_nFieldType = 0;
				if (this.DataBinding.Length > 0)
				{
					pFields = m_pReport.Pivot.Fields.GetLimeFields(this.DataBinding, false);
					// A type is taken only when the binding is exactly the single bracketed name
					// that GetLimeFields returns, compared case-insensitively. For example, "[a] +
					// [b]" yields two names and keeps type 0.
					if ((pFields.Count == 1) && (string.Compare("[" + pFields[0] + "]", this.DataBinding, true) == 0))
					{
						pFieldsObj = pComReferences.AddRef(m_pReport.GetClass().Fields); 
						pField = pComReferences.AddRef(pFieldsObj.Lookup(pFields[0], LDE.LookupFieldEnum.lkLookupFieldByPath));
						if (pField != null)
						{
							m_nFieldType = (int)pField.Type;
						}
					}
				}
			}
			finally
			{
				// COM references gathered in the try block are released here even when a lookup
				// throws.
				pComReferences.Terminate();
			}
		}

		public bool ShowEmptyValue
		{
			get
			{
				int showEmptyValue = GetProperty("showemptyvalue", -1);

				// -1 marks a value that was never saved. In that case the excludeemptyvalue flag
				// decides; it defaults to 1, so the result is false unless either key says
				// otherwise.
				if (showEmptyValue == -1)			//The property is not been saved.
				{
					showEmptyValue = ExcludeEmptyValue ? 0 : 1;
				}

				return showEmptyValue > 0;
			}
			set
			{
				SetProperty("showemptyvalue", value ? 1 : 0);
			}
		}

		public DevExpress.Data.PivotGrid.PivotSummaryDisplayType SummaryDisplayType
		{
			get
			{
				return (DevExpress.Data.PivotGrid.PivotSummaryDisplayType)GetProperty("summarydisplaytype", (int)DevExpress.Data.PivotGrid.PivotSummaryDisplayType.Default);
			}
			set
			{
				SetProperty("summarydisplaytype", (int)value);
			}
		}

		public string ValueFormat
		{
			get
			{
				return GetProperty("valueformat", "");
			}
			set
			{
				SetProperty("valueformat", value);
			}
		}

		public object GetDefaultValue()
		{
			Type pType=null;
			object pValue=null;
			string sValue="";

			try
			{
				sValue = GetProperty("defaultvalue", "");
				// Returns null when no data type or no stored value exists, or when DataType names
				// a type other than DateTime, Double, int or string, including a name Type.GetType
				// cannot resolve.
				if ((this.DataType.Length > 0) && (sValue.Length > 0))
				{
					pType = Type.GetType(this.DataType);

					if (typeof(DateTime) == pType)
					{
						pValue = DateTime.Parse(sValue, CultureInfo.InvariantCulture);
					}
					else if (typeof(Double) == pType)
					{
						pValue = Convert.ToDouble(sValue, CultureInfo.InvariantCulture);
					}
					else if (typeof(int) == pType)
					{
						pValue = Convert.ToInt32(sValue);
					}
					else if (typeof(string) == pType)
					{
						pValue = sValue;
					}
				}
			}
			catch (Exception pException)
			{
				// A stored value that fails to parse is logged and the default is cleared, so the
				// next read returns null without throwing.
				Jalvedor.DebugPrint(pException);
				SetProperty("defaultvalue", "");
			}
			return pValue;
		}

		/// <summary>
		/// A value of another type is converted: for example, the string "2.5" for a Double type is
		/// stored as "2.5". A null value, an empty or unresolved DataType, a non-string value for a
		/// string type, or a DateTime type given neither a DateTime nor a string all store an empty
		/// default.
		/// </summary>
		public void SetDefaultValue(object pValue)
		{
			string sValue = "";
			Type pType = null;

			try
			{
				if (this.DataType.Length > 0)
				{
					if (pValue != null)
					{
						pType = Type.GetType(this.DataType);

						if (typeof(DateTime) == pType)
						{
							if (pValue.GetType() == pType)
							{
								// A DateTime value is stored with the invariant culture,
								// which GetDefaultValue also parses with.
								sValue = ((DateTime)pValue).ToString(CultureInfo.InvariantCulture);
							}
							else if (pValue is string)
							{
								sValue = DateTime.Parse(pValue.ToString(), 
									CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
							}
						}
						else if (typeof(Double) == pType)
						{
							if (pValue.GetType() == pType)
							{
								sValue = ((Double)pValue).ToString(CultureInfo.InvariantCulture);
							}
							else
							{
								sValue = Convert.ToDouble(pValue, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
							}
						}
						else if (typeof(int) == pType)
						{
							if (pValue.GetType() == pType)
							{
								sValue = pValue.ToString();
							}
							else
							{
								sValue = Convert.ToInt32(pValue).ToString(CultureInfo.InvariantCulture);
							}
						}
						else if (typeof(string) == pType)
						{
							if (pValue.GetType() == pType)
							{
								sValue = pValue.ToString();
							}
						}
					}
				}
			
				SetProperty("defaultvalue", sValue);
			}
			catch (Exception pException)
			{
				Jalvedor.DebugPrint(pException);
				// Any conversion failure is logged and rethrown as a resource-keyed exception, and
				// the SetProperty call above is not reached, so nothing is stored.
				throw new ResInfoException("Exception.InvalidDefaultValueType");
			}
		}
	}
}
