// Stands in for DevExpress.XtraPrinting's IPrintable: the mark of a component that a PrintableComponentLink can print.
namespace DevExpress.XtraPrinting
{
	/// <summary>
	/// A component that a <see cref="DevExpress.XtraPrintingLinks.PrintableComponentLink"/> can page, print and export.
	/// The link reads the content through <see cref="IPrintableContent"/>, which each printable control implements too.
	/// </summary>
	public interface IPrintable
	{
	}
}
