using DevExpress.XtraPivotGrid.Localization;

namespace WeltaNex.Utils
{
	/// <summary>
	/// Hides the DevExpress base class name; same lookup scheme as ChartLocalizer with the
	/// "PivotGrid." prefix.
	/// </summary>
	internal class PivotGridLocalizer : DevExpress.XtraPivotGrid.Localization.PivotGridLocalizer
	{
		#region Public methods

		/// <summary>
		/// Methid declaration
		/// </summary>
		public override string GetLocalizedString(PivotGridStringId id)
		{
			// Keys are "PivotGrid." plus the enum name.
			string sResult = AddinLocalizer.LoadString(string.Format("PivotGrid.{0}", id.ToString()));

			// The key handed back unchanged by LoadString means no translation exists, so the DevExpress
			// default is used.
			if (string.Compare(string.Format("PivotGrid.{0}", id.ToString()), sResult, false) == 0)
			{
				sResult = base.GetLocalizedString(id);
			}

			return sResult;
		}

		#endregion // Public methods
	}
}
