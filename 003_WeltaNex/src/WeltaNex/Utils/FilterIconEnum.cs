namespace WeltaNex.Utils
{
    /// <summary>
    /// An enumeration of different filter icons.
    /// </summary>
    /// <remarks>
    /// The enum values represents indices of the filter icons placed in the
    /// _onTreeView.ImageList ImageCollection in the SelectFilter dialog.  This enum
    /// can thus not be changed.
    /// </remarks>
    internal enum FilterIconEnum
    {
        /// <summary>
        /// Placeholder for not an icon.
        /// </summary>
        None = -1,

        /// <summary>
        /// Icon for dynamic filters.
        /// </summary>
        Dynamic = 0,

        /// <summary>
        /// Icon for static filters.
        /// </summary>
        Static = 1,

        /// <summary>
        /// Icon for dynamic private filters.
        /// </summary>
        PrivateDynamic = 2,

        /// <summary>
        /// Icon for static private filters.
        /// </summary>
        PrivateStatic = 3,

        /// <summary>
        /// Icon for "MyFilter".
        /// </summary>
        MyFilter = 4,

        /// <summary>
        /// Icon for locked filters.
        /// </summary>
        Lock = 5,
    }
}
