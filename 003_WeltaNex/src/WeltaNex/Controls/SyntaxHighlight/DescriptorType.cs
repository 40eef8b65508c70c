/*
 * Highlight descriptor span kinds, numbered 0 to 3 in declaration order.
 */
namespace WeltaNex.Controls.SyntaxHighlight
{
	public enum DescriptorType
	{
		Word,
		ToEOL,
		ToCloseToken,
		ToEOW
	}
}
