namespace WeltaNex.Utils
{
    /// <summary>
    /// Enumeration of pivot field accessbility types.
    /// </summary>
    internal enum PivotFieldAccessEnum
    {
        /// <summary>
        /// The attribute field type and category identifier will determine
        /// write access directly.
        /// </summary>
        UseFieldAccess,

        /// <summary>
        /// Attributes in this report field will not be change-able even if access
        /// rights on individual fields otherwise would permit change access.
        /// </summary>
        No
    }
}
