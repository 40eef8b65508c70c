// Stand-in for the DevExpress.XtraPivotGrid.Localization types that 003 WeltaNex uses (own code, written from its
// callers): the pivot grid's texts, one default per id, replaceable through Active.
namespace DevExpress.XtraPivotGrid.Localization
{
    /// <summary>The texts the pivot grid shows.</summary>
    public enum PivotGridStringId
    {
        GrandTotal,
        TotalFormat,
        TopValueOthersRow,
        FilterHeadersCustomization,
        ColumnHeadersCustomization,
        RowHeadersCustomization,
        DataHeadersCustomization
    }

    /// <summary>Gives the text for each id; a subclass set as Active replaces them.</summary>
    public class PivotGridLocalizer
    {
        private static PivotGridLocalizer s_pActive = new PivotGridLocalizer();

        public static PivotGridLocalizer Active
        {
            get { return s_pActive; }
            set { s_pActive = value ?? new PivotGridLocalizer(); }
        }

        public virtual string GetLocalizedString(PivotGridStringId id)
        {
            switch (id)
            {
                case PivotGridStringId.GrandTotal: return "Grand Total";
                case PivotGridStringId.TotalFormat: return "{0} Total";
                case PivotGridStringId.TopValueOthersRow: return "Others";
                case PivotGridStringId.FilterHeadersCustomization: return "Drop Filter Fields Here";
                case PivotGridStringId.ColumnHeadersCustomization: return "Drop Column Fields Here";
                case PivotGridStringId.RowHeadersCustomization: return "Drop Row Fields Here";
                case PivotGridStringId.DataHeadersCustomization: return "Drop Data Items Here";
            }

            return id.ToString();
        }

        internal static string GetString(PivotGridStringId id)
        {
            return Active.GetLocalizedString(id);
        }
    }
}
