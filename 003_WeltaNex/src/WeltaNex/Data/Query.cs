/*
 * Runs record queries against LDE and returns the results as an XmlNodeList or as counts. Most
 * overloads build the pieces they lack, either a View holding only the class's primary key or a
 * Filter restricting that key to a Pool. They then call Open(Class, Filter, View, int), which runs
 * a distinct LDE.Query and parses its XML. Pool intersection happens locally: records are fetched
 * first and kept only if their key is in the pool. Apart from Intersect and the Context overload,
 * the methods call Release(true) in a finally block, so it runs even when a call throws.
 */
namespace WeltaNex.Data
{
	using System;
	using Utils;
	
	internal class Query : ComReferences
	{
		#region LimeInterop method(s)
		public int HitCount(LDE.Class pClass, LDE.Pool pPool)
		{
			int nCount = 0;
			try
			{
				LDE.IFilter pFilter = (LDE.IFilter)CreateObject("LDE.Filter");
				// Builds an in-pool condition on the primary key against pPool and lets the filter
				// count the hits.
				pFilter.AddCondition(pClass.PrimaryKeyName, LDE.OperatorEnum.lkOpIn, pPool, LDE.ConditionTypeEnum.lkConditionTypePool, LDE.FilterDecoratorEnum.lkFilterDecoratorNone);
				nCount = pFilter.HitCount(pClass);
			}
			finally
			{
				Release(true);
			}
			return nCount;
		}

		public int HitCount(LDE.Class pClass, LDE.Filter pFilter)
		{
			LDE.View pView = null;
			try
			{
				if (pFilter.Type != LDE.FilterTypeEnum.lkFilterTypeStatic)
					return pFilter.HitCount(pClass);
				
				// static filter - open instead
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(pClass.PrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true,"");
				// The view holds only the primary key, so Count is the number of distinct key rows
				// that Open returns.
				return this.Open(pClass, pFilter, pView, 0).Count;
			}
			finally
			{
				Release(true);
			}
		}

		public int HitCount(LDE.Class pClass, LDE.Filter pFilter, LDE.Pool pIntersect)
		{
			System.Xml.XmlAttribute pPrimaryKeyAttribute = null;
			LDE.View pView = null;
			LDE.Pool pPool = null;
			string sPrimaryKeyName = "";
			int nCount = 0;
			try
			{
				sPrimaryKeyName = pClass.PrimaryKeyName;
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(sPrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true,"");
				// Keys of the fetched records go into a new pool, which is then intersected with
				// pIntersect. For example, keys 1, 2 and 3 against pIntersect {2, 3, 9} give a
				// count of 2.
				System.Xml.XmlNodeList pNodes = this.Open(pClass, pFilter, pView, 0);
				pPool = (LDE.Pool)CreateObject("LDE.Pool");
				foreach (System.Xml.XmlNode pNode in pNodes)
				{
					pPrimaryKeyAttribute = (pNode as System.Xml.XmlElement).Attributes.GetNamedItem(sPrimaryKeyName) as System.Xml.XmlAttribute;
					// Rows without the key attribute are skipped; a non-numeric key makes
					// Convert.ToInt32 throw and aborts the whole count.
					if (pPrimaryKeyAttribute != null)
						pPool.Add(Convert.ToInt32(pPrimaryKeyAttribute.Value));
				}
				pPool.Intersect(pIntersect);
				nCount = pPool.Count;
			}
			finally
			{
				Release(true);
			}
			return nCount;
		}

		/// <summary>
		/// pPool must already exist. Found keys are added to what it already holds, and the
		/// reference itself is never reassigned.
		/// </summary>
		public void GetHitCountPool(LDE.Class pClass, LDE.Filter pFilter, ref LDE.Pool pPool)
		{
			System.Xml.XmlAttribute pPrimaryKeyAttribute = null;
			LDE.View pView = null;
			string sPrimaryKeyName = "";
			try
			{
				sPrimaryKeyName = pClass.PrimaryKeyName;
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(sPrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true,"");
				System.Xml.XmlNodeList pNodes = this.Open(pClass, pFilter, pView, 0);
				foreach (System.Xml.XmlNode pNode in pNodes)
				{
					pPrimaryKeyAttribute = (pNode as System.Xml.XmlElement).Attributes.GetNamedItem(sPrimaryKeyName) as System.Xml.XmlAttribute;
					if (pPrimaryKeyAttribute != null)
						pPool.Add(Convert.ToInt32(pPrimaryKeyAttribute.Value));
				}
			}
			finally
			{
				Release(true);
			}
		}

		protected System.Xml.XmlNodeList Intersect(LDE.Class pClass, System.Xml.XmlNodeList pRecords, LDE.Pool pIntersect)
		{
			System.Xml.XmlDocument pDocument = null;
			System.Xml.XmlNode pRecordsNode = null;
			System.Xml.XmlAttribute pPrimaryKeyNode = null;
			System.Xml.XmlNode pNode = null;
			string sPrimaryKeyName = "";
			string sClassName = pClass.Name;

			pDocument = new System.Xml.XmlDocument();
			// A fresh document receives deep copies of the kept records, because nodes from
			// pRecords belong to another document and must be imported before they can be
			// appended.
			pDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-16\" ?><records/>");
			pRecordsNode = pDocument.SelectSingleNode("/records");

