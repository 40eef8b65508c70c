/*
 * Finds fields of a DevExpress pivot grid by name, by area position, or by ordinal among the
 * fields in a set of areas, and counts those fields. Areas are chosen with an AreaEnum bit mask,
 * which IsLocatedAt checks against each field's PivotArea. The chart variants also require a field
 * to have at least one included filter value. They then return the report pivot field that has the
 * same name as the grid field.
 */
namespace WeltaNex.Controls
{
	using DevExpress.XtraPivotGrid;
	using System;

	using WeltaNex.Reports;
	using WeltaNex.Utils;

	internal class PivotGridAnalyzer
	{
		private PivotGridControl	m_pPivotGrid = null;
		private Report				m_pReport = null;

		public PivotGridAnalyzer(Report pReport, PivotGridControl pPivotGrid)
		{
			m_pPivotGrid = pPivotGrid;
			m_pReport = pReport;
		}

		public PivotGridControl PivotGrid
		{
			get { return m_pPivotGrid; }
		}

		public Report Report
		{
			get { return m_pReport; }
		}

		public PivotGridField GetField(string sName)
		{
			// An empty name returns null without scanning. Otherwise the first field whose Name
			// matches case-sensitively is returned.
			if(sName.Length > 0)
			{
				foreach(PivotGridField pField in m_pPivotGrid.Fields)
				{
					if(string.Compare(sName, pField.Name) == 0)
						return pField;
				}
			}
			return null;
		}

		public PivotGridField GetField(PivotArea nArea)
		{
			// Area index 0 selects the first field placed in that area.
			return GetField(nArea, 0);
		}

		public PivotGridField GetField(PivotArea nArea, int nAreaIndex)
		{
			PivotGridField pField = null;
			
			foreach(PivotGridField pg in m_pPivotGrid.Fields)
				if(nArea == pg.Area && nAreaIndex == pg.AreaIndex)
				{
					pField = pg;
					break;
				}
			return pField;
		}

		public PivotGridField GetField(AreaEnum nAreas, int nFieldIndex)
		{
			// Starts at -1 so the first qualifying field brings the count to 0. For example,
			// nFieldIndex 1 returns the second qualifying field in Fields order.
			int nCount = -1;
			
			foreach(PivotGridField pg in m_pPivotGrid.Fields)
			{
				if(IsLocatedAt(nAreas, pg))
					nCount++;
				
				if(nFieldIndex == nCount)
					return pg;
			}
			return null;
		}

		public int GetFieldCount(AreaEnum nAreas)
		{
			int nCount = 0;
						
			foreach(PivotGridField pg in m_pPivotGrid.Fields)
				if(IsLocatedAt(nAreas, pg))
					nCount++;
			 
			 return nCount;
		}

		public ReportField GetValidChartField(AreaEnum nAreas, int nFieldIndex)
		{
			// Uses the same counting as GetField(AreaEnum, int), but only chart-valid fields
			// advance the count.
			int nCount = -1;
			
			foreach(PivotGridField pg in m_pPivotGrid.Fields)
			{
				if(IsValidChartField(nAreas, pg))
					nCount++;
				
				if(nFieldIndex == nCount)
					return m_pReport.Pivot.Fields.Lookup(pg.Name, LookupReportFieldEnum.Name);
			}
			return null;
		}

		public int GetValidChartFieldCount(AreaEnum nAreas)
		{
			int nCount = 0;
						
			foreach(PivotGridField pg in m_pPivotGrid.Fields)
				if(IsValidChartField(nAreas, pg))
					nCount++;
			 
			 return nCount;
		}
		
		private bool IsLocatedAt(AreaEnum nAreas, string sName)
		{
			return IsLocatedAt(nAreas, GetField(sName));
		}

		private bool IsLocatedAt(AreaEnum nAreas, PivotGridField pField)
		{
			bool bMatch = false;
			
			if(pField != null)
			{
				// Each area is tested against its own flag, so a mask with several flags matches a
				// field in any of the selected areas.
				if(PivotArea.ColumnArea == pField.Area && ((AreaEnum.Column & nAreas) == AreaEnum.Column))
					bMatch = true;
				else if(PivotArea.DataArea == pField.Area && ((AreaEnum.Data & nAreas) == AreaEnum.Data))
					bMatch = true;
				else if(PivotArea.FilterArea == pField.Area && ((AreaEnum.Filter & nAreas) == AreaEnum.Filter))
					bMatch = true;
				else if(PivotArea.RowArea == pField.Area && ((AreaEnum.Row & nAreas) == AreaEnum.Row))
					bMatch = true;
			}
			return bMatch;
		}

		private bool IsValidChartField(string sFieldName)
		{
			return IsValidChartField(AreaEnum.All, GetField(sFieldName));
		}
		
		private bool IsValidChartField(AreaEnum nAreas, string sFieldName)
		{
			return IsValidChartField(nAreas, GetField(sFieldName));
		}
		
		private bool IsValidChartField(AreaEnum nAreas, PivotGridField pField)
		{
			bool bMatch = false;
 			
			try
			{
				if(pField != null)
				{
					// A field qualifies only if its filter includes at least one value. Any
					// exception is logged and leaves the result false.
					bMatch = pField.FilterValues.ValuesIncluded.Length != 0;
					
					if(bMatch)
						bMatch = IsLocatedAt(nAreas, pField);
				}
			}
			catch(Exception x)
			{
				Jalvedor.DebugPrint(x);
			}
			return bMatch;
		}
	}
}
