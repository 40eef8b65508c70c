/*
 * The report's pivot field list, with case-insensitive lookup by caption or name and helpers that
 * turn a field's data binding into the names of the class fields it references. Bindings contain
 * bracketed paths. GetLimeFields extracts each path, looks it up among the owning report's class
 * fields, optionally validates its type, and collects the resolved names without duplicates.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using WeltaNex.Utils;
using WeltaNex.Controls;

namespace WeltaNex.Reports
{
	internal class ReportFields : List<ReportField>
	{
		protected Report m_pOwnerReport;

		public ReportFields(Report pOwnerReport)
		{
			m_pOwnerReport = pOwnerReport;
		}

		public Report OwnerReport
		{
			get
			{
				return m_pOwnerReport;
			}
		}

		public bool FieldExists(string sValue)
		{
			// Matches by caption only; the overload with nType chooses caption, name or both.
			return (Lookup(sValue, LookupReportFieldEnum.Caption) != null);
		}

		public bool FieldExists(string sValue, LookupReportFieldEnum nType)
		{
			return (Lookup(sValue, nType) != null);
		}

		public StringCollection GetLimeFields(bool bValidateTypes)
		{
			LDE.Fields pFields = LimeInterop.Cache.AddRef(m_pOwnerReport.GetClass().Fields);
			StringCollection pReportFields = new StringCollection();

            // Names from all fields share one buffer, so a class field bound by several report
            // fields appears only once.
            foreach (ReportField pReportField in this)
            {
                GetLimeFields(pFields, pReportField.DataBinding, pReportField.Caption, bValidateTypes, pReportFields);
            }
            return pReportFields;
        }

		public StringCollection GetLimeFields(ReportField pReportField, bool bValidateTypes)
		{
			LDE.Fields pFields = LimeInterop.Cache.AddRef(m_pOwnerReport.GetClass().Fields);
			StringCollection pReportFields = new StringCollection();

			GetLimeFields(pFields, pReportField.DataBinding, pReportField.Caption, bValidateTypes, pReportFields);
			return pReportFields;
		}

		public StringCollection GetLimeFields(string sDataBinding, bool bValidateTypes)
		{
			LDE.Fields pFields = LimeInterop.Cache.AddRef(m_pOwnerReport.GetClass().Fields);
			StringCollection pReportFields = new StringCollection();
			
			GetLimeFields(pFields, sDataBinding, string.Empty, bValidateTypes, pReportFields);
			return pReportFields;
		}

		protected void GetLimeFields(LDE.Fields pFields, string sDataBinding, string sCaption, bool bValidateTypes, StringCollection pBuffer)
		{
			LDE.Field pField = null;
			string sFieldPath = "";
			string sName = "";
			int nIndex = 0;
			string[] arrFields = null;

			if (sDataBinding.Length > 0)
			{
				// Splitting on '[' and cutting each piece at the first ']' extracts the paths. For
				// example, "[a.b] + [c]" gives the pieces "", "a.b] + " and "c]", and the paths
				// a.b and c; pieces without ']' and empty paths are skipped.
				arrFields = sDataBinding.Split('[');
				foreach (string sField in arrFields)
				{
					nIndex = sField.IndexOf(']');
					if (nIndex >= 0)
					{
						sFieldPath = sField.Substring(0, nIndex);
						if (sFieldPath.Length != 0)
						{
							pField = LimeInterop.Cache.AddRef(pFields.Lookup(sFieldPath, LDE.LookupFieldEnum.lkLookupFieldByPath));
							// Paths that do not resolve to a class field are skipped without
							// error.
							if (pField != null)
							{
								// With validation on, the first field that FieldMenu.IsFieldValid
								// rejects aborts the whole call. The message includes the caption
								// when one was passed.
								if (bValidateTypes && (!FieldMenu.IsFieldValid(pField)))
								{
									if (sCaption != string.Empty)
									{
										throw new ResInfoException("Exception.FieldInvalidFieldType", sCaption);
									}
									else
									{
										throw new ResInfoException("Exception.InvalidFieldType");
									}
								}
								sName = pFields.Resolve(sFieldPath, LDE.ResolveTypeEnum.lkResolveToName);
								if (!pBuffer.Contains(sName))
								{
									pBuffer.Add(sName);
								}
							}
						}
					}
				}
			}
		}


		/// <summary>
		/// Looks up a ReportField object from the given caption.
		/// </summary>
		/// <param name="sValue">Caption of the field you want.</param>
		/// <returns>Returns the ReportField-object you're looking for or null if not found.</returns>
		public ReportField Lookup(string sValue)
		{
			foreach (ReportField pReportField in this)
			{
				if (string.Compare(pReportField.Caption, sValue, true) == 0)
				{
					return pReportField;
				}
			}
			return null;
		}

		public ReportField Lookup(string sValue, LookupReportFieldEnum nType)
		{
			foreach (ReportField pReportField in this)
			{
				// With All, each field is checked by caption before name, and the first field in
				// list order that matches either one wins.
				if (((LookupReportFieldEnum.All == nType) || (LookupReportFieldEnum.Caption == nType)) 
					&& (string.Compare(pReportField.Caption, sValue, true) == 0))
				{
					return pReportField;
				}
				if (((LookupReportFieldEnum.All == nType) || (LookupReportFieldEnum.Name == nType))
					&& (string.Compare(pReportField.Name, sValue, true) == 0))
				{
					return pReportField;
				}
			}
			return null;
		}
	}
}
