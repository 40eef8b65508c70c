/*
 * Exposes chart series and rectangular borders as property-grid objects whose string properties
 * edit one or many series together. Every EditableSeries constructor reduces its input to an array
 * of series. Getters compare across that array and return an empty string when values differ;
 * setters apply a non-empty value to all. Label, point options and series view are built anew on
 * each read by factories over the same array. Border edits go through an owner interface whose
 * Modified call follows each change; the plain owner here ignores it.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;

using DevExpress.XtraCharts;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
    /// <summary>
    /// Minimal owner that just holds one border, for callers that need no notice of edits.
    /// </summary>
    class RectangularBorderOwner : IEditableRectangularBorderOwner
    {
        #region Private member variables

        private RectangularBorder m_pBorder;
        #endregion
        #region Constructors

        public RectangularBorderOwner(RectangularBorder pBorder)
        {
            m_pBorder = pBorder;
        }
        #endregion

        #region Public properties
        public RectangularBorder Border
        {
            get
            {
                return m_pBorder;
            }
        }
        #endregion
        #region Public methods
        public void Modified()
        {
            // Not needed.
        }
        #endregion
    }

    [TypeConverter(typeof(EditableConverter))]
    class EditableRectangularBorder : EditableObjectBase
    {
        #region Private member variables

        /// <summary>
        /// All reads and writes go through the owner's Border, so the owner decides which border
        /// object is edited each time.
        /// </summary>
        private IEditableRectangularBorderOwner m_pOwner;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public EditableRectangularBorder(RectangularBorder pBorder) : base("EditableString")
        {
            m_pOwner = new RectangularBorderOwner(pBorder);
        }

        /// <summary>
        /// Use this form when the owner must learn of edits; every setter below calls Modified
        /// right after assigning.
        /// </summary>
        public EditableRectangularBorder(IEditableRectangularBorderOwner pOwner)
            : base("EditableString")
        {
            m_pOwner = pOwner;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        public Color Color
        {
            get
            {
                return m_pOwner.Border.Color;
            }

            set
            {
                // The value is stored before Modified runs, so the owner already sees the new
                // value when notified.
                m_pOwner.Border.Color = value;
                m_pOwner.Modified();
            }
        }


        /// <summary>
        /// Gets or sets the thickness of the outline border.
        /// </summary>
        public int Thickness
        {
            get
            {
                return m_pOwner.Border.Thickness;
            }

            set
            {
                m_pOwner.Border.Thickness = value;
                m_pOwner.Modified();
            }
        }


        /// <summary>
        /// Gets or sets whether the outline border is displayed.
        /// </summary>
        [TypeConverter(typeof(TrueFalseConverter))]
        public String Visible
        {
            get
            {
                return TrueFalse(m_pOwner.Border.Visible);
            }

            set
            {
                // Two-state text, parsed by TrueFalse before it reaches the border, and followed
                // by the owner notice like the other setters.
                m_pOwner.Border.Visible = TrueFalse(value);
                m_pOwner.Modified();
            }
        }


        public override string ToString()
        {
            return "";
        }
        #endregion
    }

    /// <summary>
    /// Wrapper for the DevExpress.XtraCharts.Series class.
    /// </summary>
    [TypeConverter(typeof(EditableConverter))]
    class EditableSeries : EditableObjectBase
    {
        #region Protected member variables

        protected Series[] m_pSeries;
        #endregion
        #region Constructors

        /// <summary>
        /// Wraps a single series in a one-element array, so every property treats single and
        /// multiple selections alike.
        /// </summary>
        public EditableSeries(Series pSeries) : base("EditableString")
        {
            m_pSeries = new Series[1];
            m_pSeries[0] = pSeries;
        }


        /// <summary>
        /// Keeps the caller's array itself. It must hold at least one series, because the getters
        /// read index 0.
        /// </summary>
        public EditableSeries(Series[] pSeries) : base("EditableString")
        {
            m_pSeries = pSeries;
        }


        /// <summary>
        /// Copies the collection's current members, so series added to or removed from it later are
        /// not reflected here.
        /// </summary>
        public EditableSeries(SeriesCollection pSeries) : base("EditableString")
        {
            m_pSeries = new Series[pSeries.Count];
            for(int i=0; i<pSeries.Count; ++i)
            {
                m_pSeries[i] = pSeries[i];
            }
        }
        #endregion

        #region Public properties
        [Browsable(false)]
        public Series[] Series
        {
            get
            {
                return m_pSeries;
            }
        }


        #region Elements
        /// <summary>
        /// Gets or sets the labels for the series.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public virtual EditableSeriesLabelBase Label
        {
            get
            {
                // A new label wrapper on each read, chosen by the factory from the wrapped series.
                return EditableSeriesLabelFactory.Create(m_pSeries);
            }
        }
        #endregion
        #region Data
        /// <summary>
        /// Gets or sets the mode that defines how series compare point values for sorting.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Data")]
        [TypeConverter(typeof(PointSortConverter))]
        public virtual String PointSorting
        {
            get
            {
                // Mixed sorting modes give an empty string; a single series or matching modes give
                // that mode's text.
                SortingMode nMode = m_pSeries[0].SeriesPointsSorting;
                for(int i=1; i<m_pSeries.Length; ++i)
                {
                    if(m_pSeries[i].SeriesPointsSorting != nMode)
                    {
                        return "";
                    }
                }
                return PointSortConverter.GetString(nMode);
            }

            set
            {
                // Empty values are ignored, so the mixed marker can be written back without
                // effect.
                if(value.Length > 0)
                {
                    SortingMode nMode = PointSortConverter.GetValue(value);
                    foreach(Series pSeries in m_pSeries)
                    {
                        pSeries.SeriesPointsSorting = nMode;
                    }
                }
            }
        }


        /// <summary>
        /// Gets or sets the key that defines how series compare point values for sorting.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Data")]
        [TypeConverter(typeof(SeriesPointKeyConverter))]
        public virtual String PointSortingKey
        {
            get
            {
                // Same comparison as PointSorting, over the sorting key: any series that differs
                // from the first yields "".
                SeriesPointKey nKey = m_pSeries[0].SeriesPointsSortingKey;
                for(int i=1; i<m_pSeries.Length; ++i)
                {
                    if(m_pSeries[i].SeriesPointsSortingKey != nKey)
                    {
                        return "";
                    }
                }
                return SeriesPointKeyConverter.GetString(nKey);
            }

            set
            {
                if(value.Length > 0)
                {
                    SeriesPointKey nKey = SeriesPointKeyConverter.GetValue(value);
                    foreach(Series pSeries in m_pSeries)
                    {
                        pSeries.SeriesPointsSortingKey = nKey;
                    }
                }
            }
        }


        /// <summary>
        /// Gets an object which contains point options of the series.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Data")]
        public virtual EditablePointOptions PointOptions
        {
            get
            {
                // The factory returns null for an empty array, so this can be null then.
                return EditablePointOptionsFactory.Create(m_pSeries);
            }
        }
        #endregion
        #region Appearance
        /// <summary>
        /// Gets or sets the series text string.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public virtual String SeriesText
        {
            get
            {
                // Only the first series is named or renamed, even when several are wrapped;
                // MultiEditableSeries hides this property for that case.
                return m_pSeries[0].Name;
            }

            set
            {
                m_pSeries[0].Name = value;
            }
        }


        /// <summary>
        /// Gets an object which allows selecting additional options that define series appearance.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public virtual EditableSeriesView SeriesView
        {
            get
            {
                // Built anew by the factory on each read, like Label and PointOptions, so it
                // follows the series' current views.
                return EditableSeriesViewFactory.Create(m_pSeries);
            }
        }


        /// <summary>
        /// Gets or sets whether the series is visible.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public virtual String Visible
        {
            get
            {
                // Example: visibilities true and false give ""; true and true give the text for
                // true.
                bool bVisible = m_pSeries[0].Visible;
                for(int i=1; i<m_pSeries.Length; ++i)
                {
                    if(m_pSeries[i].Visible != bVisible)
                    {
                        return "";
                    }
                }
                return TrueFalse(bVisible);
            }

            set
            {
                if(value.Length > 0)
                {
                    bool bVisible = TrueFalse(value);
                    foreach(Series pSeries in m_pSeries)
                    {
                        pSeries.Visible = bVisible;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Public methods
        public override String ToString()
        {
            return "";
        }
        #endregion
    }

    /// <summary>
    /// Class designed to be used when the collection contains multiple selection.
    /// </summary>
    class MultiEditableSeries : EditableSeries
    {
        #region Constructors

        public MultiEditableSeries(Series[] pSeries) : base(pSeries)
        {
        }


        public MultiEditableSeries(SeriesCollection pSeries) : base(pSeries)
        {
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the series text string.
        /// </summary>
        [Browsable(false)]
        public override string SeriesText
        {
            // Always empty, and the setter drops the value, so a multi-selection never renames
            // just its first series.
            get
            {
                return "";
            }
            set
            {
            }
        }
        #endregion
    }

    /// <summary>
    /// Collection item for one series, built only through the single-series constructor.
    /// </summary>
    class EditableSeriesCollectionItem : EditableSeries, IEditableCollectionItem
    {
        #region Constructors

        public EditableSeriesCollectionItem(Series pSeries) : base(pSeries)
        {
        }
        #endregion

        #region Public properties
        [Browsable(false)]
        public string ItemDisplayName
        {
            get
            {
                // As built here the array holds one series, so this is that series' Name; any
                // other count gives an empty name.
                return m_pSeries.Length == 1 ? m_pSeries[0].Name : "";
            }
        }

        [Browsable(false)]
        public string ItemDescription
        {
            get
            {
                // Items supply no description text.
                return "";
            }
        }
        #endregion
        #region Public methods

        public override String ToString()
        {
            return "";
        }
        #endregion
    }
}
