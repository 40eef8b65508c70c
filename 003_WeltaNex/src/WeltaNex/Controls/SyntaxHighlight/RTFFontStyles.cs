/*
 * Builds and caches the RTF control words for a font's bold, italic, underline and strikeout
 * flags, keyed by Font instance; GetFontStyle reads the cache and computes the words only on a
 * miss.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace WeltaNex.Controls.SyntaxHighlight
{
    internal class RTFFontStyles
    {
        private Dictionary<Font, string> m_Styles = new Dictionary<Font, string>();

        public void Clear()
        {
            m_Styles.Clear();
        }

        /// <summary>
        /// A regular font yields an empty string, and a bold italic font yields \b\i.
        /// </summary>
        private string CacheFontStyle(Font pFont)
        {
            StringBuilder vBuilder = new StringBuilder();
            if (pFont.Bold == true)
                vBuilder.Append(@"\b");

            if (pFont.Italic == true)
                vBuilder.Append(@"\i");

            if (pFont.Underline == true)
                vBuilder.Append(@"\ul");

            if (pFont.Strikeout)
                vBuilder.Append(@"\strike");

            string vStyle = vBuilder.ToString();

            // The check keeps Add from throwing when the font is already cached; in that case the
            // entry is overwritten.
            if (!m_Styles.ContainsKey(pFont))
            {
                m_Styles.Add(pFont, vStyle);
                return vStyle;
            }

            m_Styles[pFont] = vStyle;
            return vStyle;
        }

        public string GetFontStyle(Font pFont)
        {
            string vFontStrike = null;
            if (!m_Styles.TryGetValue(pFont, out vFontStrike))
            {
                vFontStrike = CacheFontStyle(pFont);
            }

            return vFontStrike;
        }
    }
}
