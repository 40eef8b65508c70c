namespace WeltaNex.Utils
{
    /// <summary>
    /// Available report modes.
    /// </summary>
    internal enum ReportModeEnum
    {
        /// <summary>
        /// Edit mode.
        /// </summary>
        Edit,

        /// <summary>
        /// Show mode.
        /// </summary>
        Show,
    }
}
