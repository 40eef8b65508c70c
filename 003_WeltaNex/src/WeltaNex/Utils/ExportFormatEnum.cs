namespace WeltaNex.Utils
{
    /// <summary>
    /// An enumeration of known export formats appropriate for LimeAnalyzer 2.x activities.
    /// </summary>
    /// <remarks>
    /// This enumeration must adhere to the values in the edtFormat ComboBox.
    /// </remarks>
    internal enum ExportFormatEnum
    {
        /// <summary>
        /// No export format specified.
        /// </summary>
        None,

        /// <summary>
        /// Export as displayed in browser.
        /// </summary>
        Browse,

        /// <summary>
        /// Export as HTML.
        /// </summary>
        Htm,

        /// <summary>
        /// Export as Portable Document Format (PDF).
        /// </summary>
        Pdf,

        /// <summary>
        /// Export as Rich Text Format (RTF).
        /// </summary>
        Rtf,

        /// <summary>
        /// Export as MS Excel format (XLS).
        /// </summary>
        Xls,

        /// <summary>
        /// Export as bitmap image.
        /// </summary>
        Bmp,

        /// <summary>
        /// Export as Extended Metafile Format (EMF).
        /// </summary>
        Emf,

        /// <summary>
        /// Export as Windows Metafile (WMF).
        /// </summary>
        Wmf,

        /// <summary>
        /// Export as Graphics Interchange Format (GIF).
        /// </summary>
        Gif,

        /// <summary>
        /// Export as Joint Photographic Experts Group (JPEG) image format.
        /// </summary>
        Jpeg,

        /// <summary>
        /// Export as Portable Network Graphic (PNG) image format.
        /// </summary>
        Png,

        /// <summary>
        /// Export as Tagged Image File Format (TIFF).
        /// </summary>
        Tiff,

        /// <summary>
        /// Export as MS Excel format (XLSX).
        /// </summary>
        Xlsx,
    }
}
