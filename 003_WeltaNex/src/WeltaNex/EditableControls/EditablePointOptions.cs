/*
 * Wraps the point options of one or more chart series as one set of properties, so a selection of
 * series can be edited together. The factory picks the pie variant from the first series alone and
 * returns null for a null or empty array. Getters report a shared value, or an empty string when
 * the series disagree, and setters write the value to every series. Numeric format and precision
 * go through owner objects that hold each series' value options; the pie owner also keeps percent
 * display in step with the format.
 */
using System;
using System.Text;
using System.ComponentModel;

using DevExpress.XtraCharts;

using WeltaNex.Utils;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
    /// <summary>
    /// Factory for creating the appropriate PointOptions wrapper class.
    /// </summary>
    static class EditablePointOptionsFactory
    {
        /// <summary>
        /// A mixed selection whose first series has pie options still gets the pie wrapper, whose
        /// constructor also tests only that first entry.
        /// </summary>
        static public EditablePointOptions Create(Series[] pSeries)
        {
            if((pSeries != null) && (pSeries.Length > 0))
            {
                if(pSeries[0].PointOptions is PiePointOptions)
                {
                    return new EditablePiePointOptions(pSeries);
                }
                return new EditablePointOptions(pSeries);
            }
            return null;
        }
    }

    /// <summary>
    /// Wrapper for the DevExpress.XtraCharts.PointOptions class.
    /// </summary>
    [TypeConverter(typeof(EditableConverter))]
    class EditablePointOptions : EditableObjectBase
    {
        #region Protected member variables

        protected Series[] m_pSeries;
        #endregion
        #region Constructors

        public EditablePointOptions(Series[] pSeries) : base("EditableString")
        {
            m_pSeries = pSeries;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets or sets the number/argument pattern of series points.
        /// </summary>
        public String Pattern
        {
            get
            {
                // An empty first pattern is returned without checking the rest; otherwise any
                // mismatch gives "". Example: patterns "x" and "x" give "x", while "x" and "y"
                // give "".
                String sPattern = m_pSeries[0].PointOptions.Pattern;
                if(sPattern.Length > 0)
                {
                    for(int i=1; i<m_pSeries.Length; ++i)
                    {
                        if(m_pSeries[i].PointOptions.Pattern != sPattern)
                        {
                            return "";
                        }
                    }
                }
                return sPattern;
            }

            set
            {
                // Unlike PointView, an empty value is not skipped, so writing "" clears the
                // pattern on every series.
                foreach(Series pSeries in m_pSeries)
                {
                    pSeries.PointOptions.Pattern = value;
                }
            }
        }


        /// <summary>
        /// Gets or sets the point view of series points.
        /// </summary>
        [TypeConverter(typeof(PointViewConverter))]
        public virtual String PointView
        {
            get
            {
                // Every series is compared with the first. One mismatch returns "", the same
                // marker PointViewConverter text never needs for a shared value.
                PointView nPointView = m_pSeries[0].PointOptions.PointView;
                for(int i=1; i<m_pSeries.Length; ++i)
                {
                    if(m_pSeries[i].PointOptions.PointView != nPointView)
                    {
                        return "";
                    }
                }
                return PointViewConverter.GetString(nPointView);
            }

            set
            {
                // An empty string is the getter's mixed marker. Skipping it means writing back a
                // mixed value leaves each series as it was.
                if(value.Length > 0)
                {
                    PointView nPointView = PointViewConverter.GetValue(value);
                    foreach(Series pSeries in m_pSeries)
                    {
                        pSeries.PointOptions.PointView = nPointView;
                    }
                }
            }
        }


        /// <summary>
        /// Returns the instance of the NumericOptions class that defines point values.
        /// </summary>
        public virtual EditableNumericOptions ValueNumericOptions
        {
            get
            {
                // A new owner on each read, holding the numeric options objects the series have at
                // that moment.
                return new EditableNumericOptions(new PointOptionNumericOptionsOwner(m_pSeries));
            }
        }


        public override string ToString()
        {
            return "";
        }
        #endregion
    }

    /// <summary>
    /// Wrapper for the DevExpress.XtraCharts.PiePointOptions class.
    /// </summary>
    class EditablePiePointOptions : EditablePointOptions
    {
        #region Constructors

        /// <summary>
        /// The base constructor runs first and stores the array before this check, which tests only
        /// the first series.
        /// </summary>
        public EditablePiePointOptions(Series[] pSeries) : base(pSeries)
        {
            if(!(pSeries[0].PointOptions is PiePointOptions))
            {
                throw new AddinException("Invalid arg. pSeries is null or not an PiePointOptions object.");
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Returns the instance of the NumericOptions class that defines pie point values.
        /// </summary>
        public override EditableNumericOptions ValueNumericOptions
        {
            get
            {
                return new EditableNumericOptions(new PiePointOptionNumericOptionsOwner(m_pSeries));
            }
        }
        #endregion
    }

    /// <summary>
    /// Presents the value numeric options of several series as one. The options objects are
    /// collected once in the constructor, in series order.
    /// </summary>
    class PointOptionNumericOptionsOwner : IEditableNumericOptionsOwner
    {
        #region Private member variables

        private NumericOptions[] m_pOptions;
        #endregion
        #region Constructors

        public PointOptionNumericOptionsOwner(Series[] pSeries)
        {
            m_pOptions = new NumericOptions[pSeries.Length];
            for(int i=0; i<pSeries.Length; ++i)
            {
                m_pOptions[i] = pSeries[i].PointOptions.ValueNumericOptions;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the format option applied.
        /// </summary>
        public virtual NumericFormat Format
        {
            get
            {
                // Mixed formats raise a plain Exception instead of returning a marker, so callers
                // reading Format on a mixed selection must expect it.
                NumericFormat nFormat = m_pOptions[0].Format;
                for(int i=1; i<m_pOptions.Length; ++i)
                {
                    if(m_pOptions[i].Format != nFormat)
                    {
                        throw new Exception();
                    }
                }
                return nFormat;
            }

            set
            {
                foreach(NumericOptions pOptions in m_pOptions)
                {
                    pOptions.Format = value;
                }
            }
        }


        public int Precision
        {
            get
            {
                // Only the first series is read, so differing precisions are not detected, while
                // the setter writes every series.
                return m_pOptions[0].Precision;
            }

            set
            {
                foreach(NumericOptions pOptions in m_pOptions)
                {
                    pOptions.Precision = value;
                }
            }
        }
        #endregion
    }

    class PiePointOptionNumericOptionsOwner : PointOptionNumericOptionsOwner
    {
        #region Private member variables

        private PiePointOptions[] m_pPieOptions;
        #endregion
        #region Constructors

        /// <summary>
        /// The base constructor gathers the numeric options first. This array is the same length,
        /// with the same order, over the same series.
        /// </summary>
        public PiePointOptionNumericOptionsOwner(Series[] pSeries) : base(pSeries)
        {
            m_pPieOptions = new PiePointOptions[pSeries.Length];
            for(int i=0; i<pSeries.Length; ++i)
            {
                // Series whose point options are not pie options leave a null entry, which the
                // format setter skips.
                m_pPieOptions[i] = pSeries[i].PointOptions as PiePointOptions;
            }
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the format option applied.
        /// </summary>
        public override NumericFormat Format
        {
            get
            {
                return base.Format;
            }

            set
            {
                // Sets the format on every series first. Percent display is then turned on for
                // each pie entry exactly when the format is Percent: Percent gives ValueAsPercent
                // true, and any other format gives false.
                base.Format = value;
                foreach(PiePointOptions pPieOptions in m_pPieOptions)
                {
                    if(pPieOptions != null)
                        pPieOptions.PercentOptions.ValueAsPercent = (value == NumericFormat.Percent);
                }
            }
        }
        #endregion
    }
}
