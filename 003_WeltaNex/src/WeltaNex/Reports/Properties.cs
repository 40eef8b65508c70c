/*
 * Base class for report parts that keep their settings in a string dictionary and share one owning
 * Report. Every write through either SetProperty overload that the base accepts marks that report
 * as modified.
 */
using System.Collections.Specialized;

namespace WeltaNex.Reports
{
	internal class Properties : WeltaNex.Utils.PropertiesBase
	{
		protected Report m_pReport;

		public Properties(Report pReport) : base(new StringDictionary())
		{
			m_pReport = pReport;
		}

		public Properties(Report pReport, StringDictionary pProperties) : base(pProperties)
		{
			m_pReport = pReport;
		}

		public Report Report
		{
			get
			{
				return m_pReport;
			}
		}

		protected override bool SetProperty(string sName, string sValue)
		{
			bool bRet = base.SetProperty (sName, sValue);
			if (bRet)
			{
				m_pReport.Modified = bRet;
			}
			return bRet;
		}
		protected override bool SetProperty(string sName, int nValue)
		{
			// The integer is stored as its string form, so reads and the saved XML see it as text.
			bool bRet = base.SetProperty (sName, nValue.ToString());
			if (bRet)
			{
				m_pReport.Modified = bRet;
			}
			return bRet;
		}
	}
}
