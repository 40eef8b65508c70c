namespace WeltaNex.Utils
{
    /// <summary>
    /// An enumeration of the different context menu command icon types.
    /// </summary>
    /// <remarks>
    /// Enumeration values have the identical numerical value as the corresponding
    /// LimeAnalyzer 2.x TlkPivotGrid enumeration values.
    /// </remarks>
    internal enum PivotGridContextImagesEnum
    {
        /// <summary>
        /// Unspecified context menu command icon.
        /// </summary>
        Unspecified,

        /// <summary>
        /// Data source context menu command icon.
        /// </summary>
        DataSource,

        /// <summary>
        /// Sort by field context menu command icon.
        /// </summary>
        SortByField,

        /// <summary>
        /// Remove context menu command icon.
        /// </summary>
        Remove,
    }
}
