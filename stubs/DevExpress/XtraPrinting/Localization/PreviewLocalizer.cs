// Stands in for DevExpress.XtraPrinting.Localization: the print preview's texts, one default per id, replaceable
// through Active.
namespace DevExpress.XtraPrinting.Localization
{
	/// <summary>
	/// This stub defines only six ids, while DevExpress's PreviewStringId has many more.
	/// </summary>
	public enum PreviewStringId
	{
		EmptyDocument, PageInfo, PageSetupCaption, PrintCaption, ExportError, DocumentTitle
	}

	public class PreviewLocalizer
	{
		private static PreviewLocalizer s_pActive = new PreviewLocalizer();

		public static PreviewLocalizer Active
		{
			get { return s_pActive; }
			set { s_pActive = value ?? new PreviewLocalizer(); }
		}

		public virtual string GetLocalizedString(PreviewStringId id)
		{
			switch (id)
			{
				case PreviewStringId.EmptyDocument: return "The document does not contain any pages.";
				case PreviewStringId.PageInfo: return "Page {0} of {1}";
				case PreviewStringId.PageSetupCaption: return "Page Setup";
				case PreviewStringId.PrintCaption: return "Print";
				case PreviewStringId.ExportError: return "The document could not be exported.";
				case PreviewStringId.DocumentTitle: return "Document";
			}
			return id.ToString();
		}
	}
}
