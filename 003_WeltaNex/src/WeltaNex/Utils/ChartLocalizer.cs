using DevExpress.XtraCharts.Localization;

namespace WeltaNex.Utils
{
	/// <summary>
	/// The name hides the DevExpress base class inside this namespace, so the base is written fully
	/// qualified.
	/// </summary>
	internal class ChartLocalizer : DevExpress.XtraCharts.Localization.ChartLocalizer
	{
		#region Public methods

		/// <summary>
		/// Methid declaration
		/// </summary>
		public override string GetLocalizedString(ChartStringId id)
		{
			// Keys are "Chart." plus the enum name, e.g. "Chart.Series".
			string sResult = AddinLocalizer.LoadString(string.Format("Chart.{0}", id.ToString()));

			// LoadString handing back the key unchanged means no translation, so the
			// DevExpress text is used instead.
			if (string.Compare(string.Format("Chart.{0}", id.ToString()), sResult, false) == 0)
			{
				sResult = base.GetLocalizedString(id);
			}

			return sResult;
		}

		#endregion // Public methods
	}
}
