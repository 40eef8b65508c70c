namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration of range types.
    /// </summary>
    internal enum ExplorerRangeTypeEnum
    {
        /// <summary>
        /// No specific range is defined.
        /// </summary>
        None,

        /// <summary>
        /// Selected nodes are used as a range of data.
        /// </summary>
        Selected,

        /// <summary>
        /// All nodes are used as a range of data.
        /// </summary>
        All,

        /// <summary>
        /// A server-side filter is used as a range of data.
        /// </summary>
        Filter,
    }
}
