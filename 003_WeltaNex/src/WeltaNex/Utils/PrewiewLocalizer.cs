using DevExpress.XtraPrinting.Localization;

namespace WeltaNex.Utils
{
	/// <summary>
	/// The class name is spelled "Prewiew"; resource keys use the "Preview." prefix.
	/// </summary>
	internal class PrewiewLocalizer : DevExpress.XtraPrinting.Localization.PreviewLocalizer
	{
		#region Public methods

		/// <summary>
		/// Method declaration
		/// </summary>
		public override string GetLocalizedString(PreviewStringId id)
		{
			// Keys are "Preview." plus the enum name.
			string sResult = AddinLocalizer.LoadString(string.Format("Preview.{0}", id.ToString()));

			// If LoadString returns the key unchanged, the stock DevExpress text is shown.
			if (string.Compare(string.Format("Preview.{0}", id.ToString()), sResult, false) == 0)
			{
				sResult = base.GetLocalizedString(id);
			}

			return sResult;
		}

		#endregion // Public methods
	}
}
