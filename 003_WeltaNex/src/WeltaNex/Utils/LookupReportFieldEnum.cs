namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration of which lookup report field to use from a link table.
    /// </summary>
    internal enum LookupReportFieldEnum
    {
        /// <summary>
        /// Use all available fields.
        /// </summary>
        All,

        /// <summary>
        /// Use only the Caption field.
        /// </summary>
        Caption,

        /// <summary>
        /// Use only the Name field.
        /// </summary>
        Name
    }
}
