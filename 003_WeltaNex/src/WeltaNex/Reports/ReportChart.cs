/*
 * Chart settings of a report, stored as string properties and linked to pivot fields by name. The
 * legend, X-axis and Y-axis fields are found by looking up their stored names in the report's
 * pivot field list. When a name is missing, an older key is used with its text rewritten, and a
 * failed lookup clears the stored name. The class also exposes page settings, size mode, view type
 * and generic Read/WriteProperty accessors for page setup code.
 */
using System.Collections.Specialized;
using WeltaNex.Utils;

namespace WeltaNex.Reports
{
	internal class ReportChart : Properties, WeltaNex.Interfaces.IReportPageSetup
	{
		public ReportChart(Report pReport) : base(pReport, new StringDictionary())
		{
		}

		public ReportField AxisXField
		{
			get
			{
				ReportField pReportField = GetField(this.AxisXFieldName);
				// Reading this field has a side effect: an empty or unknown name is written back
				// as empty through SetProperty, which can mark the report modified.
				if (pReportField == null)
				{
					SetProperty("axisxfieldname", "");
				}
				return pReportField;
			}
			set
			{
				if (value != null)
				{
					SetProperty("axisxfieldname", value.Name);
				}
				else
				{
					SetProperty("axisxfieldname", "");
				}
			}
		}

		public string AxisXFieldName
		{
			get
			{
				string sName = GetProperty("axisxfieldname", "");
				// When axisxfieldname is empty, the name comes from argumentdatamemberfield with
				// every "column" replaced by "idfield", so "column3" becomes "idfield3". The same
				// rewrite is used for the Y axis and the legend.
				if (sName.Length == 0)
				{
					sName = GetProperty("argumentdatamemberfield", "");
					if (sName.Length > 0)
					{
						sName = sName.Replace("column", "idfield");
					}
				}
				return sName;
			}
		}

		public ReportField AxisYField
		{
			get
			{
				ReportField pReportField = GetField(this.AxisYFieldName);
				if (pReportField == null)
				{
					SetProperty("axisyfieldname", "");
				}
				return pReportField;
			}
			set
			{
				if (value != null)
				{
					SetProperty("axisyfieldname", value.Name);
				}
				else
				{
					SetProperty("axisyfieldname", "");
				}
			}
		}

		public string AxisYFieldName
		{
			get
			{
				string sName = GetProperty("axisyfieldname", "");
				if (sName.Length == 0)
				{
					sName = GetProperty("valuedatamemberfield", "");
					if (sName.Length > 0)
					{
						sName = sName.Replace("column", "idfield");
					}
				}
				return sName;
			}
		}

		public bool Edited
		{
			get
			{
				// Any report that is not new is treated as edited. Only a new report consults
				// chartisedited, which defaults to 0.
				if (!m_pReport.IsNew)
				{
					return true;
				}
				else
				{
					return (GetProperty("chartisedited", false ? 1 : 0) != 0);
				}
			}
			set
			{
				SetProperty("chartisedited", value ? 1 : 0);
			}
		}

		/// <summary>
		/// Returns the count of not null fields in the chart
		/// </summary>
		public int FieldCount
		{
			get
			{
				int nCount = 0;

				// Each check resolves the field again, so counting can also clear stale names as a
				// side effect.
				if (this.LegendField != null)
				{
					nCount++;
				}
				if (this.AxisXField != null)
				{
					nCount++;
				}
				if (this.AxisYField != null)
				{
					nCount++;
				}
				return nCount;
			}
		}

		public bool FieldExists(string sFieldName)
		{
			return FieldExists(m_pReport.Pivot.Fields.Lookup(sFieldName, LookupReportFieldEnum.Name));
		}

