/*
 * Binds a report field to a data expression and checks that expression against live data.
 * EditableFieldPropertyBase gives subclasses hidden shortcuts to the field's context, report and
 * pivot field. The DataBinding setter resolves the bracketed field references to names and calls
 * Validate to fetch a first sample value. It then stores the binding and that value's type name
 * before asking for a data requery. Validate keeps one PivotGridDataSourceEval for the binder's
 * lifetime, and Dispose terminates it.
 */
using System;
using WeltaNex.Reports;
using WeltaNex.Data;
using DevExpress.XtraPivotGrid;
using WeltaNex.Utils;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
	internal class EditableFieldPropertyBase
	{
		protected EditableField m_pEditableField;

		public EditableFieldPropertyBase(EditableField pEditableField)
		{
			m_pEditableField = pEditableField;
		}

		[System.ComponentModel.Browsable(false)]
		public Context Context
		{
			get
			{
				return m_pEditableField.Context;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public EditableField EditableField
		{
			get
			{
				return m_pEditableField;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public PivotGridField PivotGridField
		{
			get
			{
				return m_pEditableField.PivotGridField;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Report Report
		{
			get
			{
				return m_pEditableField.Report;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public ReportField ReportField
		{
			get
			{
				return m_pEditableField.ReportField;
			}
		}
	}

	internal class EditableDataBinder : EditableFieldPropertyBase
	{
		private PivotGridDataSourceEval m_pDataSource;
		private bool m_bDisposed;

		#region Construction / Destruction

		public EditableDataBinder(EditableField pEditableField) : base(pEditableField)
		{
		}

		~EditableDataBinder()
		{
			Dispose(false);
		}

		/// <summary>
		/// m_bDisposed is set after the first pass, so a second Dispose call does not terminate the
		/// data source again.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!m_bDisposed)
			{
				if (m_pDataSource != null)
				{
					m_pDataSource.Terminate();
				}
			}
			m_bDisposed = true;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion Construction / Destruction

		#region Helpers

		/// <summary>
		/// Converts a sample value to pType using the script engine. When pType is null, a non-null
		/// value is returned unchanged. A null value becomes null when bAllowNull is set, and a
		/// single space otherwise. A value already of pType is returned as it is. DateTime targets
		/// are evaluated through CDate and Int32 or Double targets through CDbl, while any other
		/// target gets the value's text. If an evaluation fails, the result is null, or
		/// DateTime.Now or 0d when null is not allowed.
		/// </summary>
		private object ChangeType(LDE.Script pScript, object pValue, Type pType, bool bAllowNull)
		{
			if (null == pType)
			{
				if (pValue != null)
				{
					return pValue;
				}
				else
				{
					if (!bAllowNull)
					{
						return " ";
					}
				}
			}
			if (pValue == null)
			{
				if (bAllowNull)
				{
					return null;
				}
				else
				{
					return " ";
				}
			}
			if (pValue.GetType() != pType)
			{
				if (typeof(DateTime) == pType)
				{
					try
					{
						// Quotes are doubled so the text stays one string literal; the text a"b is
						// sent as CDate("a""b").
						string sValue = pValue.ToString().Replace("\"", "\"\"");
						pValue = pScript.Eval(String.Format("CDate(\"{0}\")", sValue));
					}
					catch (Exception ex)
					{
						if (bAllowNull)
						{
							pValue = null;
						}
						else
						{
							pValue = DateTime.Now;
						}
						WeltaNex.Jalvedor.DebugPrint(ex);
					}
				}
				else if (typeof(Int32) == pType || typeof(Double) == pType)
				{
					try
					{
						// The value's text is inserted without quotes, so 3.5 is evaluated as
						// CDbl(3.5).
						pValue = pScript.Eval(String.Format("CDbl({0})", pValue));
					}
					catch (Exception ex)
					{
						if (bAllowNull)
						{
							pValue = null;
						}
						else
						{
							pValue = 0d;
						}
						WeltaNex.Jalvedor.DebugPrint(ex);
					}
				}
				else
				{
					pValue = pValue.ToString();
				}
			}
			return pValue;
		}

		#endregion Helpers

	#region Properties

		public string DataBinding
		{
			set
			{
				try
				{
					// An empty binding throws here and, like every other failure below, is
					// rethrown with the DataBindingEvalFailed resource message.
					if (0 == value.Length)
					{
						throw new InfoException();
					}
					string sNewBinding = ResolveDataBinding(value, LDE.ResolveTypeEnum.lkResolveToName);
					object o = Validate(sNewBinding);
					// The data type comes from the first sample value found. When Validate sees no
					// rows it returns null, so this line throws and the setter reports a failure
					// before anything is stored.
					string sNewType = o.GetType().FullName;
					m_pEditableField.ReportField.DataBinding = sNewBinding;
					m_pEditableField.DataType = sNewType;
					if (m_pEditableField != null)
					{
							m_pEditableField.FirePropertyValueChanged(PropertyChangeRequiresEnum.DataRequery);
					}
				}
				catch (Exception ex)
				{
					throw new ResInfoException("Exception.DataBindingEvalFailed", ex.Message);
				}
			}
			get
			{
				return m_pEditableField.ReportField.DataBinding;
			}
		}

		public string LocalizedDataBinding
		{
			get
			{
				return ResolveDataBinding(DataBinding, LDE.ResolveTypeEnum.lkResolveToLocalName);
			}
		}

		/// <summary>
		/// Rewrites each [field] reference into the form nType asks for. Splitting "[a.b] + [c]" on
		/// '[' gives "", "a.b] + " and "c]", and the text before each ']' is looked up by path. A
		/// field is replaced throughout the string only when it is found and its resolved form
		/// differs. An empty binding is returned unchanged.
		/// </summary>
		public string ResolveDataBinding(string sDataBinding, LDE.ResolveTypeEnum nType)
		{
			ComReferences pRefs = new ComReferences();
			LDE.Fields pFields = null;
			LDE.Field pField = null;
			string sField = "";
			string sNewField = "";
			int I = 0;
			try
			{
				if (sDataBinding.Length > 0)
				{
					pFields = pRefs.AddRef(m_pEditableField.Report.GetClass().Fields);
					foreach (string sFieldElement in sDataBinding.Split(new char[]{'['}))
					{
						I = sFieldElement.IndexOf(']');
						if (I >= 0)
						{
							sField = sFieldElement.Substring(0, I);
							if (sField.Length > 0)
							{
								pField = LimeInterop.Cache.AddRef(pFields.Lookup(sField, LDE.LookupFieldEnum.lkLookupFieldByPath));
								if (null != pField)
								{
									sNewField = pFields.Resolve(sField, nType);
									if (0 != String.Compare(sField, sNewField, false))
									{
										sDataBinding = sDataBinding.Replace("[" + sField + "]", "[" + sNewField + "]");
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Releases the COM references gathered during lookup, even when a lookup throws.
				pRefs.Release(true);
			}
			return sDataBinding;
		}

	#endregion Properties

		public override string ToString()
		{
			return m_pEditableField.ReportField.DataBinding;
		}

		public object Validate(string sDataBinding)
		{
			string sFormat = "";
			// Fields outside the data area are checked against their value format, and data-area
			// fields against their cell format.
			if (PivotGridField.Area != PivotArea.DataArea)
			{
				sFormat = m_pEditableField.ReportField.ValueFormat;
			}
			else
			{
				sFormat = m_pEditableField.ReportField.CellFormat;
			}
			return Validate(sDataBinding, null, sFormat, false);
		}

		public object Validate(string sDataBinding, Type pDataType, string sFormat, bool bAllowNull)
		{
			ComReferences pRefs = null;
			DataFetcher pFetcher = null;
			LDE.Script pScript = null;
			int I = 0;
			object o = null;
			Type pType = null;
			try
			{
				if ("" == sDataBinding || (0 == sDataBinding.Length))
				{
					throw new Utils.ResInfoException("Exception.NoDataBindingFields");
				}
				// The data source is created on first use and afterwards only given the new
				// fields, so one instance serves every later call.
				if (null == m_pDataSource)
				{
					m_pDataSource = new PivotGridDataSourceEval(m_pEditableField.Context, sDataBinding);
				}
				else
				{
					m_pDataSource.SetLimeFields(sDataBinding);
				}
				m_pDataSource.Requery(0 == m_pDataSource.Count);
				if (0 == m_pDataSource.Count)
				{
					return null;
				}
				sDataBinding = ResolveDataBinding(sDataBinding, LDE.ResolveTypeEnum.lkResolveToName);
				pFetcher = new DataFetcher(m_pEditableField.Report, m_pEditableField.ReportField, sDataBinding, false);
				pRefs = new ComReferences();
				pScript = (LDE.Script)pRefs.CreateObject("LDE.Script");
				// The format decides the target type. Double and Integer formats give double, and
				// DateTime gives DateTime. Any other format uses pDataType, which the one-argument
				// overload passes as null, so values keep their fetched type.
				switch (FormatConverter.GetFormatType(sFormat))
				{
					case FormatTypeEnum.Double:
					case FormatTypeEnum.Integer:
					{
						pType = typeof(double);
					}
					break;
					case FormatTypeEnum.DateTime:
					{
						pType = typeof(DateTime);
					}
					break;
					default:
					{
						pType = pDataType;
					}
					break;
				}

				// Scans rows until a value with non-empty text appears. For rows holding null, ""
				// and 5, the loop stops after the third row with o set to 5. If every row is null,
				// the final ChangeType gives null or a single space depending on bAllowNull.
				while (I < m_pDataSource.Count && ((null == o) || (o.ToString().Length == 0)))
				{
					o = ChangeType(pScript, pFetcher.FetchValue(m_pDataSource[I], pScript), pType, true);
					I++;
				}
				o = ChangeType(pScript, o, pType, bAllowNull);
			}
			finally
			{
				if (null != pRefs)
				{
					pRefs.Terminate();
				}
			}
			return o;
		}
	}
}
