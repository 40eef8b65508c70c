// Stand-in for the DevExpress.LookAndFeel types that 003 WeltaNex uses (own code, written from its callers).
// Controls of the stand-in paint with the plain system look, so these settings are only kept.
namespace DevExpress.LookAndFeel
{
    /// <summary>The look-and-feel settings of a control.</summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "";

        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}
