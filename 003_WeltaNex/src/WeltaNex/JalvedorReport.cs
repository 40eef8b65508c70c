/*
 * Wraps a Report so the host can keep, edit and print it through IReport and COM stream
 * persistence. Report data moves as the byte array from SaveContents. Configure edits a copy in
 * the editor form, and OnSaveReport copies it back and writes it out. UpdateFile and Refresh write
 * and read the database file found by GUID, while Save and Load write and read a stream with a
 * four-byte length prefix. PrintOut and PrintPreview build a Context on a fresh copy and route to
 * SaveAs, PrintDirect or Show, which share a similar range check before any data source dialog.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using LDE;
using WeltaNex.Data;
using WeltaNex.Dialogs;
using WeltaNex.Reports;
using WeltaNex.Controls;
using WeltaNex.Utils;
using Lime;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace WeltaNex
{
	/// <summary>
	/// GetClassID returns this same literal.
	/// </summary>
	[Guid("92BDCB13-5BEC-4c1e-B0B2-1919339CC52D")]
	public class JalvedorReport : IReport, Interfaces.IPersistStream, Interfaces.IPersist
	{
		#region members...

		/// <summary>
		/// Working report: Load and Refresh replace it, and OnSaveReport reloads it in place from
		/// the editor's copy.
		/// </summary>
		private Report m_pReport;
		/// <summary>
		/// Empty until the GUID getter first runs and generates a value; GetReportFile uses it to
		/// find the database file.
		/// </summary>
		private string m_sGuid = "";
		/// <summary>
		/// Configure clears this before the editor opens, and OnSaveReport sets it; it decides
		/// Configure's bCancel result.
		/// </summary>
		private bool m_bReportIsSaved;

		#endregion
		public JalvedorReport()
		{
			m_pReport = new Report();
		}

		#region IReport member...

		public string Category
		{
			get
			{
				return m_pReport.Category;
			}
			set
			{
				// A rejected category is shown to the user and not rethrown to the host.
				try
				{
					m_pReport.Category = value;
				}
				catch (Exception e)
				{
					AddinLocalizer.ShowError(e);
				}
			}
		}

		public Database Database
		{
			get
			{
				// Always the host's database; the setter ignores the value given.
				return LimeInterop.Database;
			}
			set
			{
			}
		}

		public string GUID
		{
			get
			{
				// A new report gets an identity on first read, so GetReportFile always has a key.
				// Reads are lowercased, but the setter stores the value as given and marks the
				// report modified.
				if (m_sGuid.Length == 0)
				{
					m_sGuid = Guid.NewGuid().ToString();
				}
				return m_sGuid.ToLower();
			}
			set
			{
				m_sGuid = value;
				m_pReport.Modified = true;
			}
		}

		public object Icon
		{
			get
			{
				return Properties.Resources.Jalvedor.Handle;
			}
		}

		public bool Modified
		{
			get
			{
				return m_pReport.Modified;
			}
			set
			{
				m_pReport.Modified = value;
			}
		}

		public string Name
		{
			get
			{
				return m_pReport.Name;
			}
			set
			{
				m_pReport.Name = value;
			}
		}

		public int Policy
		{
			get
			{
				return m_pReport.Policy;
			}
			set
			{
				m_pReport.Policy = value;
			}
		}

		public string Type
		{
			get
			{
				return "limeReportWeltaNex.Report";
			}
		}

		/// <summary>
		/// bCancel starts true and turns false only if the editor fired SaveReport at least once.
		/// The editor works on a copy built from SaveContents(false), so closing without saving
		/// leaves m_pReport untouched.
		/// </summary>
		public void Configure(ref bool bCancel, Class pClass)
		{
			FormJalvedor pJalvedor = null;
			Report pReport = null;
			DialogResult pDialogResult = DialogResult.OK;

			try
			{
				bCancel = true;
				LimeInterop.SetWaitCursor();
				pReport = new Report(m_pReport.SaveContents(false));
				if ((pClass != null))
				{
					// A report already bound to a class accepts only that class name, compared
					// without case. A mismatch throws, the catch shows it, and bCancel stays true.
					if (pReport.Class.Length > 0)
					{
						if (string.Compare(pReport.Class, pClass.Name, true) != 0)
						{
							throw new ResInfoException("Exception.InvalidClassName");
						}
					}
					else
					{
						pReport.SetClass(pClass);
					}
				}
				// Only new reports get the properties dialog first; cancelling it skips the editor
				// entirely.
				if (pReport.IsNew)
				{
					PropertiesDlg pDlg = new PropertiesDlg(pReport);
					pDialogResult = pDlg.ShowDialog();
				}
				if (DialogResult.OK == pDialogResult)
				{
					LimeInterop.SetWaitCursor();
					m_bReportIsSaved = false;
					System.Windows.Forms.Application.DoEvents();
					pJalvedor = new FormJalvedor(new Context(pReport), ReportModeEnum.Edit, false);
					pJalvedor.SaveReport += OnSaveReport;
					pJalvedor.ShowDialog();
					// OnSaveReport runs during ShowDialog, so the flag is final by this point.
					bCancel = !m_bReportIsSaved;
				}
			}
			catch (Exception e)
			{
				AddinLocalizer.ShowError(e);
			}
			finally
			{
				if (pJalvedor != null)
				{
					pJalvedor.Dispose();
				}
				LimeInterop.Release();
				LimeInterop.SetDefaultCursor();
			}
		}

		public void GetClassID(out Guid pClassID)
		{
			pClassID = new Guid("92BDCB13-5BEC-4c1e-B0B2-1919339CC52D");
		}

		/// <summary>
		/// Adds four bytes for the length prefix that Save writes; for example, 100 bytes of
		/// contents report 104. On error the size stays 0 and the exception is only logged.
		/// </summary>
		public void GetSizeMax(out long pcbSize)
		{
			byte[] arrByteData = null;
			pcbSize = 0;
			try
			{
				if (m_pReport != null)
				{
					arrByteData = m_pReport.SaveContents(false);
					pcbSize = arrByteData.Length + 4;
				}
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
		}

		/// <summary>
		/// Follows the IPersistStream convention: 0 (S_OK) when modified, 1 (S_FALSE) when clean.
		/// </summary>
		public int IsDirty()
		{
			return m_pReport.Modified ? 0x0 : 0x1;
		}

		public unsafe void Load([In] IStream pStm)
		{
			int nReportLength = 0;
			byte[] arrByteData = null;
			byte[] arrDataLength = null;

			try
			{
				if (pStm == null)
				{
					return;
				}
				arrDataLength = new byte[4];
				int* pData = &nReportLength;
				pStm.Read(arrDataLength, arrDataLength.Length, (IntPtr)pData);
				nReportLength = BitConverter.ToInt32(arrDataLength, 0);
				arrByteData = new byte[nReportLength];
				pStm.Read(arrByteData, nReportLength, (IntPtr)pData);
				m_pReport = new Report();
				m_pReport.LoadContents(arrByteData);
				// A freshly loaded report is marked modified, so IsDirty reports it dirty.
				m_pReport.Modified = true;
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
		}

		/// <summary>
		/// Copies the editor's report in through SaveContents(true) and writes it to the database
		/// file before flagging success. On failure the message box shows, and the flag keeps
		/// whatever an earlier save in the same session set.
		/// </summary>
		private void OnSaveReport(object sender, SaveReportEventArgs e)
		{
			try
			{
				m_pReport.LoadContents(e.Report.SaveContents(true));
				UpdateFile();
				m_bReportIsSaved = true;
				// Clears the editor-side copy's modified flag once its contents are stored.
				e.Report.Modified = false;
			}
			catch (Exception ex)
			{
				AddinLocalizer.MessageBox(ex.Message, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// With a lock filter, or a Pool or Filter range, it prints at once. An Explorer range goes
		/// ahead only if SetDefaultRangeExplorerRange returns nonzero, and any other range opens
		/// DataSourceDlg first.
		/// </summary>
		private void PrintDirect(Context pContext)
		{
			Bricks pLimeBricks = null;
			DialogResult pResult = DialogResult.Cancel;
			PrintRangeEnum ePrintRange;

			if (pContext.HasLockFilter)
			{
				pResult = DialogResult.OK;
			}
			else
			{
				switch (pContext.RangeType)
				{
					case RangeTypeEnum.Explorer:
						if ((pContext.SetDefaultRangeExplorerRange((int)ExplorerRangeTypeEnum.None) != 0))
						{
							pResult = DialogResult.OK;
						}
						break;
					case RangeTypeEnum.Pool:
					case RangeTypeEnum.Filter:
						pResult = DialogResult.OK;
						break;
				}
			}

			if ((DialogResult.Cancel == pResult))
			{
				var pDialog = new DataSourceDlg(pContext, ReportModeEnum.Show);
				pDialog.ShowDialog();
				LimeInterop.SetWaitCursor();
				pResult = pDialog.DialogResult;
				System.Windows.Forms.Application.DoEvents();
			}
			if ((DialogResult.OK == pResult))
			{
				ePrintRange = pContext.PrintRange;
				pLimeBricks = new Bricks(pContext, ReportModeEnum.Show);
			
				// The pivot grid is requeried even when only the chart is printed.
				pLimeBricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
				// The flags are tested separately, so Pivot|Chart sends two print jobs to
				// PrinterName.
				if ((ePrintRange & PrintRangeEnum.Pivot) == PrintRangeEnum.Pivot)
				{
					var pPreviewControl = new PreviewControl();
					pPreviewControl.InitializeControl(pLimeBricks.PivotGridBrick);
					pPreviewControl.Activate();
					pPreviewControl.Print(pContext.PrinterName);
				}
				if ((ePrintRange & PrintRangeEnum.Chart) == PrintRangeEnum.Chart)
				{
					pLimeBricks.ChartBrick.Requery(DataRefreshModeEnum.Force);
					var pPreviewControl = new PreviewControl();
					pPreviewControl.InitializeControl(pLimeBricks.ChartBrick);
					pPreviewControl.Activate();
					pPreviewControl.Print(pContext.PrinterName);
				}
			}
		}

		/// <summary>
		/// An output file name takes precedence over bShowDialog. Otherwise a false bShowDialog
		/// prints directly, and a true one shows the form, with preview taken from the
		/// ShowWithPreview setting (default true).
		/// </summary>
		public void PrintOut(bool bShowDialog, LDE.ReportContext pReportContext)
		{
			Context pContext = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if (null != pReportContext)
				{
					// The Context wraps a copy, so printing never alters m_pReport.
					pContext = new Context(new Report(m_pReport.SaveContents(false)), pReportContext);
				}
				else
				{
					pContext = new Context(new Report(m_pReport.SaveContents(false)));
				}
				if (pContext.FileName.Length > 0 || pContext.ChartFileName.Length > 0)
				{
					SaveAs(pContext);
				}
				else if (!bShowDialog)
				{
					PrintDirect(pContext);
				}
				else
				{
					AddinSettings pSettings = new AddinSettings();
					bool bPreview = pSettings.Read("ShowWithPreview", true);
					Show(pContext, bPreview);
				}
			}
			catch (Exception e)
			{
				AddinLocalizer.ShowError(e);
			}
			finally
			{
				LimeInterop.Release();
				LimeInterop.SetDefaultCursor();
			}
		}

		public void PrintPreview(LDE.ReportContext pReportContext)
		{
			Context pContext = null;

			try
			{
				LimeInterop.SetWaitCursor();
				if (null != pReportContext)
				{
					pContext = new Context(new Report(m_pReport.SaveContents(false)), pReportContext);
				}
				else
				{
					pContext = new Context(new Report(m_pReport.SaveContents(false)));
				}
				AddinSettings pSettings = new AddinSettings();
				bool bPreview = pSettings.Read("ShowWithPreview", true);

				Show(pContext, bPreview);
			}
			catch (Exception e)
			{
				AddinLocalizer.ShowError(e);
			}
			finally
			{
				LimeInterop.Release();
				LimeInterop.SetDefaultCursor();
			}
		}

		/// <summary>
		/// Only runs when the host application exists. Name, policy and category (attribute "A", as
		/// UpdateFile writes it) come from the file, and the report ends up unmodified; errors are
		/// only logged.
		/// </summary>
		public void Refresh(bool bReloadCache)
		{
			File pFile = null;

			try
			{
				if (LimeInterop.Application != null)
				{
					pFile = GetReportFile();
					if (bReloadCache)
					{
						pFile.Refresh();
					}
					m_pReport = new Report((byte[])pFile.Contents);
					m_pReport.Name = pFile.Name;
					m_pReport.Category = pFile.GetAttribute("A").ToString();
					m_pReport.Policy = pFile.Policy;
					m_pReport.Modified = false;
				}
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
			finally
			{
				LimeInterop.Release();
			}
		}

		/// <summary>
		/// Writes the Int32 length in BitConverter's machine byte order and then the contents, the
		/// layout Load expects.
		/// </summary>
		public unsafe void Save([In] IStream pStm, [In, MarshalAs(UnmanagedType.Bool)] bool bClearDirty)
		{
			byte[] arrByteData = null;
			byte[] arrDataLength = null;
			int nCount = 0;

			try
			{
				if (pStm == null)
				{
					return;
				}
				if (m_pReport == null)
				{
					return;
				}
				arrByteData = m_pReport.SaveContents(false);
				int* pData = &nCount;
				arrDataLength = BitConverter.GetBytes(arrByteData.Length);
				pStm.Write(arrDataLength, arrDataLength.Length, (IntPtr)pData);
				pStm.Write(arrByteData, arrByteData.Length, (IntPtr)pData);
			}
			catch (Exception e)
			{
				Jalvedor.DebugPrint(e);
			}
		}

		/// <summary>
		/// Same range handling as PrintDirect, except that a None range throws. That exception
		/// reaches PrintOut's catch and is shown. The pivot grid goes to FileName and the chart to
		/// ChartFileName, either or both.
		/// </summary>
		private void SaveAs(Context pContext)
		{
			Bricks pLimeBricks = null;
			DialogResult pResult = DialogResult.Cancel;

			if (pContext.HasLockFilter)
			{
				pResult = DialogResult.OK;
			}
			else
			{
				switch (pContext.RangeType)
				{
					case RangeTypeEnum.Explorer:
						if ((pContext.SetDefaultRangeExplorerRange((int)ExplorerRangeTypeEnum.None) != 0))
						{
							pResult = DialogResult.OK;
						}
						break;
					case RangeTypeEnum.Pool:
					case RangeTypeEnum.Filter:
						pResult = DialogResult.OK;
						break;
					case RangeTypeEnum.None:
						throw new ResInfoException("Exception.NoContextRange");
				}
			}
			if ((DialogResult.Cancel == pResult))
			{
				var pDialog = new DataSourceDlg(pContext, ReportModeEnum.Show);
				pDialog.ShowDialog();
				LimeInterop.SetWaitCursor();
				pResult = pDialog.DialogResult;
				System.Windows.Forms.Application.DoEvents();
			}

			if ((DialogResult.OK == pResult))
			{
				pLimeBricks = new Bricks(pContext, ReportModeEnum.Show);

				pLimeBricks.PivotGridBrick.Requery(DataRefreshModeEnum.Force);
				if (pContext.FileName.Length > 0)
				{
					var pPreviewControl = new PreviewControl();
					pPreviewControl.InitializeControl(pLimeBricks.PivotGridBrick);
					pPreviewControl.Activate();
					pPreviewControl.SaveAs(pContext.FileName);
				}
				if (pContext.ChartFileName.Length > 0)
				{
					pLimeBricks.ChartBrick.Requery(DataRefreshModeEnum.Force);
					var pPreviewControl = new PreviewControl();
					pPreviewControl.InitializeControl(pLimeBricks.ChartBrick);
					pPreviewControl.Activate();
					pPreviewControl.SaveAs(pContext.ChartFileName);
				}
			}
		}

		/// <summary>
		/// Any range except None proceeds without a dialog. A None range, or holding Ctrl alone,
		/// opens DataSourceDlg. The cursor is default while the modal form is open and returns to
		/// wait afterwards; callers reset it in their finally blocks.
		/// </summary>
		private void Show(Context pContext, bool bPreview)
		{
			FormJalvedor pJalvedor = null;
			DialogResult pResult = DialogResult.Cancel;

			try
			{
				if (pContext.HasLockFilter)
				{
					pResult = DialogResult.OK;
				}
				else
				{
					switch (pContext.RangeType)
					{
						case RangeTypeEnum.None:
							break;
						default:
							pResult = DialogResult.OK;
							break;
					}
				}
				if ((DialogResult.Cancel == pResult) || (Control.ModifierKeys == (Keys.Control)))
				{
					var pDialog = new DataSourceDlg(pContext, ReportModeEnum.Show);
					pDialog.ShowDialog();
					LimeInterop.SetWaitCursor();
					pResult = pDialog.DialogResult;
					System.Windows.Forms.Application.DoEvents();
				}
				if ((DialogResult.OK == pResult))
				{
					pJalvedor = new FormJalvedor(pContext, ReportModeEnum.Show, bPreview);
					LimeInterop.SetDefaultCursor();
					pJalvedor.ShowDialog();
					LimeInterop.SetWaitCursor();
				}
			}
			finally
			{
				if (pJalvedor != null)
				{
					pJalvedor.Dispose();
				}
			}
		}

		/// <summary>
		/// A COM Class argument is registered with LimeInterop.Cache before the switch, and the
		/// finally releases cached references. Exceptions are swallowed, so any failure returns the
		/// value set so far. PrintInspector and unlisted values return false.
		/// </summary>
		public bool Supports(ReportSupportsEnum nType, object vtParameter)
		{
			Explorer pExplorer = null;
			string sClass = "";
			bool bReturn = false;

			if ((vtParameter != null))
			{
				if (Marshal.IsComObject(vtParameter) && typeof(Class) == vtParameter.GetType())
				{
					LimeInterop.Cache.AddRef(vtParameter);
				}
			}
			try
			{
				switch (nType)
				{
					case ReportSupportsEnum.lkReportSupportsPrintInspector:
						bReturn = false;
						break;
					case ReportSupportsEnum.lkReportSupportsConfigure:
					case ReportSupportsEnum.lkReportSupportsPrintOut:
					case ReportSupportsEnum.lkReportSupportsPrintPreview:
					case ReportSupportsEnum.lkReportSupportsContext:
						bReturn = true;
						break;
					case ReportSupportsEnum.lkReportSupportsClass:
						// The class to compare comes from the active explorer (null parameter), a
						// COM Class, or the parameter's string. The result is true only when it
						// matches the report's class without case and that class exists.
						pExplorer = LimeInterop.Cache.AddRef(LimeInterop.Application.ActiveExplorer);
						if ((null == vtParameter && pExplorer != null))
						{
							sClass = LimeInterop.Cache.AddRef(pExplorer.Class).Name;
						}
						else if (Marshal.IsComObject(vtParameter))
						{
							sClass = ((Class)vtParameter).Name;
						}
						else
						{
							sClass = vtParameter.ToString();
						}
						if (string.Compare(m_pReport.Class, sClass, true) == 0)
						{
							bReturn = LimeInterop.Classes.Exists(m_pReport.Class);
						}
						break;
				}
			}
			catch (Exception e)
			{
				string e1 = e.Message;
			}
			finally
			{
				LimeInterop.Release();
			}
			return bReturn;
		}

		public void Update()
		{
			try
			{
				UpdateFile();
			}
			catch (Exception e)
			{
				AddinLocalizer.ShowError(e);
			}
			finally
			{
				LimeInterop.Release();
			}
		}

		/// <summary>
		/// Writes name, policy, category (attribute "A"), class (attribute "B") and contents,
		/// commits with Update, and then clears Modified. It throws on failure; Update and
		/// OnSaveReport handle the error.
		/// </summary>
		protected void UpdateFile()
		{
			var pFile = GetReportFile();
			pFile.Name = m_pReport.Name;
			pFile.Policy = m_pReport.Policy;
			pFile.SetAttribute("A", m_pReport.Category);
			pFile.SetAttribute("B", m_pReport.Class);
			pFile.Contents = m_pReport.SaveContents(false);
			pFile.Update();
			m_pReport.Modified = false;
		}

		#endregion
		#region private...

		/// <summary>
		/// Opens the report-type file whose guid attribute equals GUID, in the open-always mode.
		/// Reading GUID may generate the key first.
		/// </summary>
		private File GetReportFile()
		{
			FileOpenAttributes pAttributes = null;
			File pFile = null;

			pAttributes = (FileOpenAttributes)LimeInterop.CreateObject("LDE.FileOpenAttributes");
			pAttributes.Add("guid", GUID);
			pFile = (File)LimeInterop.CreateObject("LDE.File");
			pFile.Open(LimeInterop.Database, FileTypeEnum.lkFileTypeReport, OpenFileEnum.lkOpenFileOpenAlways, pAttributes);
			return pFile;
		}

		#endregion
	}
}
