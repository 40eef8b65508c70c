/*
 * Colours pivot grid cells by value band. The constructor enables drawing for Count summaries or
 * for report fields of type decimal, int or double, then builds four less-than conditions with
 * rising thresholds. Draw converts the cell value to an int and tries the conditions in order,
 * stopping at the first one that handles the cell. Because of that order, each value gets the band
 * of the smallest threshold it lies below.
 */
namespace WeltaNex.Controls
{
    internal class CustomPivotCellDrawer
    {
        private System.Collections.Generic.List<CustomPivotCellDrawerCondition> m_pConditions;
        private bool m_bEnabled;

        public CustomPivotCellDrawer(DevExpress.XtraPivotGrid.PivotGridField pPivotField, WeltaNex.Reports.ReportField pReportField)
        {
            // A Count summary is numeric whatever the field's own data type is.
            if (pPivotField.SummaryType == DevExpress.Data.PivotGrid.PivotSummaryType.Count)
            {
                m_bEnabled = true;
            }
            else if (IsTypeValid(System.Type.GetType(pReportField.DataType)))
            {
                // When Type.GetType cannot resolve the DataType string it returns null, which
                // IsTypeValid rejects.
                m_bEnabled = true;
            }

            if (m_bEnabled)
            {
                m_pConditions = new System.Collections.Generic.List<CustomPivotCellDrawerCondition>();
                // Example: 180000 fails < 100000 but passes < 250000, so the cell gets a white
                // background and orange text. Values of 25,000,000 or more match no condition and
                // keep the default look.
                m_pConditions.Add(new CustomPivotCellDrawerCondition(-1, 100000, System.Drawing.Color.White, System.Drawing.Color.Red));
                m_pConditions.Add(new CustomPivotCellDrawerCondition(-1, 250000, System.Drawing.Color.White, System.Drawing.Color.Orange));
                m_pConditions.Add(new CustomPivotCellDrawerCondition(-1, 500000, System.Drawing.Color.Yellow, System.Drawing.Color.Blue));
                m_pConditions.Add(new CustomPivotCellDrawerCondition(-1, 25000000, System.Drawing.Color.Black, System.Drawing.Color.Green));
            }

            if (m_pConditions == null || m_pConditions.Count == 0)
            {
                m_bEnabled = false;
            }
        }

        public bool Enabled
        {
            get { return m_bEnabled; }
        }

        public void Draw(DevExpress.XtraPivotGrid.PivotCustomDrawCellEventArgs e)
        {
            int nValue = 0;

            try
            {
                // Selected cells keep the grid's normal selection drawing.
                if (m_bEnabled && e.Selected == false)
                {
                    if (e.Value != null)
                    {
                        // A null value counts as 0 and so falls into the first band. A value that
                        // cannot be converted or does not fit an int throws, and the empty catch
                        // leaves the cell undrawn by this code.
                        nValue = System.Convert.ToInt32(e.Value);
                    }

                    foreach (CustomPivotCellDrawerCondition pCondition in m_pConditions)
                    {
                        // Stops at the first condition that set Handled on the shared event
                        // arguments.
                        if (pCondition.Draw(e, nValue))
                        {
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private bool IsTypeValid(System.Type pType)
        {
            if (typeof(decimal) == pType)
            {
                return true;
            }

            if (typeof(int) == pType)
            {
                return true;
            }

            if (typeof(double) == pType)
            {
                return true;
            }

            return false;
        }
    }
}
