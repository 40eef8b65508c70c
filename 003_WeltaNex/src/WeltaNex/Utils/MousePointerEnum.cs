namespace WeltaNex.Utils
{
    /// <summary>
    /// An enumeration of the different mouse pointers.
    /// </summary>
    internal enum MousePointerEnum
    {
        /// <summary>
        /// Default mouse pointer.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Sand clock mouse pointer.
        /// </summary>
        HourGlass = 11,
    }
}