			if (pRecords.Count > 0)
			{
				sPrimaryKeyName = pClass.PrimaryKeyName;
				foreach (System.Xml.XmlNode pItem in pRecords)
				{
					pPrimaryKeyNode = (pItem as System.Xml.XmlElement).Attributes.GetNamedItem(sPrimaryKeyName) as System.Xml.XmlAttribute;
					// A record is kept only if it has the primary key attribute and that key is in
					// pIntersect.
					if (pPrimaryKeyNode != null && pIntersect.Exists(Convert.ToInt32(pPrimaryKeyNode.Value)))
					{
						pNode = pDocument.ImportNode(pItem, true);
						pRecordsNode.AppendChild(pNode);
					}
				}
			}
			
			// Returns every element named like the first kept record (for example "//company");
			// when nothing was kept, it returns the empty child list of the records element
			// instead.
			if (pRecordsNode.ChildNodes.Count>0)
				return pDocument.SelectNodes(string.Format("//{0}", pRecordsNode.ChildNodes[0].Name));
			
			return pRecordsNode.ChildNodes;
		}

		public System.Xml.XmlNodeList Open(Context pContext, LDE.View pView, int nPageSize)
		{
			return Open(pContext.Class, pContext.GetRange(), pView, nPageSize);
		}

		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Filter pFilter, int nCount)
		{
			System.Xml.XmlNodeList pNodes = null;
			LDE.View pView = null;
			try
			{
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(pClass.PrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true, "");
				pNodes = Open(pClass, pFilter, pView, nCount);
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}
		
		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Filter pFilter, LDE.View pView, int nCount)
		{
			System.Xml.XmlDocument pDocument = null;
			System.Xml.XmlNodeList pNodes = null;
			System.Xml.XmlElement pRecordsNode = null;
			LDE.Query pQuery = null;
			try
			{
				pQuery = (LDE.Query)CreateObject("LDE.Query");
				// The query is opened with lkOpenQueryDistinct and nCount as the last argument;
				// the XMLText it produces is then read as a document with a /data root whose
				// children are the records.
				pQuery.Open(pClass, pFilter, pView, LDE.OpenQueryEnum.lkOpenQueryDistinct, 0, nCount);

				pDocument = new System.Xml.XmlDocument();
				pDocument.LoadXml(pQuery.XMLText);
				pRecordsNode = pDocument.SelectSingleNode("/data") as System.Xml.XmlElement;
			
				// An empty /data yields its empty child list rather than null, so callers can
				// always read Count.
				if (pRecordsNode.ChildNodes.Count>0)
					pNodes = pDocument.SelectNodes(string.Format("//{0}", pRecordsNode.ChildNodes[0].Name));
				else
					pNodes = pRecordsNode.ChildNodes;
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}
		
		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Filter pFilter, LDE.Pool pIntersect, int nCount)
		{
			System.Xml.XmlNodeList pNodes = null;
			LDE.View pView = null;
			try
			{
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(pClass.PrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true, "");
				pNodes = Open(pClass, pFilter, pView, pIntersect, nCount);
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}
		
		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Filter pFilter, LDE.View pView, LDE.Pool pIntersect, int nCount)
		{
			System.Xml.XmlNodeList pNodes = null;
			try
			{
				//verify that pView contains the primary key.
				if (!pView.Exists(pClass.PrimaryKeyName))
					((LDE.IView)pView).Add(pClass.PrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true, "");
				
				// Intersect reads each record's primary key attribute, so without the key column
				// added above no record would pass; the caller's pView keeps that added column
				// afterwards.
				pNodes = this.Intersect(pClass, this.Open(pClass, pFilter, pView, nCount), pIntersect);
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}

		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Pool pPool, int nCount)
		{
			LDE.View pView = null;
			System.Xml.XmlNodeList pNodes = null;
			try
			{
				pView = (LDE.View)CreateObject("LDE.View");
				((LDE.IView)pView).Add(pClass.PrimaryKeyName, LDE.SortOrderEnum.lkSortNone, true, "");
				pNodes = Open(pClass, pPool, pView, nCount);
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}

		public System.Xml.XmlNodeList Open(LDE.Class pClass, LDE.Pool pPool, LDE.View pView, int nCount)
		{
			LDE.Filter pFilter = null;
			System.Xml.XmlNodeList pNodes = null;
			try
			{
				pFilter = (LDE.Filter)CreateObject("LDE.Filter");
				// Turning the pool into a primary-key filter lets the general Open treat pools and
				// filters the same way.
				pFilter.AddCondition(pClass.PrimaryKeyName, LDE.OperatorEnum.lkOpIn, pPool, LDE.ConditionTypeEnum.lkConditionTypePool, LDE.FilterDecoratorEnum.lkFilterDecoratorNone);
				pNodes = Open(pClass, pFilter, pView, nCount);
			}
			finally
			{
				Release(true);
			}
			return pNodes;
		}
		
		#endregion LimeInterop method(s)
	}
}
