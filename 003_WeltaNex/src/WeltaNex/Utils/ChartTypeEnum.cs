namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration representing available chart types.
    /// </summary>
    internal enum ChartTypeEnum
    {
        /// <summary>
        /// Unspecified chart type.  The determination of chart type is made based
        /// on other chart properties.
        /// </summary>
        lkChartTypeBestGuess,

        /// <summary>
        /// Bar series displayed on a flat, two-dimensional surface in a side-by-sided manner.
        /// </summary>
        lkChartTypeBarSideBySide2D,
    }
}
