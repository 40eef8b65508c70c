// Stand-in for the DevExpress.Data types that 003 WeltaNex uses (own code, written from its callers).
namespace DevExpress.Data
{
    /// <summary>Whether a field is bound to a column of the data source or computed.</summary>
    public enum UnboundColumnType
    {
        Bound = 0,
        Integer = 1,
        Decimal = 2,
        DateTime = 3,
        String = 4,
        Boolean = 5,
        Object = 6
    }
}
