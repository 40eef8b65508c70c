/*
 * Mirrors a COM dialog-type enumeration: Unspecified is -1, so About is 0 and the rest count up to
 * UpdateTab at 17. IDialog.Show uses Unspecified as its default.
 */
using System.Runtime.InteropServices;

namespace Lime
{
	[TypeIdentifier("908CAFD0-7640-11D3-9325-444553540000", "Lime.DialogTypeEnum")]
	public enum DialogTypeEnum
	{
		lkDialogUnspecified = -1,
		lkDialogAbout,
		lkDialogField,
		lkDialogFields,
		lkDialogView,
		lkDialogViews,
		lkDialogFilter,
		lkDialogFilters,
		lkDialogReports,
		lkDialogCopySpecial,
		lkDialogUpdateField,
		lkDialogDocumentInfo,
		lkDialogHTML,
		lkDialogSelectField,
		lkDialogSearchRecords,
		lkDialogDataTemplate,
		lkDialogGoto,
		lkDialogImportContacts,
		lkDialogUpdateTab
	}
}
