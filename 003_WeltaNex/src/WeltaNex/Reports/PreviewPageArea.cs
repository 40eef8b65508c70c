/*
 * Keeps page header and footer settings in the Report's property dictionary through the Properties
 * base class: three text lines, line alignment and a font. Text is stored with "Native_"
 * placeholder resources and shown with "PageInfo_" ones; Resolve swaps each of six placeholders
 * between the two forms. GetContentRange then replaces the user-name and data-source placeholders
 * with values from the active user and the data source's Context. Other placeholders pass through
 * unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Collections.Specialized;
using DevExpress.XtraPrinting;
using LDE;
using WeltaNex.Data;
using WeltaNex.Interfaces;
using WeltaNex.Utils;

namespace WeltaNex.Reports
{
	class PreviewPageArea : Properties
	{
		#region members...

		/// <summary>
		/// Caches of the displayed (PageInfo) form; an empty cache counts as not loaded, so empty
		/// text re-reads its property on each get.
		/// </summary>
		private string m_sText0 = "";
		private string m_sText1 = "";
		private string m_sText2 = "";

		#endregion
		#region constructor...

		public PreviewPageArea(Report pReport) : base(pReport, new StringDictionary())
		{
		}

		#endregion

		public Font Font
		{
			get { return LoadFont(); }
			set { SaveFont(value); }
		}

		public BrickAlignment LineAlignment
		{
			// Stored as an int and defaults to Center when absent.
			get { return (BrickAlignment)((byte)GetProperty("linealignment", ((int)BrickAlignment.Center))); }
			set { SetProperty("linealignment", (int)value); }
		}

		public string Text0
		{
			get
			{
				if (m_sText0.Length == 0)
				{
					m_sText0 = Resolve(GetProperty("text0", ""), false);
				}
				return m_sText0;
			}
			set
			{
				// The cache holds the displayed form, while the property holds the native form
				// from Resolve(value, true).
				m_sText0 = value;
				SetProperty("text0", Resolve(value, true));
			}
		}

		public string Text1
		{
			get
			{
				if (m_sText1.Length == 0)
				{
					m_sText1 = Resolve(GetProperty("text1", ""), false);
				}
				return m_sText1;
			}
			set
			{
				m_sText1 = value;
				SetProperty("text1", Resolve(value, true));
			}
		}

		public string Text2
		{
			get
			{
				if (m_sText2.Length == 0)
				{
					m_sText2 = Resolve(GetProperty("text2", ""), false);
				}
				return m_sText2;
			}
			set
			{
				m_sText2 = value;
				SetProperty("text2", Resolve(value, true));
			}
		}

		/// <summary>
		/// Placeholders are matched with GetString(..., false), the displayed form that the Text
		/// getters return.
		/// </summary>
		protected string ApplyData(string sText, IBrickDataSource pDataSource)
		{
			string sResId = "";

			if ((sText != string.Empty) && (sText.Length > 0))
			{
				sResId = GetString("PageUserName", false);
				if (sText.IndexOf(sResId, StringComparison.OrdinalIgnoreCase) != -1)
				{
					ApplyUserName(ref sText, sResId);
				}
				sResId = GetString("PageDataSource", false);
				if (sText.IndexOf(sResId, StringComparison.OrdinalIgnoreCase) != -1)
				{
					ApplyDataSource(ref sText, sResId, pDataSource);
				}
			}
			return sText;
		}

		/// <summary>
		/// Picks a name in order: the lock filter's name, then the active explorer filter's name,
		/// then the Filter range's name, then the context name if the result is empty. For All or
		/// Selected explorer ranges showing 25 of 100 hits, the result is "Name (25/100)" with
		/// counts formatted by Jalvedor.Format. Errors are logged and leave sText unchanged.
		/// </summary>
		protected void ApplyDataSource(ref string sText, string sFind, IBrickDataSource pDataSource)
		{
			Context pContext;
			int nCount = 0;
			int nHitCount = 0;
			string sFilterName = "";
			string sStat = "";
			string sName = "";

			try
			{
				pContext = pDataSource.Context;
				if (pContext.HasLockFilter)
				{
					sName = pContext.LockFilter.Name;
				}
				else if (pContext.IsRangeActiveExplorer())
				{
					sFilterName = pContext.GetRangeExplorerFilter().Name;
					switch (pContext.ExplorerRangeType)
					{
						case ExplorerRangeTypeEnum.All:
						case ExplorerRangeTypeEnum.Selected:
							nCount = pDataSource.Count;
							nHitCount = pContext.GetHitCount(pContext.GetRangeExplorerFilter());
							if (nCount < nHitCount)
							{
								sStat = string.Format("({0}/{1})", Jalvedor.Format(nCount), Jalvedor.Format(nHitCount));
							}
							break;
					}
					if (sFilterName.Length > 0)
					{
						sName = string.Format("{0} {1}", sFilterName, sStat);
					}
					else
					{
						sName = sFilterName;
					}
				}
				else if (RangeTypeEnum.Filter == pContext.RangeType)
				{
					sName = (pContext.Range as Filter).Name;
				}

				if (sName.Length == 0)
				{
					sName = pContext.Name;
				}
				sText = sText.Replace(sFind, sName);
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
		}

		/// <summary>
		/// Uses the user record's field labelled as name, falling back to the field "descriptive",
		/// or the user's Name when there is no record. Exceptions reach the caller, but the COM
		/// references are always terminated.
		/// </summary>
		protected void ApplyUserName(ref string sText, string sFind)
		{
			Record pRecord = null;
			Fields pFields = null;
			Field pField = null;
			ComReferences pReferences = null;
			string sFieldName = "descriptive";
			string sUserName = "";

			try
			{
				pReferences = new ComReferences();
				pRecord = pReferences.AddRef(LimeInterop.ActiveUser.Record) as Record;
				if (pRecord != null)
				{
					pFields = pReferences.AddRef(pRecord.Fields) as Fields;
					pField = pReferences.AddRef(pFields.Lookup(FieldLabelEnum.lkFieldLabelName, LookupFieldEnum.lkLookupFieldByLabel)) as Field;
					if ((pField != null))
					{
						sFieldName = pField.Name;
					}
					sUserName = pRecord[sFieldName];
				}
				else
				{
					sUserName = LimeInterop.ActiveUser.Name;
				}
				sText = sText.Replace(sFind, sUserName);
			}
			finally
			{
				if (pReferences != null)
				{
					pReferences.Terminate();
				}
			}
		}

		public string[] GetContentRange(IBrickDataSource pDataSource)
		{
			string sText0 = ApplyData(Text0, pDataSource);
			string sText1 = ApplyData(Text1, pDataSource);
			string sText2 = ApplyData(Text2, pDataSource);

			return new string[3] { sText0, sText1, sText2 };
		}

		/// <summary>
		/// bNative selects the "Native_" resource, otherwise "PageInfo_", both from the "Preview"
		/// section.
		/// </summary>
		protected string GetString(string sResId, bool bNative)
		{
			if (bNative)
			{
				return AddinLocalizer.GetString("Native_" + sResId, "Preview");
			}
			return AddinLocalizer.GetString("PageInfo_" + sResId, "Preview");
		}

		/// <summary>
		/// Returns null unless "fontname" is stored. Size is kept in tenths: a stored 120 gives
		/// 12.0, and a missing size gives the default 85, so 8.5. Errors are logged and also give
		/// null.
		/// </summary>
		protected Font LoadFont()
		{
			Font pFont = null;
			float fSize = 85F;
			FontStyle eStyle = FontStyle.Regular;
			GraphicsUnit eUnit = GraphicsUnit.Point;
			byte nCharset = (byte)0;
			bool bVertical = false;
			string sName;

			try
			{
				if (m_pProperties.ContainsKey("fontname"))
				{
					sName = GetProperty("fontname", "");
					fSize = (float)GetProperty("fontsize", ((int)fSize)) / 10F;
					eStyle = (FontStyle)GetProperty("fontstyle", ((int)eStyle));
					eUnit = (GraphicsUnit)GetProperty("fontunit", ((int)eUnit));
					nCharset = (byte)GetProperty("fontcharset", ((int)nCharset));
					bVertical = (0 != (int)GetProperty("fontvertical", 0));
					pFont = new Font(sName, fSize, eStyle, eUnit, nCharset, bVertical);
				}
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
			return pFont;
		}

		private string Resolve(string sText, bool bToNative)
		{
			if ((sText != string.Empty) && (sText.Length > 0))
			{
				Resolve(ref sText, bToNative, "PageNumber");
				Resolve(ref sText, bToNative, "PageNumberOfTotal");
				Resolve(ref sText, bToNative, "PageDate");
				Resolve(ref sText, bToNative, "PageTime");
				Resolve(ref sText, bToNative, "PageUserName");
				Resolve(ref sText, bToNative, "PageDataSource");
			}
			return sText;
		}

		private void Resolve(ref string sText, bool bToNative, string sResId)
		{
			// The old form is the opposite of the target, so bToNative=true turns displayed
			// placeholders into native ones.
			string sOld = GetString(sResId, !bToNative);
			string sNew = GetString(sResId, bToNative);

			if (sText.IndexOf(sOld, StringComparison.OrdinalIgnoreCase) != -1)
			{
				sText = sText.Replace(sOld, sNew);
			}
		}

		/// <summary>
		/// A null font is ignored, so earlier font properties stay. Size is stored as tenths and
		/// truncated, so 8.25 is saved as 82 and read back as 8.2.
		/// </summary>
		protected void SaveFont(Font pFont)
		{
			if ((pFont != null))
			{
				SetProperty("fontname", pFont.Name);
				SetProperty("fontsize", (int)(pFont.Size * 10));
				SetProperty("fontstyle", (int)pFont.Style);
				SetProperty("fontunit", (int)pFont.Unit);
				SetProperty("fontcharset", (int)pFont.GdiCharSet);
				SetProperty("fontvertical", (pFont.GdiVerticalFont ? 1 : 0));
			}
		}
	}
}
