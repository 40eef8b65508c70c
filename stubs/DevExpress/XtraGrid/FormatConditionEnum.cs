// Stand-in for the DevExpress.XtraGrid types that 003 WeltaNex uses (own code, written from its callers).
namespace DevExpress.XtraGrid
{
    /// <summary>The comparison a style format condition makes against its values.</summary>
    public enum FormatConditionEnum
    {
        None = 0,
        Equal = 1,
        NotEqual = 2,
        Between = 3,
        NotBetween = 4,
        Less = 5,
        Greater = 6,
        GreaterOrEqual = 7,
        LessOrEqual = 8
    }
}
