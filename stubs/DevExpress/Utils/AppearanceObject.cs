// Stand-in for the DevExpress.Utils types that 003 WeltaNex uses (own code, written from its callers).
using System.Drawing;

namespace DevExpress.Utils
{
    /// <summary>Colours and font of an element; the pivot grid paints and prints its cells with them.</summary>
    public class AppearanceObject
    {
        private readonly AppearanceOptions m_pOptions = new AppearanceOptions();

        public Color BackColor { get; set; } = Color.Empty;

        public Color BackColor2 { get; set; } = Color.Empty;

        public Color BorderColor { get; set; } = Color.Empty;

        public Color ForeColor { get; set; } = Color.Empty;

        public Font Font { get; set; } = SystemFonts.DefaultFont;

        public AppearanceOptions Options
        {
            get { return m_pOptions; }
        }

        /// <summary>Gives the string format to draw the element's text with.</summary>
        public StringFormat GetStringFormat()
        {
            StringFormat pFormat = new StringFormat(StringFormatFlags.NoWrap);
            pFormat.LineAlignment = StringAlignment.Center;
            pFormat.Trimming = StringTrimming.EllipsisCharacter;
            return pFormat;
        }

        /// <summary>Copies the settings of another appearance.</summary>
        public void Assign(AppearanceObject pSource)
        {
            BackColor = pSource.BackColor;
            BackColor2 = pSource.BackColor2;
            BorderColor = pSource.BorderColor;
            ForeColor = pSource.ForeColor;
            Font = pSource.Font;
            Options.UseBackColor = pSource.Options.UseBackColor;
            Options.UseFont = pSource.Options.UseFont;
            Options.UseForeColor = pSource.Options.UseForeColor;
        }
    }

    /// <summary>Which settings of an appearance are used.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseFont { get; set; }

        public bool UseForeColor { get; set; }
    }
}
