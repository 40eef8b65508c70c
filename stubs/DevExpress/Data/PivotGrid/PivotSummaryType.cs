// Stand-in for the DevExpress.Data.PivotGrid types that 003 WeltaNex uses (own code, written from its callers).
// The numbers are stored in saved reports and layouts.
namespace DevExpress.Data.PivotGrid
{
    /// <summary>How the values of a data field are summarized in a cell.</summary>
    public enum PivotSummaryType
    {
        Count = 0,
        Sum = 1,
        Min = 2,
        Max = 3,
        Average = 4,
        StdDev = 5,
        Var = 6
    }

    /// <summary>How a summary is shown: as it is, or relative to its neighbours or totals.</summary>
    public enum PivotSummaryDisplayType
    {
        Default = 0,
        AbsoluteVariation = 1,
        PercentVariation = 2,
        PercentOfColumn = 3,
        PercentOfRow = 4
    }
}
