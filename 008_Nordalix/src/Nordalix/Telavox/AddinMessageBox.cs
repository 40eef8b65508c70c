using System.Diagnostics;
using Lime;

namespace Nordalix.Telavox
{
    /// <summary>
    /// Show a Lime CRM message box. Support for some, not all flags are implemented in the application.
    /// </summary>
    internal static class AddinMessageBox
    {
        /// <summary>
        /// Values follow the Win32 MessageBox flags and return codes, with IDYES = 6 as the Yes
        /// result.
        /// </summary>
        public const int
            MB_OK = 0x0,
            MB_YESNO = 0x4,
            MB_ICONWARNING = 0x30,
            MB_ICONINFORMATION = 0x40,
            IDYES = 6;

        private const int MB_ICONMASK = 0xF0,
            MB_ICONQUESTION = 0x20;

        /// <summary>
        /// Show a message box.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int Show(Application application, string text, string caption, int type)
        {
            // Null text becomes empty so the EndsWith check below cannot throw.
            string wrappedText = text ?? string.Empty;

            // Without an application object, MB_OK (0) is returned, which never equals IDYES, so a
            // yes/no prompt counts as No.
            if (application == null)
            {
                Trace.WriteLine($"Telavox: no Lime application object available, message not shown: {wrappedText}");
                return MB_OK;
            }

            // Prepend the type to the message if it is not a question. Ideally, we would
            // show the caption as the dialog Title, but that's slightly complicated in Lime Pro.
            if ((type & MB_ICONMASK) != MB_ICONQUESTION && !wrappedText.EndsWith("?") &&
                !string.IsNullOrEmpty(caption))
                wrappedText = caption + "\r\n\r\n" + wrappedText;
            // ("Failed", "Telavox Integration", MB_ICONWARNING) shows "Telavox
            // Integration\r\n\r\nFailed", and no prefix is added for the question icon, text
            // ending in "?", or an empty caption.
            return application.MessageBox(wrappedText, type);
        }
    }
}
