/*
 * Wraps two user32 functions and the MessageBox flag and result codes they need. Callers OR a
 * button set, an icon and window options into the type argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Nordalix.MicrosoftOffice
{
	static class Win32
	{
		public const int MB_YESNOCANCEL = 0x3;
		public const int MB_YESNO = 0x4;
		/// <summary>
		/// Masks the icon bits of a type value, such as MB_ICONQUESTION.
		/// </summary>
		public const int MB_ICONMASK = 0xF0;
		public const int MB_ICONQUESTION = 0x20;
		public const int MB_SETFOREGROUND = 0x00010000;
		public const int MB_TOPMOST = 0x00040000;
		/// <summary>
		/// MessageBox return values for the clicked button.
		/// </summary>
		public const int IDCANCEL = 0x2;
		public const int IDYES = 0x6;
		public const int IDNO = 0x7;

		[DllImport("user32.dll", EntryPoint = "MessageBox")]
		public static extern int MessageBox(int hWnd, string text, string caption, uint type);

		/// <summary>
		/// Returns the window's thread id and writes its owning process id to the out parameter.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

	}
}
