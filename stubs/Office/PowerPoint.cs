// Stand-in for Microsoft.Office.Interop.PowerPoint (the PowerPoint interop assembly): the running
// PowerPoint application as 005 sees it, its main window handle and Quit.
namespace Microsoft.Office.Interop.PowerPoint
{
	public interface Application
	{
		/// <summary>Handle of the application's main window.</summary>
		int HWND { get; }

		/// <summary>Closes the application.</summary>
		void Quit();
	}
}
