/*
 * Presents a chart as one editable object that links the DevExpress ChartControl with the report's
 * BrickChart. Visual settings such as background, border, diagram, legend, series and titles read
 * and write the chart control. Field choice and print size mode read and write the report's chart
 * settings. Nested parts are wrapped in new editable objects on each read. ChartFields and Titles
 * open custom editors, which get the chart and brick through this class's ChartBrick and
 * ChartControl accessors.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using DevExpress.XtraCharts;

using WeltaNex.Controls;
using WeltaNex.Converters;
using WeltaNex.Reports;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
    class EditableChart : EditableObjectBase
    {
        /// <summary>
        /// The brick gives access to the report, where chart fields and print size mode are stored.
        /// </summary>
        private BrickChart m_pChartBrick;
        /// <summary>
        /// The live chart control. It is also the OwnerObject.
        /// </summary>
        private ChartControl m_pChart;

        public EditableChart(BrickChart pChartBrick, ChartControl pChart)
            : base("EditableString")
        {
            m_pChartBrick = pChartBrick;
            m_pChart = pChart;
        }

        [Browsable(false)]
        public BrickChart ChartBrick
        {
            get { return m_pChartBrick; }
        }

        [Browsable(false)]
        public ChartControl ChartControl
        {
            get { return m_pChart; }
        }

        [Browsable(false)]
        public override object OwnerObject
        {
            // Returns the chart control, not the brick.
            get { return m_pChart; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance"), TypeConverter(typeof(AppearanceNameConverter))]
        public string AppearanceName
        {
            get { return m_pChart.AppearanceName; }
            set { m_pChart.AppearanceName = value; }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public Color BackColor
        {
            get { return m_pChart.BackColor; }
            set
            {
                m_pChart.BackColor = value;
                // An empty color sets the fill mode to Empty. Any other color sets it to Solid, so
                // the new color is actually painted.
                m_pChart.FillStyle.FillMode = value.IsEmpty ? FillMode.Empty : FillMode.Solid;
            }
        }

        [LocalizedCategory("LocalizedObjectCategory.Appearance")]
        public EditableRectangularBorder Border
        {
            // A new border wrapper over the chart's BorderOptions on each read.
            get { return new EditableRectangularBorder(m_pChart.BorderOptions); }
        }

        /// <summary>
        /// This property has no setter. Changes are made in ChartFieldsEditor, which refreshes the
        /// chart after an OK close.
        /// </summary>
        [LocalizedCategory("LocalizedObjectCategory.Data"), Editor(typeof(ChartFieldsEditor), typeof(UITypeEditor))]
        public string ChartFields
        {
            get
            {
                ReportChart pReportChart = m_pChartBrick.Report.Chart;
                var pFields = m_pChartBrick.Report.Pivot.Fields;

                // Joins the legend, X and Y field captions in that order, skipping null fields.
                // With legend Region, X null and Y Sales, the result is "Region, Sales". With all
                // three null, it is "".
                string sFields = "";

                if (pReportChart.LegendField != null)
                {
                    sFields = pReportChart.LegendField.Caption;
                }

                if (pReportChart.AxisXField != null)
                {
                    sFields += (sFields.Length > 0 ? ", " : "") + pReportChart.AxisXField.Caption;
                }

                if (pReportChart.AxisYField != null)
                {
                    sFields += (sFields.Length > 0 ? ", " : "") + pReportChart.AxisYField.Caption;
                }

                return sFields;
            }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public EditableDiagram Diagram
        {
            // The factory picks the wrapper for the diagram's actual type.
            get { return EditableDiagramFactory.Create(m_pChart.Diagram); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements")]
        public EditableLegend Legend
        {
            get { return new EditableLegend(m_pChart.Legend); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Print"), TypeConverter(typeof(PrintSizeModeConverter))]
        public string PrintSizeMode
        {
            get { return PrintSizeModeConverter.GetString(m_pChartBrick.Report.Chart.SizeMode); }
            // Size mode is read and written on the report's chart settings, not on the chart
            // control.
            set { m_pChartBrick.Report.Chart.SizeMode = PrintSizeModeConverter.GetValue(value); }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements"), Editor(typeof(EditableSeriesCollectionEditor), typeof(UITypeEditor))]
        public EditableCollection Series
        {
            get
            {
                // A new collection is built on each read, holding one item per series in the
                // chart's current order. Edits go through EditableSeriesCollectionEditor.
                EditableCollection pCollection = new EditableCollection();

                foreach (Series pSeries in m_pChart.Series)
                {
                    pCollection.Add(new EditableSeriesCollectionItem(pSeries));
                }

                return pCollection;
            }
        }

        [LocalizedCategory("LocalizedObjectCategory.Elements"), Editor(typeof(ChartTitlesEditor), typeof(UITypeEditor))]
        public ChartTitleCollection Titles
        {
            // Returns the chart's live title collection. ChartTitlesEditor casts its value to this
            // type and hands it to the titles dialog.
            get { return m_pChart.Titles; }
        }

        public override string ToString()
        {
            // Localized display text for the chart node.
            return AddinLocalizer.LoadString("ToString.EditableChart");
        }
    }
}
