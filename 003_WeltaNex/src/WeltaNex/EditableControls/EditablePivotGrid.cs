/*
 * Exposes a pivot grid control's settings as string and number properties, so edits made in a
 * property grid write straight into the live control or its report. RestrictedEditablePivotGrid
 * offers only the print options. EditablePivotGrid adds access rights, appearance styles, field
 * editing and view options. Flag properties are strings that pass through the base class helpers:
 * DefaultBoolean where the control's option has three states, plain bool otherwise. The access
 * properties go to the report's pivot settings rather than to the control, and the report and
 * context are taken from the brick once, at construction.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;

using DevExpress.XtraPivotGrid;
using DevExpress.Utils.Design;

using WeltaNex.Utils;
using WeltaNex.Reports;
using WeltaNex.Data;
using WeltaNex.Controls;
using WeltaNex.Converters;

namespace WeltaNex.EditableControls
{
    /// <summary>
    /// Wrapper for the PivotGridControl properties.
    /// </summary>
    class RestrictedEditablePivotGrid : EditableObjectBase
    {
        #region Protected member variables

        /// <summary>
        /// Source of the report and data context, kept alongside the control it describes.
        /// </summary>
        protected BrickPivotGrid m_pBrick;
        protected PivotGridControl m_pPivotGrid;
        /// <summary>
        /// Captured from the brick when the wrapper is built, so a brick that later points at
        /// another report is not followed.
        /// </summary>
        protected Report m_pReport;
        /// <summary>
        /// Read from the brick's DataSource at construction and handed to every field item that
        /// PivotFields builds.
        /// </summary>
        protected Context m_pContext;
        #endregion
        #region Constructors

        /// <summary>
        /// Needs a brick whose DataSource is set, since the context is read from it here. The
        /// control is passed separately, and every option property reads and writes that control.
        /// </summary>
        public RestrictedEditablePivotGrid(BrickPivotGrid pBrick, PivotGridControl pPivotGrid) : base("EditableString")
        {
            m_pBrick = pBrick;
            m_pReport = pBrick.Report;
            m_pContext = pBrick.DataSource.Context;
            m_pPivotGrid = pPivotGrid;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Hidden from the grid; lets callers reach the edited control through the common base
        /// member.
        /// </summary>
        [Browsable(false)]
        public override object OwnerObject
        {
            get
            {
                return m_pPivotGrid;
            }
        }

        #region Printing
        /// <summary>
        /// Passed through as a plain number with no range check here, so whatever the control does
        /// with the value applies.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        public int ColumnFieldValueSeparator
        {
            get
            {
                return m_pPivotGrid.OptionsPrint.ColumnFieldValueSeparator;
            }

            set
            {
                m_pPivotGrid.OptionsPrint.ColumnFieldValueSeparator = value;
            }
        }


        /// <summary>
        /// Backed by the control's MergeColumnFieldValues option only; row merging is the separate
        /// MergeRowFieldValues property below.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String MergeColumnRowFieldValues
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsPrint.MergeColumnFieldValues);
            }

            set
            {
                // Text from the grid goes through TrueFalseConverter.GetValue before it reaches
                // the control's two-state option.
                m_pPivotGrid.OptionsPrint.MergeColumnFieldValues = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String MergeRowFieldValues
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsPrint.MergeRowFieldValues);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.MergeRowFieldValues = TrueFalse(value);
            }
        }


        /// <summary>
        /// A DefaultBoolean option. Besides true and false it can stay at Default, and the text
        /// round-trips through DefaultBooleanConverter.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintColumnHeaders
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintColumnHeaders);
            }

            set
            {
                // The text becomes one of the three DefaultBoolean states before it is stored, so
                // Default can be written back as well as true or false.
                m_pPivotGrid.OptionsPrint.PrintColumnHeaders = DefaultTrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintDataHeaders
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintDataHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintDataHeaders = DefaultTrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintFilterHeaders
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintFilterHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintFilterHeaders = DefaultTrueFalse(value);
            }
        }


        /// <summary>
        /// Two-state, unlike the neighbouring header options, so it uses TrueFalse rather than
        /// DefaultTrueFalse.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String PrintHeadersOnEveryPage
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsPrint.PrintHeadersOnEveryPage);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintHeadersOnEveryPage = TrueFalse(value);
            }
        }


        /// <summary>
        /// Printed grid lines are DefaultBoolean here, while ShowHorzLines under the view options
        /// is a plain bool.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintHorzLines
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintHorzLines);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintHorzLines = DefaultTrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintRowHeaders
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintRowHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintRowHeaders = DefaultTrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Print")]
        [TypeConverter(typeof(DefaultBooleanConverter))]
        public String PrintVertLines
        {
            get
            {
                return DefaultTrueFalse(m_pPivotGrid.OptionsPrint.PrintVertLines);
            }

            set
            {
                m_pPivotGrid.OptionsPrint.PrintVertLines = DefaultTrueFalse(value);
            }
        }


        /// <summary>
        /// Row counterpart of ColumnFieldValueSeparator, also stored without any check.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Print")]
        public int RowFieldValueSeparator
        {
            get
            {
                return m_pPivotGrid.OptionsPrint.RowFieldValueSeparator;
            }

            set
            {
                m_pPivotGrid.OptionsPrint.RowFieldValueSeparator = value;
            }
        }
        #endregion
        #endregion
        #region Public methods

        /// <summary>
        /// Supplies the localized caption for this object; the key is looked up again on each call.
        /// </summary>
        public override string ToString()
        {
            return AddinLocalizer.LoadString("ToString.EditablePivotGrid");
        }
        #endregion
    }

    /// <summary>
    /// Full pivot grid wrapper. It inherits the print options and the captured control, report and
    /// context, and adds the access, appearance, element and view categories.
    /// </summary>
    class EditablePivotGrid : RestrictedEditablePivotGrid
    {
        #region Constructors

        public EditablePivotGrid(BrickPivotGrid pBrick, PivotGridControl pPivotGrid) : base(pBrick, pPivotGrid)
        {
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Hidden from the grid; gives code typed access to the same control that OwnerObject
        /// returns.
        /// </summary>
        [Browsable(false)]
        public PivotGridControl PivotGrid
        {
            get
            {
                return m_pPivotGrid;
            }
        }

        #region Access
        /// <summary>
        /// Stored on the report's pivot settings, not on the control. PivotFieldAccessConverter
        /// maps the stored value to text and back.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Access")]
        [TypeConverter(typeof(PivotFieldAccessConverter))]
        public String AllowFilterFields
        {
            get
            {
                return PivotFieldAccessConverter.GetString(m_pReport.Pivot.AllowFilterFields);
            }

            set
            {
                m_pReport.Pivot.AllowFilterFields = PivotFieldAccessConverter.GetValue(value);
            }
        }


        /// <summary>
        /// Uses the same storage as AllowFilterFields: the report's pivot settings, not the
        /// control.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Access")]
        [TypeConverter(typeof(PivotFieldAccessConverter))]
        public String AllowMoveFields
        {
            get
            {
                return PivotFieldAccessConverter.GetString(m_pReport.Pivot.AllowMoveFields);
            }

            set
            {
                m_pReport.Pivot.AllowMoveFields = PivotFieldAccessConverter.GetValue(value);
            }
        }
        #endregion
        #region Appearance

        /// <summary>
        /// Gets the appearance style of data cells.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance Cell
        {
            // Each read builds a new EditableAppearance around the control's Cell appearance
            // object. Nothing is cached, so each read wraps the object the control holds at that
            // moment.
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.Cell);
            }
        }


        /// <summary>
        /// Same pattern as Cell, over the control's field header appearance.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance FieldHeader
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.FieldHeader);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance FieldValue
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.FieldValue);
            }
        }


        /// <summary>
        /// Grand-total field values have their own appearance object, separate from the one
        /// FieldValueTotal wraps.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance FieldValueGrandTotal
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.FieldValueGrandTotal);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance FieldValueTotal
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.FieldValueTotal);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance GrandTotalCell
        {
            get
            {
                // Grand-total cells are styled apart from TotalCell, so both may need editing for
                // a consistent look.
                return new EditableAppearance(m_pPivotGrid.Appearance.GrandTotalCell);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance SelectedCell
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.SelectedCell);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableAppearance TotalCell
        {
            get
            {
                return new EditableAppearance(m_pPivotGrid.Appearance.TotalCell);
            }
        }
        #endregion
        #region Elements

        /// <summary>
        /// Shown as an expandable node and edited through EditableFieldCollectionEditor. The
        /// collection is rebuilt on every read, so it reflects the control's fields at that moment.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Editor(typeof(EditableFieldCollectionEditor), typeof(UITypeEditor))]
        public EditableCollection PivotFields
        {
            get
            {
                // Created with no link to the control; it gains one item per field, in the
                // control's field order.
                EditableCollection pFields = new EditableCollection();

                foreach(PivotGridField pField in m_pPivotGrid.Fields)
                {
                    // Each item gets this wrapper, the captured report and context, and one field
                    // of the control.
                    pFields.Add(new EditableFieldCollectionItem(this, m_pReport, m_pContext, pField));
                }

                return pFields;
            }
        }
        #endregion
        #region View

        /// <summary>
        /// View options write to OptionsView rather than OptionsPrint, so ShowColumnHeaders and
        /// PrintColumnHeaders are separate settings.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowColumnGrandTotals
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowColumnGrandTotals);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowColumnGrandTotals = TrueFalse(value);
            }
        }


        /// <summary>
        /// Two-state here, while its print counterpart PrintColumnHeaders is DefaultBoolean.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowColumnHeaders
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowColumnHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowColumnHeaders = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowColumnTotals
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowColumnTotals);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowColumnTotals = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowDataHeaders
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowDataHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowDataHeaders = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowFilterHeaders
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowFilterHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowFilterHeaders = TrueFalse(value);
            }
        }


        /// <summary>
        /// Separate from PrintHorzLines, which is DefaultBoolean and lives under OptionsPrint.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowHorzLines
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowHorzLines);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowHorzLines = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowRowGrandTotals
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowRowGrandTotals);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowRowGrandTotals = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowRowHeaders
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowRowHeaders);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowRowHeaders = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowRowTotals
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowRowTotals);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowRowTotals = TrueFalse(value);
            }
        }


        [LocalizedCategory("LocalizedObjectCategory.View")]
        [TypeConverter(typeof(TrueFalseConverter))]
        public String ShowVertLines
        {
            get
            {
                return TrueFalse(m_pPivotGrid.OptionsView.ShowVertLines);
            }

            set
            {
                m_pPivotGrid.OptionsView.ShowVertLines = TrueFalse(value);
            }
        }
        #endregion
        #endregion
    }
}
