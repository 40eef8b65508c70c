using System.Drawing.Printing;

namespace WeltaNex.Interfaces
{
    /// <summary>
    /// Interface for setting page setups on report legends.
    /// </summary>
    internal interface IReportPageSetup
    {
        /// <summary>
        /// Setting for report legend pages.
        /// </summary>
        PageSettings PageSettings { get; set; }
    }
}