		public bool FieldExists(ReportField pReportField)
		{
			// Compared by reference against the three resolved fields, so a different instance
			// with the same name does not match. A name that resolves to no field gives false.
			if (pReportField == null)
			{
				return false;
			}
			else if (pReportField == this.LegendField)
			{
				return true;
			}
			else if (pReportField == this.AxisXField)
			{
				return true;
			}
			else if (pReportField == this.AxisYField)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		public bool IsValid
		{
			get
			{
				// A valid chart needs a Y-axis field and at least one of legend or X-axis. For
				// example, legend plus Y gives true, while X alone gives false.
				if ((this.LegendField == null) && (this.AxisXField == null))
				{
					return false;
				}
				else if (this.AxisYField == null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public string Layout
		{
			get
			{
				return GetProperty("layout", "");
			}
			set
			{
				SetProperty("layout", value);
			}
		}

		public ReportField LegendField
		{
			get
			{
				ReportField pReportField = GetField(this.LegendFieldName);
				if (pReportField == null)
				{
					SetProperty("legendfieldname", "");
				}
				return pReportField;
			}
			set
			{
				if (value != null)
				{
					SetProperty("legendfieldname", value.Name);
				}
				else
				{
					SetProperty("legendfieldname", "");
				}
			}
		}

		public string LegendFieldName
		{
			get
			{
				string sName = GetProperty("legendfieldname", "");
				if (sName.Length == 0)
				{
					sName = GetProperty("seriesdatamemberfield", "");
					if (sName.Length > 0)
					{
						sName = sName.Replace("column", "idfield");
					}
				}
				return sName;
			}
		}

		public System.Drawing.Printing.PageSettings PageSettings
		{
			get
			{
				// A new PageSettings is built on every read, so changes to the returned object
				// persist only through the setter. Landscape defaults to true and each margin
				// defaults to Jalvedor.cDefaultMargin.
				System.Drawing.Printing.PageSettings pPageSettings = new System.Drawing.Printing.PageSettings
				{
					Landscape = (GetProperty("landscape", true ? 1 : 0) != 0),
					Margins =
					{
						Bottom = GetProperty("marginbottom", Jalvedor.cDefaultMargin),
						Left=GetProperty("marginleft", Jalvedor.cDefaultMargin),
						Right=GetProperty("marginright", Jalvedor.cDefaultMargin),
						Top=GetProperty("margintop", Jalvedor.cDefaultMargin)
					}
				};
				return pPageSettings;
			}
			set
			{
				SetProperty("landscape", value.Landscape ? 1 : 0);
				SetProperty("marginbottom", value.Margins.Bottom);
				SetProperty("marginleft", value.Margins.Left);
				SetProperty("marginright", value.Margins.Right);
				SetProperty("margintop", value.Margins.Top);
			}
		}

		public DevExpress.XtraCharts.Printing.PrintSizeMode SizeMode
		{
			get
			{
				// Stored as the enum's integer value, defaulting to Stretch when absent; ViewType
				// works the same way, defaulting to Bar.
				return (DevExpress.XtraCharts.Printing.PrintSizeMode)GetProperty("sizemode", (int)DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch);
			}
			set
			{
				SetProperty("sizemode", (int)value);
			}
		}

		public DevExpress.XtraCharts.ViewType ViewType
		{
			get
			{
				return (DevExpress.XtraCharts.ViewType)GetProperty("viewtype", (int)DevExpress.XtraCharts.ViewType.Bar);
			}
			set
			{
				SetProperty("viewtype", (int)value);
			}
		}

		private ReportField GetField(string sName)
		{
			ReportField pReportField = null;

			// An empty name skips the lookup and returns null. Names are matched against field
			// Name case-insensitively.
			if (sName.Length > 0)
			{
				pReportField = m_pReport.Pivot.Fields.Lookup(sName, LookupReportFieldEnum.Name);
			}
			return pReportField;
		}

		public void Invalidate()
		{
			// Drops all chart properties at once without going through SetProperty, so Modified is
			// not changed.
			m_pProperties.Clear();
		}

		public string ReadProperty(string sName, string sDefault)
		{
			return GetProperty(sName, sDefault);
		}

		public int ReadProperty(string sName, int nDefault)
		{
			return GetProperty(sName, nDefault);
		}
		
		public bool ReadProperty(string sName, bool bDefault)
		{
			// Booleans are stored as 1 or 0, and any nonzero stored value reads as true.
			return (GetProperty(sName, bDefault ? 1 : 0) != 0);
		}

		public void WriteProperty(string sName, string sValue)
		{
			SetProperty(sName, sValue);
		}

		public void WriteProperty(string sName, int nValue)
		{
			SetProperty(sName, nValue);
		}

		public void WriteProperty(string sName, bool bValue)
		{
			SetProperty(sName, bValue ? 1 : 0);
		}
	}
}
