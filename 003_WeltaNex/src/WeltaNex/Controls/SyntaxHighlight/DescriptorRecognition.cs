/*
 * Ways a syntax-highlight descriptor matches text, from whole words to regular expressions.
 */
namespace WeltaNex.Controls.SyntaxHighlight
{
	public enum DescriptorRecognition
	{
		WholeWord,
		StartsWith,
		Contains,
		RegEx,
	}
}
