namespace WeltaNex.Utils
{
    /// <summary>
    /// Enum to specify the type of data we want to retrieve.
    /// </summary>
    internal enum DataFetchModeEnum
    {
        /// <summary>
        /// Retrieve evaluation identifiers.
        /// </summary>
        Eval,

        /// <summary>
        /// Retrieve data values.
        /// </summary>
        Value,

        /// <summary>
        /// Retrieve text versions of retrieved values.
        /// </summary>
        Text
    }
}
