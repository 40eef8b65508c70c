/*
 * Adapts a chart Legend for property editing, grouping its members under localized Appearance and
 * Behavior categories. Simple values pass straight to the legend, alignment and direction go
 * through converters that map enum values to display text and back, and flags go through
 * TrueFalse. Font and marker size are edited through the two owner classes at the end, which let
 * the shared EditableFont and EditableSize wrappers write back into the legend.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraCharts;

using WeltaNex.Converters;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
  [System.ComponentModel.TypeConverter(typeof(EditableConverter))]
  internal class EditableLegend : EditableObjectBase
  {
    public EditableLegend(Legend pLegend) : base("EditableString")
    {
      m_pLegend = pLegend;
    }

    /// <summary>
    /// Hidden from the property list; it hands out the underlying legend to code that works with
    /// the owner object.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public override object OwnerObject
    {
      get { return m_pLegend; }
    }

    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public Color BackColor
    {
      get { return m_pLegend.BackColor; }
      set { m_pLegend.BackColor = value; }
    }

    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public EditableRectangularBorder Border
    {
      // A new wrapper is built on every get, unlike the cached line styles in EditableGridLines,
      // so it holds no state between reads.
      get { return new EditableRectangularBorder(m_pLegend.Border); }
    }
    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public EditableFont Font
    {
      // The owner routes EditableFont's reads, and the new Font objects its setters build, to the
      // legend's Font property.
      get { return new EditableFont(new LegendFontOwner(m_pLegend)); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public EditableSize MarkerSize
    {
      get { return new EditableSize(new LegendSizeOwner(m_pLegend)); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Appearance")]
    public EditableShadow Shadow
    {
      get { return new EditableShadow(m_pLegend.Shadow); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [System.ComponentModel.TypeConverter(typeof(LegendAlignHorzConverter))]
    public string AlignmentHorizontal
    {
      get { return (LegendAlignHorzConverter.GetText(m_pLegend.AlignmentHorizontal)); }
      // The text chosen in the list is turned back into the legend's alignment value by the
      // converter's static GetValue.
      set { m_pLegend.AlignmentHorizontal = LegendAlignHorzConverter.GetValue(value); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [System.ComponentModel.TypeConverter(typeof(LegendAlignVertConverter))]
    public string AlignmentVertical
    {
      get { return (LegendAlignVertConverter.GetText(m_pLegend.AlignmentVertical)); }
      set { m_pLegend.AlignmentVertical = LegendAlignVertConverter.GetValue(value); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [System.ComponentModel.TypeConverter(typeof(LegendDirectionConverter))]
    public string Direction
    {
      get { return (LegendDirectionConverter.GetText(m_pLegend.Direction)); }
      set { m_pLegend.Direction = LegendDirectionConverter.GetValue(value); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string MarkerVisible
    {
      get { return (TrueFalse(m_pLegend.MarkerVisible)); }
      set { m_pLegend.MarkerVisible = TrueFalse(value); }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    public int SpacingHorizontal
    {
      get { return (m_pLegend.SpacingHorizontal); }
      set { m_pLegend.SpacingHorizontal = value; }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    public int SpacingVertical
    {
      get { return m_pLegend.SpacingVertical; }
      set { m_pLegend.SpacingVertical = value; }
    }

    [LocalizedCategory("LocalizedObjectCategory.Behavior")]
    [System.ComponentModel.TypeConverter(typeof(TrueFalseConverter))]
    public string Visible
    {
      get { return (TrueFalse(m_pLegend.Visible)); }
      set { m_pLegend.Visible = TrueFalse(value); }
    }

    public override string ToString()
    {
      // The summary text comes from the localized string table, not from the legend's state.
      return (AddinLocalizer.LoadString("ToString.EditableLegend"));
    }

    private Legend m_pLegend;
  }

  /// <summary>
  /// Presents the legend's marker size as the Size of an IEditableSizeOwner, so EditableSize reads
  /// and writes MarkerSize directly.
  /// </summary>
  internal class LegendSizeOwner : IEditableSizeOwner
  {
    public LegendSizeOwner(Legend pOwner)
    {
      m_pOwner = pOwner;
    }

    public Size Size
    {
      get { return (m_pOwner.MarkerSize); }
      set { m_pOwner.MarkerSize = value; }
    }

    private Legend m_pOwner;
  }

  /// <summary>
  /// Presents the legend's Font to EditableFont, whose setters replace the whole Font through this
  /// property.
  /// </summary>
  internal class LegendFontOwner : IEditableFontOwner
  {
    public LegendFontOwner(Legend pOwner)
    {
      m_pOwner = pOwner;
    }

    public Font Font
    {
      get { return (m_pOwner.Font); }
      set { m_pOwner.Font = value; }
    }

    private Legend m_pOwner;
  }

}
