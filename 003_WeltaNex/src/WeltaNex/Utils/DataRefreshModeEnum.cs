namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration of data refresh mode types.
    /// </summary>
    internal enum DataRefreshModeEnum
    {
        /// <summary>
        /// Default refresh of data.
        /// </summary>
        Default,

        /// <summary>
        /// Full loading of data is made.
        /// </summary>
        Full,

        /// <summary>
        /// Forced refresh of data.
        /// </summary>
        Force,

        /// <summary>
        /// Forced full refresh of data.
        /// </summary>
        ForceFull,
    }
}
