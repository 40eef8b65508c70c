// Stand-in for Microsoft.Office.Interop.Excel (the Excel interop assembly): the running Excel
// application as 005 sees it, with its main window handle.
namespace Microsoft.Office.Interop.Excel
{
	public interface Application
	{
		/// <summary>Handle of the application's main window.</summary>
		int Hwnd { get; }
	}
}
