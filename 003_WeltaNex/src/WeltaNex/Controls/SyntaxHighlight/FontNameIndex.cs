/*
 * Maps font names to integer indices and adds no members of its own.
 */
using System.Collections.Generic;

namespace WeltaNex.Controls.SyntaxHighlight
{
    internal class FontNameIndex : Dictionary<string, int>
    {
    }
}
