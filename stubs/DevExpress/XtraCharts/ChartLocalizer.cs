// Stands in for DevExpress.XtraCharts.Localization: the chart's texts, one default per id, replaceable through Active.
namespace DevExpress.XtraCharts.Localization
{
	/// <summary>
	/// The stub defines seven ids, while DevExpress' ChartStringId has many more.
	/// </summary>
	public enum ChartStringId
	{
		DefaultSeriesName, IncorrectSeriesCollection, EmptyChart, LegendTitle, AxisXDefaultTitle, AxisYDefaultTitle,
		OthersArgument
	}

	public class ChartLocalizer
	{
		private static ChartLocalizer s_pActive = new ChartLocalizer();

		public static ChartLocalizer Active
		{
			get { return s_pActive; }
			set { s_pActive = value ?? new ChartLocalizer(); }
		}

		public virtual string GetLocalizedString(ChartStringId id)
		{
			switch (id)
			{
				case ChartStringId.DefaultSeriesName: return "Series";
				case ChartStringId.IncorrectSeriesCollection: return "The series collection is not correct.";
				case ChartStringId.EmptyChart: return "There are no data to display in the chart.";
				case ChartStringId.LegendTitle: return "Legend";
				case ChartStringId.AxisXDefaultTitle: return "Axis of arguments";
				case ChartStringId.AxisYDefaultTitle: return "Axis of values";
				case ChartStringId.OthersArgument: return "Others";
			}
			return id.ToString();
		}
	}
}
