namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration of range types.
    /// </summary>
    internal enum RangeTypeEnum
    {
        /// <summary>
        /// No specific range is defined.
        /// </summary>
        None,

        /// <summary>
        /// Selected nodes are used as a range of data.
        /// </summary>
        Explorer,

        /// <summary>
        /// A server-side filter is used as a range of data.
        /// </summary>
        Filter,

        /// <summary>
        /// All nodes in a pool is used as a range of data.
        /// </summary>
        Pool,
    }
}
