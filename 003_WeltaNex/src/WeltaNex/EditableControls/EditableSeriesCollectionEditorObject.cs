/*
 * Adapts a chart's series collection for the collection editor dialog, letting several entries be
 * selected at once and edited through one combined object built from all their series.
 */
using System.Collections.Generic;
using DevExpress.XtraCharts;
using WeltaNex.Dialogs;
using WeltaNex.Utils;

namespace WeltaNex.EditableControls
{
	internal class EditableSeriesCollectionEditorObject : EditableCollectionEditorObject
	{
		private EditableChart m_pChart;

		public EditableSeriesCollectionEditorObject(EditableChart pOwner, EditableCollection pCollection) : base(pOwner, pCollection)
		{
			if (pOwner == null)
			{
				throw new AddinException("Invalid arg. pOwner is null or not an EditableChart object.");
			}
			else
			{
				m_pChart = pOwner;
			}
		}

		public override bool SupportsMultiSelect
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Flattens the Series of every EditableSeries among the sources into one array and skips
		/// other objects, so two entries holding one series each give an array of two, and no
		/// matches give an empty array.
		/// </summary>
		public override LocalizedObject CreateMultiEditingObject(LocalizedObject[] pSourceObjects)
		{
			EditableSeries pEditSeries = null;
			List<DevExpress.XtraCharts.Series> colSeries = new List<DevExpress.XtraCharts.Series>();
			foreach (LocalizedObject pObj in pSourceObjects)
			{
				pEditSeries = pObj as EditableSeries;
				if (pEditSeries != null)
				{
					foreach (DevExpress.XtraCharts.Series pSeries in pEditSeries.Series)
					{
						colSeries.Add(pSeries);
					}
				}
			}
			return new MultiEditableSeries(colSeries.ToArray());
		}
	}
}
