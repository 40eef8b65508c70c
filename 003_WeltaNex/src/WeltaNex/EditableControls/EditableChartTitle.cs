/*
 * Wraps a DevExpress ChartTitle so a property grid can edit its settings as plain properties. Each
 * getter and setter reads or writes the wrapped title directly, so no copy of the title is kept.
 * Boolean settings pass through the base class TrueFalse helper in both directions so they appear
 * as strings, and alignment and dock go through string converters. Alignment, Dock and Indent cast
 * the title to DockableTitle, and Lines casts it to MultilineTitle, so those properties need the
 * wrapped title to be of those kinds. Font editing goes through ChartTitleFontOwner, which
 * forwards to the same title.
 */
using System.ComponentModel;
using Nordalix.Translation;
using DevExpress.XtraCharts;
using System.Drawing;

namespace WeltaNex.EditableControls
{
	internal class EditableChartTitle : EditableObjectBase
	{
		/// <summary>
		/// The title being edited; the constructor sets it once and nothing here replaces it.
		/// </summary>
		DevExpress.XtraCharts.ChartTitle m_pTitle;
		public EditableChartTitle(DevExpress.XtraCharts.ChartTitle pTitle) : base("EditableString")
		{
			m_pTitle = pTitle;
		}

		[TypeConverter(typeof(Converters.StringAlignmentConverter))]
		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public string Alignment
		{
			get
			{
				// GetString turns the DevExpress alignment value into the text the grid shows, and
				// the setter uses GetValue for the reverse.
				return Converters.StringAlignmentConverter.GetString((m_pTitle as DevExpress.XtraCharts.DockableTitle).Alignment);
			}
			set
			{
				(m_pTitle as DevExpress.XtraCharts.DockableTitle).Alignment = Converters.StringAlignmentConverter.GetValue(value);
			}
		}

		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public string Antialiasing
		{
			get
			{
				return this.TrueFalse(m_pTitle.Antialiasing);
			}
			set
			{
				m_pTitle.Antialiasing = this.TrueFalse(value);
			}
		}

		[TypeConverter(typeof(Converters.ChartTitleDockStyleConverter))]
		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public string Dock
		{
			get
			{
				return Converters.ChartTitleDockStyleConverter.GetString((m_pTitle as DevExpress.XtraCharts.DockableTitle).Dock);
			}
			set
			{
				(m_pTitle as DevExpress.XtraCharts.DockableTitle).Dock = Converters.ChartTitleDockStyleConverter.GetValue(value);
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public EditableControls.EditableFont Font
		{
			get
			{
				// A new EditableFont and owner are built on every read, and changes made through
				// them land on m_pTitle at once, so nothing needs to be cached here.
				return new EditableFont(new ChartTitleFontOwner(m_pTitle));
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public int Indent
		{
			get
			{
				return (m_pTitle as DevExpress.XtraCharts.DockableTitle).Indent;
			}
			set
			{
				(m_pTitle as DevExpress.XtraCharts.DockableTitle).Indent = value;
			}
		}

		[Editor(typeof(ChartTitleLinesEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public string[] Lines
		{
			get
			{
				// Each array element is one line of the title, and the ChartTitleLinesEditor
				// attribute names the grid editor used to change them.
				return (m_pTitle as DevExpress.XtraCharts.MultilineTitle).Lines;
			}
			set
			{
				(m_pTitle as DevExpress.XtraCharts.MultilineTitle).Lines = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Behavior")]
		public string Text
		{
			get
			{
				return m_pTitle.Text;
			}
			set
			{
				m_pTitle.Text = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		public System.Drawing.Color TextColor
		{
			get
			{
				return m_pTitle.TextColor;
			}
			set
			{
				m_pTitle.TextColor = value;
			}
		}

		[LocalizedCategory("LocalizedObjectCategory.Appearance")]
		[TypeConverter(typeof(Converters.TrueFalseConverter))]
		public string Visible
		{
			get
			{
				return this.TrueFalse(m_pTitle.Visible);
			}
			set
			{
				m_pTitle.Visible = this.TrueFalse(value);
			}
		}

	}

	/// <summary>
	/// Adapts a ChartTitle to IEditableFontOwner so the shared EditableFont editor can read and
	/// replace the title's font.
	/// </summary>
	class ChartTitleFontOwner : IEditableFontOwner
	{
		private DevExpress.XtraCharts.ChartTitle m_pOwner;

		public ChartTitleFontOwner(DevExpress.XtraCharts.ChartTitle pOwner)
		{
			m_pOwner = pOwner;
		}

		public Font Font
		{
			get
			{
				return m_pOwner.Font;
			}
			set
			{
				m_pOwner.Font = value;
			}
		}
	}
}
