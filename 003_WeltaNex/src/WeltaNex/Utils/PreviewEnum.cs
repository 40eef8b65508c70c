namespace WeltaNex.Utils
{
    /// <summary>
    /// Enum that specifies how report preview is to be performed.
    /// </summary>
    internal enum PreviewEnum
    {
        /// <summary>
        /// No report preview is displayed.
        /// </summary>
        Off,

        /// <summary>
        /// Report preview is always shown.
        /// </summary>
        On,

        /// <summary>
        /// Always show report preview and maximize it to full size screen of main window.
        /// </summary>
        FullSize,
    }
}
