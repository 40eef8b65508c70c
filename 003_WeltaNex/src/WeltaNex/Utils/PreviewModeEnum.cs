using System;

namespace WeltaNex.Utils
{
    /// <summary>
    /// The bits of a bricks editor's PreviewMode: the preview is shown docked beside the editor,
    /// and the preview is switched to full size at once.
    /// </summary>
    [Flags]
    internal enum PreviewModeEnum
    {
        None = 0,
        Docked = 1,
        TogglePreviewModeImmediatly = 2,
    }
}
