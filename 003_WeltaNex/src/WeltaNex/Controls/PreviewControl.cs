/*
 * Hosts a print preview of a report, with a toolbar for printing, page setup, header and footer
 * editing, scaling, zoom, paging, export to files and mailing. InitializeControl attaches the
 * brick and wires the toolbar. Activate builds a PrintableComponentLink once, copies the
 * previewer's page settings onto it, hands it to the previewer and builds the document. After
 * that, component, refresh and header/footer events rebuild the document through CreateDocument.
 * Commands and saves that run while the control is inactive activate it for the call and
 * deactivate it afterwards. Exports pick a format from the file extension and call the matching
 * ExportTo method, with options read from Settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using System.IO;

using Microsoft.Win32;

using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Control;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraPrintingLinks;

using Lime;

using WeltaNex.Dialogs;
using WeltaNex.Interfaces;
using WeltaNex.Utils;

namespace WeltaNex.Controls
{
  /// <summary>
  /// Summary description for PreviewControl.
  /// </summary>
  internal class PreviewControl : LimeUserControl
  {
	/// <summary>
	/// Invoked from OnToolbarButtonClick when the item named btnClosePreview is clicked, and only
	/// when a handler is attached. Because this is a plain delegate field and not an event, outside
	/// code can also replace or invoke it.
	/// </summary>
	public EventHandler ClosePreview;
	/// <summary>
	/// Invoked from OnToolbarButtonClick for the item named btnFullSize, and only when a handler is
	/// attached. Like ClosePreview, it is a public delegate field.
	/// </summary>
	public EventHandler FullSizeChanged;

	/// <summary>
	/// Set at the start of Activate, cleared again if Activate fails, and cleared by Deactivate.
	/// CreateDocument and OnComponentChanged do nothing while it is false.
	/// </summary>
	private   bool                   m_bActivated      = false;
	/// <summary>
	/// Set by InitializeControl. It must be set before Activate, which reads its Previewer, and
	/// before header and footer editing or document building, which read its Report.
	/// </summary>
	private   IBrick                 m_pBrick          = null;
	/// <summary>
	/// Created on the first successful pass of Activate and kept across Deactivate, so later
	/// activations reuse it. Every export and the scale dialog go through its PrintingSystem.
	/// </summary>
	private   PrintableComponentLink m_pLink           = null;
	/// <summary>
	/// When not null, OnStartPrint copies its collate setting, copy count and positive page range
	/// onto each print job.
	/// </summary>
	private   PrinterSettings        m_pPrinterSettings= null;
	/// <summary>
	/// Taken from the brick in Activate and dropped by Deactivate. CreateDocument needs it,
	/// together with m_bActivated, before it does any work.
	/// </summary>
	private   PreviewerBase          m_pPreviewer      = null;
	/// <summary>
	/// Raised while OnSelectedZoomChanged adds and selects a computed percentage. The
	/// SelectedIndexChanged event that this selection raises is then ignored and does not re-enter
	/// the handler.
	/// </summary>
	private   bool                   m_bZoomChanging   = false;
	/// <summary>
	/// Set by every TextChanged of the zoom box and cleared on Enter, Return and Leave. Typed text
	/// is applied only while this is true.
	/// </summary>
	private   bool                   m_bZoomModified   = false;
	/// <summary>
	/// Zoom text captured when the combo box gains focus. Text that equals it, ignoring case, is
	/// not applied again on Return or Leave.
	/// </summary>
	private   string                 m_sOriginalZoom   = "";
	private System.ComponentModel.IContainer components;
	/// <summary>
	/// Preview surface bound to ctlPrintingSystem in InitializeComponent. Paging, zoom and the
	/// PrintingSystemCommand calls all run on it.
	/// </summary>
	private PrintControl ctlPrinter;
	/// <summary>
	/// Printing system passed to the link in Activate. Its page settings supply the paper kind, and
	/// its StartPrint event goes to OnStartPrint.
	/// </summary>
	private PrintingSystem ctlPrintingSystem;
	private ToolStrip ctlToolbar;
	private ToolStripButton btnFirstPage;
	private ToolStripButton btnPreviousPage;
	private ToolStripButton btnNextPage;
	private ToolStripButton btnLastPage;
	private ToolStripSeparator toolStripSeparator1;
	private ToolStripButton btnClosePreview;
	private ToolStripButton btnPrint;
	private ToolStripSeparator toolStripSeparator2;
	private ToolStripButton btnZoomIn;
	/// <summary>
	/// Zoom selector. Its items are rebuilt on every drop-down, and typed or selected text is
	/// turned into a zoom by the SetZoom overloads.
	/// </summary>
	private ToolStripComboBox cbZoom;
	private ToolStripButton btnZoomOut;
	private ToolStripSeparator toolStripSeparator3;
	private ToolStripButton btnPageSetup;
	private ToolStripButton btnEditFooter;
	private ToolStripButton btnScale;
	private ToolStripButton btnHandTool;
	private ToolStripButton btnMagnifier;
	private ToolStripSeparator toolStripSeparator4;
	/// <summary>
	/// Split save button with one menu item per format. InitializeComponent creates it hidden, and
	/// OnLoad removes it from the toolbar.
	/// </summary>
	private ToolStripSplitButton btnSaveAs;
	private ToolStripMenuItem mnuSaveAsPdf;
	private ToolStripMenuItem mnuSaveAsHtm;
	private ToolStripMenuItem mnuSaveAsXls;
	private ToolStripMenuItem mnuSaveAsRtf;
	private ToolStripMenuItem mnuSaveAsImg;
	private SaveFileDialog ctlSaveDialog;
	/// <summary>
	/// Opens the save dialog with every format listed. InitializeControl removes it, together with
	/// btnMailTo, when Jalvedor.IsExportEnabled is false for the report.
	/// </summary>
	private ToolStripButton btnSaveAsSimple;
	private ToolStripButton btnMailTo;
	private ToolStripButton btnFullSize;
	private ToolStripButton btnEditHeader;

	/// <summary>
	/// Constructor.
	/// </summary>
	public PreviewControl()
	{
	  // Builds the toolbar and wires the events set in InitializeComponent. InitializeControl must
	  // still be called to attach the brick and the toolbar click handlers.
	  InitializeComponent();
	}

	/// <summary>
	/// Gets a value indicating whether the control has been activated.
	/// </summary>  
	public bool Activated
	{
	  get
	  {
		return m_bActivated;
	  }
	}

	/// <summary>
	/// Gets the display name, which is used for localization of the user control.
	/// </summary>
	protected override string DisplayName
	{
	  get
	  {
		return "Preview";
	  }
	}

	#region public methods

	/// <summary>
	/// Activates the control.
	/// </summary>
	public void Activate()
	{
	  // If the control is already active, nothing happens. Otherwise the flag is set first, the
	  // previewer is taken from the brick, and on the first call only the link is created and
	  // configured. Then the link goes to the previewer, the document is built and the previewer
	  // events are hooked. Any failure clears the flag and rethrows, so a later call starts again.
	  try
	  {
		if (!m_bActivated)
		{
		  m_bActivated= true;
		  // If the brick is missing, this throws, and the catch below resets the flag.
		  m_pPreviewer= m_pBrick.Previewer;

		  // Skipped on later activations, so the default printer's paper kind and the
		  // BeforeCreateAreas hook are set up only once per control.
		  if (null == m_pLink)
		  {
			// Only the paper-kind flag is requested, so the default printer settings are applied
			// with paper kind as the single setting taken.
			PrinterSettingsUsing pSettingsUsing = new PrinterSettingsUsing();
			pSettingsUsing.UsePaperKind = true;
			ctlPrintingSystem.PageSettings.AssignDefaultPrinterSettings(pSettingsUsing);
			
			m_pLink= new PrintableComponentLink(ctlPrintingSystem);
			//
			try
			{
			  // A failure here is reported as a PrinterException that names the property, in place
			  // of the library's own exception.
			  m_pLink.PaperKind = ctlPrintingSystem.PageSettings.PaperKind;
			}
			catch
			{
			  throw new PrinterException("Failed to assign PaperKind property.");
			}
			//
			Assign(m_pPreviewer.PageSetup.PageSettings, m_pLink);
		 
			// Called each time the link builds its areas, so the report's header and footer are
			// pushed into the link on every rebuild.
			m_pLink.BeforeCreateAreas+= new EventHandler(OnBeforeCreateAreas);
		  }

		  // Hands the configured link to the previewer before the first build.
		  m_pPreviewer.SetComponent(m_pLink);

		  // Create the document
		  CreateDocument();

		  // Register event handlers
		  m_pPreviewer.ComponentChanged   += new EventHandler(OnComponentChanged);
		  // While the control is active, both events lead to CreateDocument.
		  m_pPreviewer.RefreshDocument    += new EventHandler(OnRefreshDocument);
		}
	  }
	  catch (Exception ex)
	  {
		// The link, if it was already created, is kept, so a retry skips its setup.
		m_bActivated= false;
		
		throw ex;
	  }
	}

	/// <summary>
	/// Assigns page settings. 
	/// </summary>
	/// <param name="pSource">Source page settings.</param>
	/// <param name="pTarget">Target print link.</param>
	/// <exception cref="PrinterException">Indicates that a printer related error has occurred.</exception>
	private void Assign(PageSettings pSource, PrintableComponentLink pTarget)
	{
	  // Copies orientation and then the four margins from previewer settings to the link. Each
	  // group sits in its own try, so the PrinterException says which group failed. CreateDocument
	  // calls this before every build, so edits to the previewer's settings reach the document.
	  try
	  {
		pTarget.Landscape= pSource.Landscape;
	  }
	  catch 
	  {
		throw new PrinterException("Failed to assign Landscape property."); 
	  }
	  //
	  try
	  {
		pTarget.Margins.Bottom= pSource.Margins.Bottom;
		pTarget.Margins.Left  = pSource.Margins.Left;
		pTarget.Margins.Right = pSource.Margins.Right;
		pTarget.Margins.Top   = pSource.Margins.Top;
	  }
	  catch 
	  {
		throw new PrinterException("Failed to assign Margin property."); 
	  }
	}

	/// <summary>
	/// Assigns page settings. 
	/// </summary>
	/// <param name="pSource">Source print link.</param>
	/// <param name="pTarget">Target page settings.</param>
	/// <exception cref="PrinterException">Indicates that a printer related error has occurred.</exception>
	private void Assign(PrintableComponentLink pSource, PageSettings pTarget)
	{
	  // Reverse of the overload above: copies orientation and margins from the link into a
	  // PageSettings. ExecCommand uses it after the page setup dialog so the layout chosen there
	  // survives the next CreateDocument.
	  try
	  {
		pTarget.Landscape= pSource.Landscape;
	  }
	  catch 
	  {
		throw new PrinterException("Failed to assign Landscape property."); 
	  }
	  //
	  try
	  {
		pTarget.Margins.Bottom= pSource.Margins.Bottom;
		pTarget.Margins.Left  = pSource.Margins.Left;
		pTarget.Margins.Right = pSource.Margins.Right;
		pTarget.Margins.Top   = pSource.Margins.Top;
	  }
	  catch 
	  {
		throw new PrinterException("Failed to assign Margin property."); 
	  }
	}

	/// <summary>
	/// Shows save as dialog.
	/// </summary>
	/// <param name="sFilter">Save dialog filter.</param>
	/// <param name="sExtension">Export extensions.</param>
	/// <param name="sFilename"></param>
	/// <returns>Returns true if user clicks OK on the save dialog box, else returns false.</returns>
	private bool Browse(string sFilter, string sExtension, ref string sFilename)
	{
	  // Wraps a single filter and extension pair in a list, so the general overload handles it.
	  // With one entry, the saved filter index is neither read nor used.
	  SortedList<string,string> pFilters= new SortedList<string, string>();
	  //
	  pFilters.Add(sFilter, sExtension);
	  //
	  return Browse(pFilters, ref sFilename);
	}

	/// <summary>
	/// Shows save as dialog.
	/// </summary>
	/// <param name="pFilters">Filters.</param>
	/// <param name="sFilename">Target filename.</param>
	/// <returns>Returns true if user clicks OK on the save dialog box, else returns false.</returns>
	private bool Browse(SortedList<string,string> pFilters, ref string sFilename)
	{
	  // Keys are dialog filter strings and values are '|'-separated extension lists whose first
	  // entry is the default. SortedList orders entries by key, so the dialog lists filters
	  // alphabetically, and the chosen FilterIndex maps back to the same sorted position in
	  // Values. It returns true with the final file name on OK, and false with sFilename unchanged
	  // on cancel.
	  string[] asFilter  = null;
	  string   sFilters  = "";
	  int      nFltrIndex= 1;
	  bool     bMatch    = false;
      //
      if (pFilters.Count.Equals(0))
      {
        // An empty list is rejected before any dialog is shown.
        throw new AddinException("Invalid arg. pFilters is null or an empty collection.");
      }

	  // With several filters, the non-empty keys are joined with '|'. For example, keys "A|*.a"
	  // and "B|*.b" give "A|*.a|B|*.b".
	  if (1 < pFilters.Count)
	  {
		for(int n= 0; n < pFilters.Count; n++)
		{
		  if (0 < pFilters.Keys[n].Length)
		  {
			if (0 < sFilters.Length)
			{
			  sFilters+= "|" + pFilters.Keys[n];
			}
			else 
			{
			  sFilters= pFilters.Keys[n]; 
			}
		  }
		}

		// The index is stored 0-based and the dialog uses 1-based indexes. A stored 2 becomes 3.
		// With 12 filters, a stored 12 becomes 13, which exceeds the count and falls back to 1.
		nFltrIndex= Settings.Read("FilterIndex", 0) + 1;

		if (nFltrIndex > pFilters.Count)
		{
		  nFltrIndex= 1;
		}
	  }
	  else 
	  {
		// A single filter is used as is, and the index stays 1.
		sFilters= pFilters.Keys[0]; 
	  }
	  //
	  ctlSaveDialog.InitialDirectory= Settings.Read("ExportPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
	  ctlSaveDialog.Filter          = sFilters;
	  ctlSaveDialog.FilterIndex     = nFltrIndex;
	  // The report name is offered as the file name.
	  ctlSaveDialog.FileName        = m_pPreviewer.Report.Name;
	  ctlSaveDialog.OverwritePrompt = true;
	  //
	  LimeInterop.SetDefaultCursor();
	  //
	  if (DialogResult.OK == ctlSaveDialog.ShowDialog())
	  {
		LimeInterop.SetWaitCursor();
		//
		sFilename = ctlSaveDialog.FileName;
		// Converted back to 0-based so it indexes pFilters.Values in the same sorted order as the
		// dialog filter.
		nFltrIndex= ctlSaveDialog.FilterIndex - 1;
		asFilter  = pFilters.Values[nFltrIndex].Split(new char[] {'|'});
		//
		for(int n= 0; n < asFilter.Length && !bMatch; n++)
		{
		  // Compares the chosen extension with each allowed one, ignoring case, and stops at the
		  // first match. For example, "report.HTML" matches an entry ".html".
		  bMatch= (0 == String.Compare(Path.GetExtension(sFilename), asFilter[n], true));
		}
		//
		if (!bMatch)
		{
		  // With no match, the default extension is appended: with values ".pdf", "report.txt"
		  // becomes "report.txt.pdf".
		  sFilename+= asFilter[0]; // First is the default
		}

		// Remembers the folder and the 0-based filter index for the next dialog.
		Settings.Write("ExportPath", Path.GetDirectoryName(ctlSaveDialog.FileName));
		Settings.Write("FilterIndex", nFltrIndex);
		//
		return true;
	  }
	  else 
	  {
		LimeInterop.SetWaitCursor();
	  }

	  return false;
	}

	/// <summary>
	/// Creates export options according to the specified export filter.
	/// </summary>
	/// <param name="sFilename"></param>
	/// <returns>Returns an ExportOptions object according to the export filter.</returns>
	private ExportOptionsBase CreateExportOptions(string sFilename)
	{
	  // An extension outside the list in GetFormat throws before any options are built.
	  return CreateExportOptions(GetFormat(sFilename));
	}

	/// <summary>
	/// Creates export options according to the specified export filter.
	/// </summary>
	/// <param name="nFormat"></param>
	/// <returns>Returns an ExportOptions object according to the specified export format.</returns>
	private ExportOptionsBase CreateExportOptions(ExportFormatEnum nFormat)
	{
	  // Builds options from Settings for HTML, PDF, XLS and XLSX. RTF, image formats and any other
	  // value return null, which Supports reads as unsupported.
	  ExportOptionsBase pOptions= null;
	  //
	  switch(nFormat)
	  {
	    case ExportFormatEnum.Htm: 
		HtmlExportOptions pHtmOptions= new HtmlExportOptions();
		//
		pHtmOptions.ExportMode = (HtmlExportMode) Settings.Read("HtmExportMode", 0);
		pHtmOptions.Title      = m_pPreviewer.Report.Name;
		//
		pOptions= pHtmOptions;
		break;
	    case ExportFormatEnum.Pdf: 
		PdfExportOptions pPdfOptions= new PdfExportOptions();
		//
		pPdfOptions.Compressed            = Settings.Read("PdfCompressed", false);
		// The stored integer, 100 by default, is cast to PdfJpegImageQuality. Compression is off
		// unless the setting turns it on.
		pPdfOptions.ImageQuality          = (PdfJpegImageQuality) Settings.Read("PdfPdfJpegImageQuality", 100);
		pPdfOptions.DocumentOptions.Title = m_pPreviewer.Report.Name;
		// The PDF author is taken from the active user's name.
		pPdfOptions.DocumentOptions.Author= LimeInterop.ActiveUser.Name;
		//
		pOptions= pPdfOptions;
		break;
	    case ExportFormatEnum.Rtf: 
		break;
	    case ExportFormatEnum.Xls: 
		XlsExportOptions pXlsOptions= new XlsExportOptions();
		//
		pXlsOptions.ShowGridLines = Settings.Read("XlsShowGridLines", false);
		// This setting is shared with XLSX. When true, cells get their displayed text; when false,
		// cells get their underlying values.
		pXlsOptions.TextExportMode= Settings.Read("UseTextExportMode", false) ? DevExpress.XtraPrinting.TextExportMode.Text : DevExpress.XtraPrinting.TextExportMode.Value;
		//
		pOptions= pXlsOptions;
		break;
	    case ExportFormatEnum.Xlsx: 
		XlsxExportOptions pXlsxOptions= new XlsxExportOptions();
		//
		pXlsxOptions.ShowGridLines = Settings.Read("XlsxShowGridLines", false);
		pXlsxOptions.TextExportMode= Settings.Read("UseTextExportMode", false) ? DevExpress.XtraPrinting.TextExportMode.Text : DevExpress.XtraPrinting.TextExportMode.Value;
		//
		pOptions= pXlsxOptions;
		break;
	  }
	  //
	  return pOptions;
	}

	/// <summary>
	/// Sends data to the specified print link.
	/// </summary>
	/// <returns>Returns the page count.</returns>
	public int CreateDocument()
	{
	  // Returns 0 and does nothing while the control is inactive or has no previewer. Otherwise it
	  // reapplies the previewer's page settings to the link, restores the link's component if it
	  // has none, rebuilds the document, reads the page count and refreshes the paging buttons.
	  int nPageCnt= 0;
	  //
	  if (m_bActivated && null != m_pPreviewer)
	  {
		Assign(m_pPreviewer.PageSetup.PageSettings, m_pLink);
		//
		if (null == m_pLink.Component)
		{
		  m_pPreviewer.SetComponent(m_pLink);
		}
		//
		m_pLink.CreateDocument();
		nPageCnt= m_pLink.PrintingSystem.Document.PageCount;
		//
		EnableDisableTools();
	  }
	  //
	  return nPageCnt;
	}

	/// <summary>
	/// Deactivates the control.
	/// </summary>
	public void Deactivate()
	{
	  // Only the previewer reference and the flag are cleared. The link and the event
	  // subscriptions stay, and the next Activate reuses the link.
	  if (null != m_pPreviewer)
	  {
		m_pPreviewer= null;
	  }
	  //
	  m_bActivated= false;
	}

	/// <summary>
	/// Enables disables tools.
	/// </summary>
	private void EnableDisableTools()
	{
	  // Works with a 1-based current page. On page index 0 of 3, current is 1: first and previous
	  // are off, next and last are on. On index 2, next and last are off. An empty document turns
	  // all four off. If the page or document cannot be read, the exception is swallowed and the
	  // buttons keep their state.
	  int nPgCurr  = 0;
	  int nPgCnt= 0;
	  //
	  try
	  { 
		nPgCurr= ctlPrinter.SelectedPageIndex + 1;
		nPgCnt = ctlPrinter.PrintingSystem.Document.PageCount;
		//
		btnFirstPage.Enabled    = (1 < nPgCurr);
		btnPreviousPage.Enabled = (1 < nPgCurr);
		btnNextPage.Enabled     = (nPgCurr < nPgCnt);
		btnLastPage.Enabled     = (nPgCurr < nPgCnt);
	  } 
	  catch 
	  {
	  }
	}

	/// <summary>
	/// This method executes the indicated command.
	/// </summary>
	/// <param name="nCommand">Command to execute.</param>
	public void ExecCommand(PrintingSystemCommand nCommand)
	{
	  // Records whether the control was already active. If it was not, it activates for this
	  // command and deactivates in the finally block, so the caller's state is restored even when
	  // the command throws.
	  PageSettings pSettings = null;
	  bool         bActivated= m_bActivated;
	  //
	  try
	  {
		if (!bActivated)
		{
		  Activate();
		}

		// The default cursor is shown so dialogs opened by the command do not show a wait cursor.
		LimeInterop.SetDefaultCursor();
			
		switch (nCommand)
		{
		    case PrintingSystemCommand.Print:
			ctlPrinter.ExecCommand(nCommand);
			break;
		    case PrintingSystemCommand.PageSetup:
			// After the page setup dialog, the link's orientation and margins are copied into a
			// new PageSettings and stored on the previewer. This runs whether or not the dialog
			// was confirmed.
			ctlPrinter.ExecCommand(nCommand);

			pSettings= new PageSettings();
			Assign(m_pLink, pSettings);
			m_pPreviewer.PageSetup.PageSettings= pSettings;
			//
			break;
		    default:
			ctlPrinter.ExecCommand(nCommand);
			break;
		}
	  }
	  finally
	  {
		if (!bActivated)
		{
		  Deactivate();
		}
	  }
	}

	/// <summary>
	/// Finds the export format according to the IExportOptionsEx object type.
	/// </summary>
	/// <param name="pOptions"></param>
	/// <returns>Returns an IExportOptions file object according to the export filter.</returns>
	private static ExportFormatEnum GetFormat(ExportOptionsBase pOptions)
	{
	  // Matches the exact runtime type, so subclasses of these options throw. Null input also
	  // throws, and image formats are never returned.
	  if (null == pOptions)
	  {
		throw new AddinException("Invalid arg. pOption cannot be null");
	  }
	  //
	  Type pTarget= pOptions.GetType();
	  //
	  if (typeof(HtmlExportOptions) == pTarget)
	  {
		return ExportFormatEnum.Htm;
	  }
	  else if (typeof(PdfExportOptions) == pTarget)
	  {
		return ExportFormatEnum.Pdf;
	  }
	  else if (typeof(RtfExportOptions) == pTarget)
	  {
		return ExportFormatEnum.Rtf;
	  }
	  else if (typeof(XlsExportOptions) == pTarget)
	  {
		return ExportFormatEnum.Xls;
	  }
	  else if (typeof(XlsxExportOptions) == pTarget)
	  {
		return ExportFormatEnum.Xlsx;
	  }
	  //
	  throw new AddinException("Invalid arg. pOption is an object of an unsupported type.");
	}

	/// <summary>
	/// Finds the export format according to the specified filename.
	/// </summary>
	/// <param name="sFilename"></param>
	private ExportFormatEnum GetFormat(string sFilename)
	{
	  // Lower-cases the extension and accepts only the spellings listed. For example, ".jpg" maps
	  // to Jpeg, while ".jpeg" reaches the default case and throws. An empty name gives an empty
	  // extension, which also throws.
	  string sExt= "";
	  //
	  if (0 < sFilename.Length)
	  {
		sExt = Path.GetExtension(sFilename);
	  }
	  //
	  switch(sExt.ToLower())
	  {
	    case ".htm":
	    case ".html":
		return ExportFormatEnum.Htm;
	    case ".pdf":
		return ExportFormatEnum.Pdf;
	    case ".rtf":
		return ExportFormatEnum.Rtf;
	    case ".xls":
		return ExportFormatEnum.Xls;
	    case ".xlsx":
		return ExportFormatEnum.Xlsx;
	    case ".bmp":
		return ExportFormatEnum.Bmp;
	    case ".emf":
		return ExportFormatEnum.Emf;
	    case ".wmf":
		return ExportFormatEnum.Wmf;
	    case ".jpg":
		return ExportFormatEnum.Jpeg;
	    case ".gif":
		return ExportFormatEnum.Gif;
	    case ".png":
		return ExportFormatEnum.Png;
	    case ".tif":
		return ExportFormatEnum.Tiff;
	    default:
		// The argument is a resource key for the message, not the message itself.
		throw new ResInfoException("Exception.ExportExtNotSupported");
	  }
	}

	/// <summary>
	/// Initializes the on the specified brick.
	/// </summary>
	/// <param name="pBrick">Brick associated to the control.</param>
	public void InitializeControl(IBrick pBrick)
	{
	  // Stores the brick and subscribes to its header/footer changes. Save and mail buttons are
	  // removed when export is disabled, and click handlers are then attached to the items that
	  // remain. Removal comes first so removed buttons get no handler. Items whose names
	  // OnToolbarButtonClick does not list, such as btnScale and btnSaveAsSimple, reach that
	  // handler without effect and act through their own handlers.
	  m_pBrick= pBrick;
	  //
	  m_pBrick.Report.PreviewPage.HeaderFooterChanged+= new EventHandler(OnHeaderFooterChanged);

	  if (!Jalvedor.IsExportEnabled(m_pBrick.Report))
	  {
		if (ctlToolbar.Items.Contains(btnSaveAsSimple))
		{
		  ctlToolbar.Items.Remove(btnSaveAsSimple);
		}
		if (ctlToolbar.Items.Contains(btnMailTo))
		{
		  ctlToolbar.Items.Remove(btnMailTo);
		}
	  }
	  //
	  foreach (ToolStripItem pToolItem in ctlToolbar.Items)
	  {
		// Split buttons get ButtonClick and DropDownOpened, drop-down buttons get DropDownOpened,
		// and plain buttons get Click. The zoom combo box matches none of these and uses the
		// events set in InitializeComponent.
		if (pToolItem is ToolStripSplitButton)
		{
		  (pToolItem as ToolStripSplitButton).ButtonClick+= new EventHandler(OnToolbarButtonClick);
		  (pToolItem as ToolStripSplitButton).DropDownOpened+= new EventHandler(OnToolbarButtonItemDropDown);
		}
		else if (pToolItem is ToolStripDropDownButton)
		{
		  (pToolItem as ToolStripDropDownButton).DropDownOpened+= new EventHandler(OnToolbarButtonItemDropDown);
		}
		else if (pToolItem is ToolStripButton)
		{
		  (pToolItem as ToolStripButton).Click+= new EventHandler(OnToolbarButtonClick);
		}
	  }
	}

	/// <summary>
	/// Determines if the specified printer name is valid.
	/// </summary>
	/// <param name="sPrinterName"></param>
	/// <returns>Returns true if it's a valid printer name, else returns false.</returns>
	public bool IsPrinterNameValid(string sPrinterName)
	{
	  // An empty name returns false without listing printers. Otherwise the name is compared,
	  // ignoring case, with each installed printer. A null name throws when Length is read.
	  if (0 < sPrinterName.Length)
	  {
		foreach (string sName in PrinterSettings.InstalledPrinters)
		{
		  if (0 == String.Compare(sName, sPrinterName, true))
		  {
			return true;
		  }
		}
	  }
	  //
	  return false;
	}

	/// <summary>
	/// Localizes the user control.
	/// </summary>
	protected override void Localize()
	{
	  // This type's name is used as the owner key for the lookups.
	  Localize(ctlToolbar.Items, GetType().Name);
	}

	/// <summary>
	/// Localizes the specified items.
	/// </summary>
	protected void Localize(ToolStripItemCollection pItems, string sOwnerTypeName)
	{
	  // Walks the items recursively. Separators are skipped. Items with empty text are not
	  // translated, but their sub-items are still visited inside menu items and drop-down buttons.
	  foreach (ToolStripItem pItem in pItems)
	  {
		if (!(pItem is ToolStripSeparator))
		{
		  if (0 < pItem.Text.Length)
		  {
			Localize(pItem, sOwnerTypeName);
		  }
		  //
		  if (pItem is ToolStripMenuItem)
		  {
			ToolStripMenuItem pMenuItem = pItem as ToolStripMenuItem;

			if (0 < pMenuItem.DropDownItems.Count)
			{
			  Localize(pMenuItem.DropDownItems, sOwnerTypeName);
			}
		  }
		  else if (pItem is ToolStripDropDownButton)
		  {
			ToolStripDropDownButton pDDButton = pItem as ToolStripDropDownButton;

			if (0 < pDDButton.DropDownItems.Count)
			{
			  Localize(pDDButton.DropDownItems, sOwnerTypeName);
			}
		  }
		}
	  }
	}

	/// <summary>
	/// Localizes the specified item.
	/// </summary>
	/// <param name="pItem"></param>
	protected void Localize(ToolStripItem pItem, string sOwnerTypeName)
	{
		// The item's current text serves as the lookup key, and the text is replaced only when the
		// result differs. The tooltip is translated only when AutoToolTip is off and the tooltip
		// is not empty; InitializeComponent sets tooltip keys such as "PrintToolTip". Errors are
		// logged, and the item keeps the text it had.
		string sText		= "";
		string sToolTipText	= "";
		//
		try
		{
			sText= AddinLocalizer.GetString(pItem.Text, sOwnerTypeName);
			if (sText != pItem.Text)
			{
				pItem.Text= sText;
			}
			//
			if (!pItem.AutoToolTip && null != pItem.ToolTipText && 0 < pItem.ToolTipText.Length)
			{
				sToolTipText= AddinLocalizer.GetString(pItem.ToolTipText, sOwnerTypeName);
				//
				if (sToolTipText != pItem.ToolTipText)
				{
					pItem.ToolTipText= sToolTipText;
				}
			}
		}
		catch(Exception ex)
		{
			Jalvedor.DebugPrint(ex);
		}
	}

	/// <summary>
	/// Prints the document using the system's default printer.
	/// </summary>
	public void Print()
	{
	  // Prints on the system default printer.
	  ctlPrintingSystem.Print();
	}

	/// <summary>
	/// Prints the document on the printer indicated by sPrinterName.
	/// </summary>
	/// <param name="sPrinterName">Name of the printer that will do the print job.</param>
	public void Print(string sPrinterName)
	{
	  // Unknown or empty printer names fall back to the default printer rather than failing.
	  if (IsPrinterNameValid(sPrinterName))
	  {
		ctlPrintingSystem.Print(sPrinterName);
	  }
	  else
      {
        ctlPrintingSystem.Print();
      }
	}

	/// <summary>
	/// Saves the document, using a save file dialog.
	/// </summary>
	/// <returns>Returns the filename of the saved document.</returns>
	public string SaveAs()
	{
	  // Uses the same temporary activation as ExecCommand and offers all twelve formats in one
	  // dialog. It returns the chosen file name, or "" when the user cancels; MailTo relies on
	  // that. Filter strings that resolve to the same text make SortedList.Add throw.
	  SortedList<string, string> pFilters  = null;
	  string                     sFilename = "";
	  bool                       bActivated= m_bActivated;
	  //
	  try
	  {
		if (!bActivated)
		{
		  Activate();
		}
		//
		pFilters= new SortedList<string, string>();
		//
		pFilters.Add(GetString("HtmFilter"), GetString("HtmExt"));
		pFilters.Add(GetString("PdfFilter"), GetString("PdfExt"));
		pFilters.Add(GetString("RtfFilter"), GetString("RtfExt"));
		pFilters.Add(GetString("XlsFilter"), GetString("XlsExt"));
		pFilters.Add(GetString("XlsxFilter"), GetString("XlsxExt"));
		pFilters.Add(GetString("BmpFilter"), GetString("BmpExt"));
		pFilters.Add(GetString("EmfFilter"), GetString("EmfExt"));
		pFilters.Add(GetString("WmfFilter"), GetString("WmfExt"));
		pFilters.Add(GetString("JpegFilter"), GetString("JpegExt"));
		pFilters.Add(GetString("GifFilter"), GetString("GifExt"));
		pFilters.Add(GetString("PngFilter"), GetString("PngExt"));
		pFilters.Add(GetString("TiffFilter"), GetString("TiffExt"));
		//
		if (Browse(pFilters, ref sFilename))
		{
		  // The format comes from the final name, including any default extension that Browse
		  // appended.
		  SaveAs(sFilename, GetFormat(sFilename));
		}
	  }
	  finally
	  {
		if (!bActivated)
		{
		  Deactivate();
		}
	  }
	  //
	  return sFilename;
	}

	/// <summary>
	/// Saves the document to the specified filename.
	/// </summary>
	/// <param name="sFilename">Name of the export file.</param>
	public void SaveAs(string sFilename)
	{
	  // Saves without a dialog. The format is taken from the extension, so an unsupported
	  // extension throws after activation, and the finally block still deactivates.
	  bool bActivated= m_bActivated;
	  //
	  try
	  {
		if (!bActivated)
		{
		  Activate();
		}
		//
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	  finally
	  {
		if (!bActivated)
		{
		  Deactivate();
		}
	  }
	}

	/// <summary>
	/// Saves the document to the specified filename.
	/// </summary>
	private void SaveAs(string sFilename, ExportFormatEnum nFormat)
	{
	  // RTF is exported without options, and all seven image formats share SaveAsImage. Any other
	  // value writes nothing.
	  switch(nFormat)
	  {
	    case ExportFormatEnum.Htm: 
		SaveAsHtm(sFilename, null);
		break;
	    case ExportFormatEnum.Pdf: 
		SaveAsPdf(sFilename, null);
		break;
	    case ExportFormatEnum.Rtf: 
		m_pLink.PrintingSystem.ExportToRtf(sFilename);
		break;
	    case ExportFormatEnum.Xls: 
		SaveAsXls(sFilename, null);
		break;
	    case ExportFormatEnum.Xlsx: 
		SaveAsXlsx(sFilename, null);
		break;
	    case ExportFormatEnum.Bmp: 
	    case ExportFormatEnum.Emf: 
	    case ExportFormatEnum.Wmf: 
	    case ExportFormatEnum.Gif: 
	    case ExportFormatEnum.Jpeg: 
	    case ExportFormatEnum.Png: 
	    case ExportFormatEnum.Tiff: 
		SaveAsImage(sFilename, nFormat);
		break;
	  }
	}

	/// <summary>
	/// Saves the document as an HTML file.
	/// </summary>
	private void SaveAsHtm()
	{
	  // Offers only the HTML filter. The format is then derived again from the name, so the
	  // extension decides which export runs.
	  string sFilename = "";
	  //
	  if (Browse(GetString("HtmFilter"), GetString("HtmExt"), ref sFilename))
	  {
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	}

	/// <summary>
	/// Saves the document as an HTML file.
	/// </summary>
	private void SaveAsHtm(string sFilename, HtmlExportOptions pOptions)
	{
	  // Options built from Settings replace null options. The plain export without options runs
	  // only if CreateExportOptions returns null.
	  if (null == pOptions)
	  {
		pOptions = CreateExportOptions(ExportFormatEnum.Htm) as HtmlExportOptions;
	  }
	  //
	  if (null != pOptions)
	  {
		m_pLink.PrintingSystem.ExportToHtml(sFilename, pOptions);
	  }
	  else
	  {
		m_pLink.PrintingSystem.ExportToHtml(sFilename);
	  }
	}

	/// <summary>
	/// Saves the document as an image file.
	/// </summary>
	private void SaveAsImage(string sFilename, ExportFormatEnum nFormat)
	{
	  // Starts as Bmp, so a format outside the cases below exports as a bitmap.
	  System.Drawing.Imaging.ImageFormat nImageFormat= System.Drawing.Imaging.ImageFormat.Bmp;

	  switch(nFormat)
	  {
		case ExportFormatEnum.Bmp:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Bmp;
				break;
			}
		case ExportFormatEnum.Emf:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Emf;
				break;
			}
		case ExportFormatEnum.Wmf:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Wmf;
				break;
			}
		case ExportFormatEnum.Jpeg:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Jpeg;
				break;
			}
		case ExportFormatEnum.Gif:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Gif;
				break;
			}
		case ExportFormatEnum.Png:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Png;
				break;
			}
		case ExportFormatEnum.Tiff:
			{
				nImageFormat= System.Drawing.Imaging.ImageFormat.Tiff;
				break;
			}
	  }
	  //
	  m_pLink.PrintingSystem.ExportToImage(sFilename, nImageFormat);
	}

	/// <summary>
	/// Saves the document as a PDF file.
	/// </summary>
	private void SaveAsPdf()
	{
	  string sFilename = "";
	  //
	  if (Browse(GetString("PdfFilter"), GetString("PdfExt"), ref sFilename))
	  {
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	}

	/// <summary>
	/// Saves the document as a PDF file.
	/// </summary>
	private void SaveAsPdf(string sFilename, PdfExportOptions pOptions)
	{
	  if (null == pOptions)
	  {
		pOptions = CreateExportOptions(ExportFormatEnum.Pdf) as PdfExportOptions;
	  }
	  //
	  if (null != pOptions)
	  {
		m_pLink.PrintingSystem.ExportToPdf(sFilename, pOptions);
	  }
	  else
	  {
		m_pLink.PrintingSystem.ExportToPdf(sFilename);
	  }
	}

	/// <summary>
	/// Saves the document as a RTF file.
	/// </summary>
	private void SaveAsRtf()
	{
	  string sFilename = "";
	  //
	  if (Browse(GetString("RtfFilter"), GetString("RtfExt"), ref sFilename))
	  {
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	}

	/// <summary>
	/// Saves the document as a XLS file.
	/// </summary>
	private void SaveAsXls()
	{
	  string sFilename = "";
	  //
	  if (Browse(GetString("XlsFilter"), GetString("XlsExt"), ref sFilename))
	  {
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	}

	/// <summary>
	/// Saves the document as a XLS file.
	/// </summary>
	private void SaveAsXls(string sFilename, XlsExportOptions pOptions)
	{
	  if (null == pOptions)
	  {
		pOptions = CreateExportOptions(ExportFormatEnum.Xls) as XlsExportOptions;
	  }
	  //
	  if (null != pOptions)
	  {
		m_pLink.PrintingSystem.ExportToXls(sFilename, pOptions);
	  }
	  else
	  {
		m_pLink.PrintingSystem.ExportToXls(sFilename);
	  }
	}

	/// <summary>
	/// Saves the document as a XLSX file.
	/// </summary>
	private void SaveAsXlsx()
	{
	  string sFilename = "";
	  //
	  if (Browse(GetString("XlsxFilter"), GetString("XlsxExt"), ref sFilename))
	  {
		SaveAs(sFilename, GetFormat(sFilename));
	  }
	}

	/// <summary>
	/// Saves the document as a XLSX file.
	/// </summary>
	private void SaveAsXlsx(string sFilename, XlsxExportOptions pOptions)
	{
	  if (null == pOptions)
	  {
		pOptions = CreateExportOptions(ExportFormatEnum.Xlsx) as XlsxExportOptions;
	  }
	  //
	  if (null != pOptions)
	  {
		m_pLink.PrintingSystem.ExportToXlsx(sFilename, pOptions);
	  }
	  else
	  {
		m_pLink.PrintingSystem.ExportToXlsx(sFilename);
	  }
	}

	/// <summary>
	/// Zooms the preview window to the indicated percentage.
	/// </summary>
	/// <param name="fZoom">Zoom percentage.</param>
	private bool SetZoom(float fZoom)
	{
	  // Returns true only when the value differs from the current zoom and lies within the
	  // control's MinZoom and MaxZoom. For example, 5.0 (500%) is applied only if MaxZoom is at
	  // least 5. Other values are ignored without a message, and exceptions are logged.
	  try
	  {
		if (!ctlPrinter.Zoom.Equals(fZoom))
		{
		  if (fZoom >= ctlPrinter.MinZoom && fZoom <= ctlPrinter.MaxZoom)
		  {
			ctlPrinter.Zoom= fZoom;
			//
			return true;
		  }
		}
	  }
	  catch (Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	  //
	  return false;
	}

	/// <summary>
	/// Zooms this preview to the indicated value.
	/// </summary>
	/// <param name="sZoom">Zoom value.</param>
	private void SetZoom(string sZoom)
	{
	  // Named fits are matched, ignoring case, against their localized strings. Anything else has
	  // '%' removed and is divided by 100, so "150%" becomes 1.5. Text that cannot be parsed
	  // throws to the caller.
	  if (0 < sZoom.Length)
	  {
		if (0 == String.Compare(sZoom, GetString("ZoomPageWidth"), true))
		{
		  ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomPageWidth);
		}
		else if (0 == String.Compare(sZoom, GetString("ZoomTextWidth"), true))
		{
		  ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomTextWidth);
		}
		else if (0 == String.Compare(sZoom, GetString("ZoomWholePage"), true))
		{
		  ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomWholePage);
		}
		else if (0 == String.Compare(sZoom, GetString("ZoomTwoPages"), true))
		{
		  ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomTwoPages);
		}
		else 
		{
		  // Example: "75%" gives 75 and then 0.75.
		  SetZoom(Convert.ToSingle(sZoom.Replace("%", ""))/100F);
		}
	  }

	  //
	  // Update the current zoom value
	  //
	  sZoom = String.Format("{0:0%}", ctlPrinter.Zoom);

	  // Shows the zoom actually in effect, formatted as a percentage. If the requested value was
	  // rejected, the box returns to the current zoom. It is written only when it differs, to
	  // avoid an extra TextChanged.
	  if (0 != String.Compare(sZoom, cbZoom.Text, true))
	  {
		cbZoom.Text= sZoom;
	  }
	}

	/// <summary>
	/// Determines whether the specified export format is supported.
	/// </summary>
	/// <param name="nFormat"></param>
	/// <returns></returns>
	private bool Supports(ExportFormatEnum nFormat)
	{
	  // A format counts as supported only if options can be built for it, so RTF and image formats
	  // report false.
	  if (null != CreateExportOptions(nFormat))
	  {
		return true;
	  }
	  
	  return false;
	}

	#endregion

	#region private event handling methods

	/// <summary>
	/// Handles the event raised before the page areas are created.
	/// </summary>
	private void OnBeforeCreateAreas(object sender, EventArgs e)
	{
	  // Passes the link's header/footer, cast with 'as' and so possibly null, to the report's
	  // preview page together with the brick's data source. Errors are logged so the build
	  // continues.
	  try
	  {
		m_pBrick.Report.PreviewPage.SetupPage(m_pLink.PageHeaderFooter as PageHeaderFooter, m_pBrick.DataSource);
	  }
	  catch (Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	}

	/// <summary>
	/// Handles changed components.
	/// </summary>
	private void OnComponentChanged(object sender, EventArgs e)
	{
	  // The link is handed over again and the document rebuilt, but only while active.
	  if (m_bActivated)
	  {
		m_pPreviewer.SetComponent(m_pLink);
		//
		CreateDocument();
	  }
	}

	/// <summary>
	/// Handles the event raised when the document is changed.
	/// </summary>
	private void OnDocumentChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Handles the Enter event of zoom combobox.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnEnterZoom(object sender, EventArgs e)
	{
	  // Captures the starting text so that confirming unchanged text does nothing.
	  m_sOriginalZoom = cbZoom.Text;
	  m_bZoomModified = false;
	}

	/// <summary>
	/// Handles changed header or footers.
	/// </summary>
	private void OnHeaderFooterChanged(object sender, EventArgs e)
	{
	  // CreateDocument itself does nothing while the control is inactive.
	  CreateDocument();
	}

	/// <summary>
	/// Handles the Leave event of zoom combobox.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnLeaveZoom(object sender, EventArgs e)
	{
	  try
	  {
		// Applies the typed zoom only when it was edited and differs from the text at Enter.
		if (m_bZoomModified && 0 != String.Compare(cbZoom.Text, m_sOriginalZoom, true))
		{
		  SetZoom(cbZoom.Text);
		}
		//
		m_bZoomModified = false;
	  }
	  catch (Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	}

	/// <summary>
	/// Handles the event triggered when the user control is loaded.
	/// </summary>
	/// <param name="e"></param>
	protected override void OnLoad(EventArgs e)
	{
	  base.OnLoad(e);
	  //
	  ctlToolbar.Items.Remove(btnSaveAs);

	  // Runs only while btnSaveAs is still on the toolbar. Each format item is hooked when
	  // Supports reports its format and dropped otherwise, and the image submenu is dropped when
	  // it has no items.
	  if (ctlToolbar.Items.Contains(btnSaveAs))
	  {
		btnSaveAs.ButtonClick+= new EventHandler(OnSaveAs);

		if (Supports(ExportFormatEnum.Htm))
		{
		  mnuSaveAsHtm.Click+= new EventHandler(OnSaveAs);
		}
		else
		{
		  btnSaveAs.DropDownItems.Remove(mnuSaveAsHtm);
		}
		if (Supports(ExportFormatEnum.Pdf))
		{
		  mnuSaveAsPdf.Click+= new EventHandler(OnSaveAs);
		}
		else
		{
		  btnSaveAs.DropDownItems.Remove(mnuSaveAsPdf);
		}
		if (Supports(ExportFormatEnum.Rtf))
		{
		  mnuSaveAsRtf.Click+= new EventHandler(OnSaveAs);
		}
		else
		{
		  btnSaveAs.DropDownItems.Remove(mnuSaveAsRtf);
		}
		if (Supports(ExportFormatEnum.Xls))
		{
		  mnuSaveAsXls.Click+= new EventHandler(OnSaveAs);
		}
		else
		{
		  btnSaveAs.DropDownItems.Remove(mnuSaveAsXls);
		}
		if (0 == mnuSaveAsImg.DropDownItems.Count)
		{
		  btnSaveAs.DropDownItems.Remove(mnuSaveAsImg);
		}
	  }
	  //
	  if (ctlToolbar.Items.Contains(btnSaveAsSimple))
	  {
		// The simple button opens the dialog with every format through OnSaveAs.
		btnSaveAsSimple.Click+= new EventHandler(OnSaveAs);
	  }
	}

	/// <summary>
	/// Handles the event triggered when the RefreshDocument event is triggered in the previewer object.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnRefreshDocument(object sender, EventArgs e)
	{
	  // Rebuilds on the previewer's request. Nothing happens while the control is inactive.
	  CreateDocument();
	}

	/// <summary>
	/// Handles the save as toolbar button and menu action.
	/// </summary>
	private void OnSaveAs(object sender, EventArgs e)
	{
	  // Routes by sender. The simple and split save buttons open the dialog with all formats, and
	  // each menu item opens a single-format dialog. A wait cursor is shown during the save, and
	  // errors are shown to the user through AddinLocalizer.
	  try
	  {
		LimeInterop.SetWaitCursor();
		//
		if (sender == btnSaveAsSimple)
		{
		  SaveAs();
		}
		else if (sender == btnSaveAs)
		{
		  SaveAs();
		}
		else if (sender == mnuSaveAsHtm)
		{
		  SaveAsHtm();
		}
		else if (sender == mnuSaveAsPdf)
		{
		  SaveAsPdf();
		}
		else if (sender == mnuSaveAsRtf)
		{
		  SaveAsRtf();
		}
		else if (sender == mnuSaveAsXls)
		{
		  SaveAsXls();
		}
		//
		LimeInterop.SetDefaultCursor();
	  }
	  catch (Exception ex)
	  {
		AddinLocalizer.ShowError(ex);
	  }
	}

	/// <summary>
	/// Handles the Scaling toolbar button event.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnScaling(object sender, EventArgs e)
	{
	  // Opens a non-modal scaling dialog for the current document, directly under the clicked
	  // button.
	  ToolStripItem pToolItem = null;
	  Point         pMenuPos  = new Point();
	  //
	  try
	  {
		pToolItem   = sender as ToolStripItem;
		pMenuPos.X  = pToolItem.Bounds.Location.X;  
		pMenuPos.Y  = pToolItem.Bounds.Location.Y + pToolItem.Bounds.Height;  
		// Bounds are in toolbar client coordinates. A button at (46,0) with height 22 gives
		// (46,22), which is then converted to screen coordinates.
		pMenuPos    = pToolItem.Owner.PointToScreen(pMenuPos);
		//
		PreviewScaleDlg pDialog= new PreviewScaleDlg(m_pLink.PrintingSystem.Document);
		//
		pDialog.StartPosition = FormStartPosition.Manual;
		pDialog.Location      = new Point(pMenuPos.X, pMenuPos.Y);
		//
		pDialog.Show();
	  }
	  catch (Exception ex)
	  {
		AddinLocalizer.ShowError(ex);
	  }
	}

	/// <summary>
	/// Handles the event raised when the System document's SelectedPageChanged event is raised.
	/// </summary>
	private void OnSelectedPageChanged(object sender, PageEventArgs e)
	{
	  // Keeps the paging buttons in step with the page shown.
	  EnableDisableTools();
	}

	/// <summary>
	/// Handles the event raised when the zoom combobox's SelectedIndexChanged event is raised.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnSelectedZoomChanged(object sender, EventArgs e)
	{
	  // A named fit runs its command and then adds the resulting percentage as a new item and
	  // selects it, under m_bZoomChanging so the re-raised event is skipped. A percentage entry
	  // goes straight to SetZoom(float) and leaves sZoom empty. Added items disappear on the next
	  // drop-down, because OnZoomDropDown rebuilds the list.
	  ToolStripComboBox pCombo= null;
	  string            sZoom = "";
	  //
	  try
	  {
		if (!m_bZoomChanging)
		{
		  pCombo= sender as ToolStripComboBox;

		  if (0 == String.Compare(pCombo.Text, GetString("ZoomPageWidth"), true))
		  {
			ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomPageWidth);
			sZoom = String.Format("{0:0%}", ctlPrinter.Zoom);
		  }
		  else if (0 == String.Compare(pCombo.Text, GetString("ZoomTextWidth"), true))
		  {
			ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomTextWidth);
			sZoom= String.Format("{0:0%}", ctlPrinter.Zoom);
		  }
		  else if (0 == String.Compare(pCombo.Text, GetString("ZoomWholePage"), true))
		  {
			ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomWholePage);
			sZoom= String.Format("{0:0%}", ctlPrinter.Zoom);
		  }
		  else if (0 == String.Compare(pCombo.Text, GetString("ZoomTwoPages"), true))
		  {
			ctlPrinter.ExecCommand(PrintingSystemCommand.ZoomTwoPages);
			sZoom= String.Format("{0:0%}", ctlPrinter.Zoom);
		  }
		  else 
		  {
			// Example: "75%" gives 0.75.
			SetZoom(Convert.ToSingle(pCombo.Text.Replace("%", ""))/100F);
		  }
		  //
		  if (0 < sZoom.Length)
		  {
		    m_bZoomChanging = true;
		    pCombo.Items.Add(sZoom);
		    pCombo.SelectedItem= sZoom;
		    m_bZoomChanging= false;
		  }
		}
	  }
	  catch (Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	}

	/// <summary>
	/// Handles the event raised before the document starts to print.
	/// </summary>
	/// <param name="sender">Event source.</param>
	/// <param name="pArgs">Event parameter.</param>
	private void OnStartPrint(object sender, PrintDocumentEventArgs pArgs)
	{
	  // Copies collate and copy count from the stored settings onto the job. The page range is
	  // copied only when positive, so 0 keeps the job's own range.
	  PrinterSettings pSource= null;
	  PrinterSettings pTarget= null;

	  if (null!=m_pPrinterSettings)
	  {
		pSource= pArgs.PrintDocument.PrinterSettings;
		pTarget= m_pPrinterSettings;
		//
		pSource.Collate= pTarget.Collate;
		pSource.Copies= pTarget.Copies;
		//
		if (0 < pTarget.FromPage)
		{
		  pSource.FromPage= pTarget.FromPage;
		}
		if (0 < pTarget.ToPage)
		{
		  pSource.ToPage= pTarget.ToPage;
		}
	  }
	}

	/// <summary>
	/// Handles toolbar button click events.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnToolbarButtonClick(object sender, EventArgs e)
	{
	  // Dispatches by item Name. Names not listed here do nothing. Header and footer editing needs
	  // the link, so it works only after a first activation. Confirming that dialog fires
	  // HeaderFooterChanged, which reaches OnHeaderFooterChanged and rebuilds the document. Other
	  // commands go through ExecCommand, which activates temporarily when needed.
	  ToolStripItem pTarget= null;
	  //
	  try
	  {
		LimeInterop.SetWaitCursor();
		//
		pTarget = sender as ToolStripItem;

		if (null != pTarget)
		{
			switch (pTarget.Name)
			{
			 case "btnClosePreview":
			   if (null != ClosePreview)
			   {
				 ClosePreview(this, new EventArgs());
			   }
			   break;
			 case "btnEditFooter":
			   if (null != m_pLink)
			   {
				 // The second argument is false here and true in the header case.
				 HeaderFooterForm pForm= new HeaderFooterForm(m_pBrick.Report.PreviewPage.Footer, false);
				 //
				 if (DialogResult.OK == pForm.ShowDialog())
				 {
				   m_pBrick.Report.PreviewPage.FireHeaderFooterChanged();
				 }
			   }
			   break;
			 case "btnEditHeader":
			   if (null != m_pLink)
			   {
				 HeaderFooterForm pForm= new HeaderFooterForm(m_pBrick.Report.PreviewPage.Header, true);
				 //
				 if (DialogResult.OK == pForm.ShowDialog())
				 {
				   m_pBrick.Report.PreviewPage.FireHeaderFooterChanged();
				 }
			   }
			   break;
			 case "btnFirstPage":
			   ExecCommand(PrintingSystemCommand.FirstPage);
			   break;
			 case "btnFullSize":
			   if (null != FullSizeChanged)
			   {
				 FullSizeChanged(this, new EventArgs());
			   }
			   break;
			 case "btnHandTool":
			   ExecCommand(PrintingSystemCommand.HandTool);
			   break;
			 case "btnLastPage":
			   ExecCommand(PrintingSystemCommand.LastPage);
			   break;
			 case "btnMagnifier":
			   ExecCommand(PrintingSystemCommand.Magnifier);
			   break;
			 case "btnMailTo":
			   // Mail errors come back as InfoException and are shown through the catch below.
			   MailTo();
			   break;
			 case "btnNextPage":
			   ExecCommand(PrintingSystemCommand.NextPage);
			   break;
			 case "btnPageSetup":
			   ExecCommand(PrintingSystemCommand.PageSetup);
			   break;
			 case "btnPreviousPage":
			   ExecCommand(PrintingSystemCommand.PreviousPage);
			   break;
			 case "btnPrint":
			   ExecCommand(PrintingSystemCommand.Print);
			   break;
			 case "btnZoomIn":
			   ExecCommand(PrintingSystemCommand.ZoomIn);
			   break;
			 case "btnZoomOut":
			   ExecCommand(PrintingSystemCommand.ZoomOut);
			   break;
			}
		}
	  }
	  catch (Exception ex)
	  {
		AddinLocalizer.ShowError(ex);
	  }
	  //
	  LimeInterop.SetDefaultCursor();
	}

	/// <summary>
	/// Hooked in InitializeControl for split and drop-down buttons; it has no body.
	/// </summary>
	private void OnToolbarButtonItemDropDown(object sender, EventArgs e)
	{
	}
	
	/// <summary>
	/// Handles the System document's ZoomChanged event.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnZoomChanged(object sender, EventArgs e)
	{
	  // Keeps the combo text in step with the control's zoom. For example, 0.5 is shown as "50%".
	  string sZoom = "";

	  try
	  {
		sZoom = String.Format("{0:0%}", ctlPrinter.Zoom);

		if (0 != String.Compare(sZoom, cbZoom.Text, true))
		{
		  cbZoom.Text= sZoom;
		}
	  }
	  catch(Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	}

	/// <summary>
	/// Handles the DropDown event of zoom combobox.
	/// </summary>
	private void OnZoomDropDown(object sender, EventArgs e)
	{
	  // Rebuilt on every drop-down: seven percentages from 500% down to 25%, then the four named
	  // fits. That makes eleven items, matching MaxDropDownItems. The "0%" format multiplies by
	  // 100, so 1.50 is shown as "150%".
	  if (0<cbZoom.Items.Count)
	  {
		cbZoom.Items.Clear();
	  }

	  cbZoom.Items.Add(String.Format("{0:0%}", 5.00));
	  cbZoom.Items.Add(String.Format("{0:0%}", 2.00));
	  cbZoom.Items.Add(String.Format("{0:0%}", 1.50));
	  cbZoom.Items.Add(String.Format("{0:0%}", 1.00));
	  cbZoom.Items.Add(String.Format("{0:0%}", 0.75));
	  cbZoom.Items.Add(String.Format("{0:0%}", 0.50));
	  cbZoom.Items.Add(String.Format("{0:0%}", 0.25));
	  cbZoom.Items.Add(GetString("ZoomPageWidth"));
	  cbZoom.Items.Add(GetString("ZoomTextWidth"));
	  cbZoom.Items.Add(GetString("ZoomWholePage"));
	  cbZoom.Items.Add(GetString("ZoomTwoPages"));
	}

	/// <summary>
	/// Handles the KeyDown event for zoom combobox.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnZoomKeyDown(object sender, KeyEventArgs e)
	{
	  try
	  {
		// Return applies the typed text under the same rule as Leave.
		if (Keys.Return == e.KeyCode)
		{
		  if (m_bZoomModified && 0 != String.Compare(cbZoom.Text, m_sOriginalZoom, true))
		  {
			SetZoom(cbZoom.Text);
		  }
		  //
		  m_bZoomModified = false;
		}
	  }
	  catch (Exception ex)
	  {
		Jalvedor.DebugPrint(ex);
	  }
	}

	/// <summary>
	/// Handles the TextChanged event for zoom combobox.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnZoomTextChanged(object sender, EventArgs e)
	{
	  // Any text change, including ones made in code, marks the zoom as edited.
	  m_bZoomModified= true;
	}

	#endregion

	/// <summary>
	/// Emails the document.
	/// </summary>
	public void MailTo()
	{
	  // Runs the full save dialog first and stops quietly if it is cancelled. Otherwise the saved
	  // file is attached through a Lime.Attachments object created by name and registered with
	  // pCom. It then calls SendMail with the report name and the preview flag plus the
	  // suppress-save flag. Failures are rethrown as InfoException carrying the message, and
	  // pCom.Terminate runs in every case.
	  ComReferences   pCom     = new ComReferences();
	  Lime.Attachments pLimeAtts= null;
	  MailerFlagsEnum nFlags   = MailerFlagsEnum.lkMailerFlagPreview;
	  string          sFilename= "";
	  //
	  try
	  {
		sFilename = SaveAs();

		if (0 < sFilename.Length)
		{
		  nFlags     |= MailerFlagsEnum.lkMailerFlagSuppressSave;
		  pLimeAtts   = (Lime.Attachments) pCom.CreateObject("Lime.Attachments");
		  pCom.AddRef(pLimeAtts.Add(sFilename, Path.GetFileName(sFilename)));
		  //
		  LimeInterop.Application.SendMail(null, m_pBrick.Previewer.Report.Name, "", pLimeAtts, nFlags, null);
		}
	  }
	  catch (Exception ex)
	  {
		throw new InfoException(ex.Message);
	  }
	  finally
	  {
		pCom.Terminate();
	  }
	}

	/// <summary>
	/// Initializes the control.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewControl));
		this.ctlPrinter = new DevExpress.XtraPrinting.Control.PrintControl();
		this.ctlPrintingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
		this.ctlToolbar = new System.Windows.Forms.ToolStrip();
		this.btnPrint = new System.Windows.Forms.ToolStripButton();
		this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
		this.btnEditHeader = new System.Windows.Forms.ToolStripButton();
		this.btnEditFooter = new System.Windows.Forms.ToolStripButton();
		this.btnScale = new System.Windows.Forms.ToolStripButton();
		this.btnSaveAsSimple = new System.Windows.Forms.ToolStripButton();
		this.btnSaveAs = new System.Windows.Forms.ToolStripSplitButton();
		this.mnuSaveAsPdf = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSaveAsHtm = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSaveAsXls = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSaveAsRtf = new System.Windows.Forms.ToolStripMenuItem();
		this.mnuSaveAsImg = new System.Windows.Forms.ToolStripMenuItem();
		this.btnMailTo = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.btnHandTool = new System.Windows.Forms.ToolStripButton();
		this.btnMagnifier = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
		this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
		this.cbZoom = new System.Windows.Forms.ToolStripComboBox();
		this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		this.btnFirstPage = new System.Windows.Forms.ToolStripButton();
		this.btnPreviousPage = new System.Windows.Forms.ToolStripButton();
		this.btnNextPage = new System.Windows.Forms.ToolStripButton();
		this.btnLastPage = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.btnFullSize = new System.Windows.Forms.ToolStripButton();
		this.btnClosePreview = new System.Windows.Forms.ToolStripButton();
		this.ctlSaveDialog = new System.Windows.Forms.SaveFileDialog();
		((System.ComponentModel.ISupportInitialize)(this.ctlPrintingSystem)).BeginInit();
		this.ctlToolbar.SuspendLayout();
		this.SuspendLayout();
		// 
		// ctlPrinter
		// 
		this.ctlPrinter.BackColor = System.Drawing.Color.Empty;
		this.ctlPrinter.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ctlPrinter.IsMetric = true;
		this.ctlPrinter.Location = new System.Drawing.Point(0, 25);
		this.ctlPrinter.Name = "ctlPrinter";
		this.ctlPrinter.PrintingSystem = this.ctlPrintingSystem;
		this.ctlPrinter.Size = new System.Drawing.Size(767, 461);
		this.ctlPrinter.TabIndex = 4;
		this.ctlPrinter.DocumentChanged += new System.EventHandler(this.OnDocumentChanged);
		this.ctlPrinter.SelectedPageChanged += new DevExpress.XtraPrinting.PageEventHandler(this.OnSelectedPageChanged);
		this.ctlPrinter.ZoomChanged += new System.EventHandler(this.OnZoomChanged);
		this.ctlPrintingSystem.StartPrint += new DevExpress.XtraPrinting.PrintDocumentEventHandler(this.OnStartPrint);
		// 
		// ctlToolbar
		// 
		this.ctlToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPrint,
            this.btnPageSetup,
            this.btnEditHeader,
            this.btnEditFooter,
            this.btnScale,
            this.btnSaveAsSimple,
            this.btnSaveAs,
            this.btnMailTo,
            this.toolStripSeparator2,
            this.btnHandTool,
            this.btnMagnifier,
            this.toolStripSeparator4,
            this.btnZoomOut,
            this.cbZoom,
            this.btnZoomIn,
            this.toolStripSeparator3,
            this.btnFirstPage,
            this.btnPreviousPage,
            this.btnNextPage,
            this.btnLastPage,
            this.toolStripSeparator1,
            this.btnFullSize,
            this.btnClosePreview});
		this.ctlToolbar.Location = new System.Drawing.Point(0, 0);
		this.ctlToolbar.Name = "ctlToolbar";
		this.ctlToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
		this.ctlToolbar.Size = new System.Drawing.Size(767, 25);
		this.ctlToolbar.TabIndex = 5;
		this.ctlToolbar.Text = "toolStrip1";
		// 
		// btnPrint
		// 
		this.btnPrint.AutoToolTip = false;
		this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
		this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnPrint.Name = "btnPrint";
		this.btnPrint.Size = new System.Drawing.Size(23, 22);
		this.btnPrint.Text = "Print";
		this.btnPrint.ToolTipText = "PrintToolTip";
		// 
		// btnPageSetup
		// 
		this.btnPageSetup.AutoToolTip = false;
		this.btnPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSetup.Image")));
		this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnPageSetup.Name = "btnPageSetup";
		this.btnPageSetup.Size = new System.Drawing.Size(23, 22);
		this.btnPageSetup.Text = "PageSetup";
		this.btnPageSetup.ToolTipText = "PageSetupToolTip";
		// 
		// btnEditHeader
		// 
		this.btnEditHeader.AutoToolTip = false;
		this.btnEditHeader.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnEditHeader.Image = ((System.Drawing.Image)(resources.GetObject("btnEditHeader.Image")));
		this.btnEditHeader.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnEditHeader.Name = "btnEditHeader";
		this.btnEditHeader.Size = new System.Drawing.Size(23, 22);
		this.btnEditHeader.Text = "EditHeader";
		this.btnEditHeader.ToolTipText = "EditHeaderToolTip";
		// 
		// btnEditFooter
		// 
		this.btnEditFooter.AutoToolTip = false;
		this.btnEditFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnEditFooter.Image = ((System.Drawing.Image)(resources.GetObject("btnEditFooter.Image")));
		this.btnEditFooter.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnEditFooter.Name = "btnEditFooter";
		this.btnEditFooter.Size = new System.Drawing.Size(23, 22);
		this.btnEditFooter.Text = "EditFooter";
		this.btnEditFooter.ToolTipText = "EditFooterToolTip";
		// 
		// btnScale
		// 
		this.btnScale.AutoToolTip = false;
		this.btnScale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnScale.Image = ((System.Drawing.Image)(resources.GetObject("btnScale.Image")));
		this.btnScale.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnScale.Name = "btnScale";
		this.btnScale.Size = new System.Drawing.Size(23, 22);
		this.btnScale.Text = "Scale";
		this.btnScale.ToolTipText = "ScaleToolTip";
		this.btnScale.Click += new System.EventHandler(this.OnScaling);
		// 
		// btnSaveAsSimple
		// 
		this.btnSaveAsSimple.AutoToolTip = false;
		this.btnSaveAsSimple.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAsSimple.Image")));
		this.btnSaveAsSimple.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnSaveAsSimple.Name = "btnSaveAsSimple";
		this.btnSaveAsSimple.Size = new System.Drawing.Size(64, 22);
		this.btnSaveAsSimple.Text = "SaveAs";
		this.btnSaveAsSimple.ToolTipText = "SaveAsToolTip";
		// 
		// btnSaveAs
		// 
		this.btnSaveAs.AutoToolTip = false;
		this.btnSaveAs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSaveAsPdf,
            this.mnuSaveAsHtm,
            this.mnuSaveAsXls,
            this.mnuSaveAsRtf,
            this.mnuSaveAsImg});
		this.btnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAs.Image")));
		this.btnSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnSaveAs.Name = "btnSaveAs";
		this.btnSaveAs.Size = new System.Drawing.Size(76, 22);
		this.btnSaveAs.Text = "SaveAs";
		this.btnSaveAs.ToolTipText = "SaveAsToolTip";
		this.btnSaveAs.Visible = false;
		// 
		// mnuSaveAsPdf
		// 
		this.mnuSaveAsPdf.Name = "mnuSaveAsPdf";
		this.mnuSaveAsPdf.Size = new System.Drawing.Size(135, 22);
		this.mnuSaveAsPdf.Text = "SaveAsPdf";
		// 
		// mnuSaveAsHtm
		// 
		this.mnuSaveAsHtm.Name = "mnuSaveAsHtm";
		this.mnuSaveAsHtm.Size = new System.Drawing.Size(135, 22);
		this.mnuSaveAsHtm.Text = "SaveAsHtm";
		// 
		// mnuSaveAsXls
		// 
		this.mnuSaveAsXls.Name = "mnuSaveAsXls";
		this.mnuSaveAsXls.Size = new System.Drawing.Size(135, 22);
		this.mnuSaveAsXls.Text = "SaveAsXls";
		// 
		// mnuSaveAsRtf
		// 
		this.mnuSaveAsRtf.Name = "mnuSaveAsRtf";
		this.mnuSaveAsRtf.Size = new System.Drawing.Size(135, 22);
		this.mnuSaveAsRtf.Text = "SaveAsRtf";
		// 
		// mnuSaveAsImg
		// 
		this.mnuSaveAsImg.Name = "mnuSaveAsImg";
		this.mnuSaveAsImg.Size = new System.Drawing.Size(135, 22);
		this.mnuSaveAsImg.Text = "SaveAsImg";
		// 
		// btnMailTo
		// 
		this.btnMailTo.AutoToolTip = false;
		this.btnMailTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnMailTo.Image = ((System.Drawing.Image)(resources.GetObject("btnMailTo.Image")));
		this.btnMailTo.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnMailTo.Name = "btnMailTo";
		this.btnMailTo.Size = new System.Drawing.Size(23, 22);
		this.btnMailTo.Text = "MailTo";
		this.btnMailTo.ToolTipText = "MailToToolTip";
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
		// 
		// btnHandTool
		// 
		this.btnHandTool.AutoToolTip = false;
		this.btnHandTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnHandTool.Image = ((System.Drawing.Image)(resources.GetObject("btnHandTool.Image")));
		this.btnHandTool.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnHandTool.Name = "btnHandTool";
		this.btnHandTool.Size = new System.Drawing.Size(23, 22);
		this.btnHandTool.Text = "HandTool";
		this.btnHandTool.Visible = false;
		// 
		// btnMagnifier
		// 
		this.btnMagnifier.AutoToolTip = false;
		this.btnMagnifier.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnMagnifier.Image = ((System.Drawing.Image)(resources.GetObject("btnMagnifier.Image")));
		this.btnMagnifier.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnMagnifier.Name = "btnMagnifier";
		this.btnMagnifier.Size = new System.Drawing.Size(23, 22);
		this.btnMagnifier.Text = "Magnifier";
		this.btnMagnifier.Visible = false;
		// 
		// toolStripSeparator4
		// 
		this.toolStripSeparator4.Name = "toolStripSeparator4";
		this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
		this.toolStripSeparator4.Visible = false;
		// 
		// btnZoomOut
		// 
		this.btnZoomOut.AutoToolTip = false;
		this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomOut.Image")));
		this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnZoomOut.Name = "btnZoomOut";
		this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
		this.btnZoomOut.Text = "ZoomOut";
		// 
		// cbZoom
		// 
		this.cbZoom.BackColor = System.Drawing.SystemColors.Window;
		this.cbZoom.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
		this.cbZoom.MaxDropDownItems = 11;
		this.cbZoom.Name = "cbZoom";
		this.cbZoom.Size = new System.Drawing.Size(75, 25);
		this.cbZoom.SelectedIndexChanged += new System.EventHandler(this.OnSelectedZoomChanged);
		this.cbZoom.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnZoomKeyDown);
		this.cbZoom.Leave += new System.EventHandler(this.OnLeaveZoom);
		this.cbZoom.Enter += new System.EventHandler(this.OnEnterZoom);
		this.cbZoom.DropDown += new System.EventHandler(this.OnZoomDropDown);
		this.cbZoom.TextChanged += new System.EventHandler(this.OnZoomTextChanged);
		// 
		// btnZoomIn
		// 
		this.btnZoomIn.AutoToolTip = false;
		this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("btnZoomIn.Image")));
		this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnZoomIn.Name = "btnZoomIn";
		this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
		this.btnZoomIn.Text = "ZoomIn";
		// 
		// toolStripSeparator3
		// 
		this.toolStripSeparator3.Name = "toolStripSeparator3";
		this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
		// 
		// btnFirstPage
		// 
		this.btnFirstPage.AutoToolTip = false;
		this.btnFirstPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnFirstPage.Image = ((System.Drawing.Image)(resources.GetObject("btnFirstPage.Image")));
		this.btnFirstPage.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnFirstPage.Name = "btnFirstPage";
		this.btnFirstPage.Size = new System.Drawing.Size(23, 22);
		this.btnFirstPage.Text = "FirstPage";
		this.btnFirstPage.ToolTipText = "FirstPageToolTip";
		// 
		// btnPreviousPage
		// 
		this.btnPreviousPage.AutoToolTip = false;
		this.btnPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnPreviousPage.Image = ((System.Drawing.Image)(resources.GetObject("btnPreviousPage.Image")));
		this.btnPreviousPage.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnPreviousPage.Name = "btnPreviousPage";
		this.btnPreviousPage.Size = new System.Drawing.Size(23, 22);
		this.btnPreviousPage.Text = "PreviousPage";
		this.btnPreviousPage.ToolTipText = "PreviousPageToolTip";
		// 
		// btnNextPage
		// 
		this.btnNextPage.AutoToolTip = false;
		this.btnNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnNextPage.Image = ((System.Drawing.Image)(resources.GetObject("btnNextPage.Image")));
		this.btnNextPage.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnNextPage.Name = "btnNextPage";
		this.btnNextPage.Size = new System.Drawing.Size(23, 22);
		this.btnNextPage.Text = "NextPage";
		this.btnNextPage.ToolTipText = "NextPageToolTip";
		// 
		// btnLastPage
		// 
		this.btnLastPage.AutoToolTip = false;
		this.btnLastPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnLastPage.Image = ((System.Drawing.Image)(resources.GetObject("btnLastPage.Image")));
		this.btnLastPage.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnLastPage.Name = "btnLastPage";
		this.btnLastPage.Size = new System.Drawing.Size(23, 22);
		this.btnLastPage.Text = "LastPage";
		this.btnLastPage.ToolTipText = "LastPageToolTip";
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
		// 
		// btnFullSize
		// 
		this.btnFullSize.AutoToolTip = false;
		this.btnFullSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.btnFullSize.Image = ((System.Drawing.Image)(resources.GetObject("btnFullSize.Image")));
		this.btnFullSize.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnFullSize.Name = "btnFullSize";
		this.btnFullSize.Size = new System.Drawing.Size(23, 22);
		this.btnFullSize.Text = "FullSize";
		this.btnFullSize.ToolTipText = "FullSizeToolTip";
		// 
		// btnClosePreview
		// 
		this.btnClosePreview.AutoToolTip = false;
		this.btnClosePreview.Image = ((System.Drawing.Image)(resources.GetObject("btnClosePreview.Image")));
		this.btnClosePreview.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.btnClosePreview.Name = "btnClosePreview";
		this.btnClosePreview.Size = new System.Drawing.Size(97, 22);
		this.btnClosePreview.Text = "ClosePreview";
		this.btnClosePreview.ToolTipText = "ClosePreviewToolTip";
		// 
		// PreviewControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ctlPrinter);
		this.Controls.Add(this.ctlToolbar);
		this.Name = "PreviewControl";
		this.Size = new System.Drawing.Size(767, 486);
		((System.ComponentModel.ISupportInitialize)(this.ctlPrintingSystem)).EndInit();
		this.ctlToolbar.ResumeLayout(false);
		this.ctlToolbar.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();

	}

	/// <summary>
	/// Releases the unmanaged resources used by the
	/// System.Windows.Forms.UserControl and optionally releases the managed resources.
	/// </summary>
	/// <param name="disposing">
	/// true to release both managed and unmanaged resources; 
	/// false to release only unmanaged resources.
	/// </param>
	protected override void Dispose(bool disposing)
	{
	  // Disposing the container also disposes ctlPrintingSystem, which InitializeComponent created
	  // inside it.
	  if(disposing && (this.components != null))
		this.components.Dispose();
	  //
	  base.Dispose(disposing);
	}
  }
}
