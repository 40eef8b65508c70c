namespace WeltaNex.Utils
{
    /// <summary>
    /// An enumeration of pivot field context menu item tag values.
    /// </summary>
    /// <remarks>
    /// Enumeration values have the identical numerical value as the corresponding
    /// LimeAnalyzer 2.x TlkPivotGrid.TPivotContextMenuItem enumeration values.
    /// </remarks>
    internal enum PivotMenuItemEnum
    {
        /// <summary>
        /// Context menu item: Update data.
        /// </summary>
        RefreshData = -1000,

        /// <summary>
        /// Context menu item: Field list.
        /// </summary>
        ShowFieldList = -1001,

        /// <summary>
        /// Context menu item: New field.
        /// </summary>
        NewField = 11001,

        /// <summary>
        /// Context menu item: Edit field.
        /// </summary>
        EditField = 11002,

        /// <summary>
        /// Context menu item: Copy field.
        /// </summary>
        CopyField = 11003,

        /// <summary>
        /// Context menu item: Delete field.
        /// </summary>
        DeleteField = 11004,
    }
}
