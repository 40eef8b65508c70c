using System;
using System.IO;
using Extensibility;
using WeltaNex.Controls;
using WeltaNex.Data;
using WeltaNex.Reports;
using WeltaNex.Utils;

// The add-in keeps the host it is connected to in static state, so one host runs at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WeltaNex.Tests
{
	/// <summary>
	/// Plays the host as examples/WeltaNexHost does: the host stand-in's Application on a copy of
	/// TestDatabase.xml, the add-in connected with OnConnection and handed back through AddInInst.
	/// </summary>
	public sealed class Host : IDisposable
	{
		public Host() : this(null)
		{
		}

		/// <summary>Opens a copy of TestDatabase.xml, or the given database file of another host.</summary>
		internal Host(string databaseFile)
		{
			Folder = Path.Combine(Path.GetTempPath(), "weltanex-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Folder);
			DatabaseFile = databaseFile ?? Path.Combine(Folder, "database.xml");
			if (databaseFile == null)
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestDatabase.xml"), DatabaseFile);
			Application = new Lime.Application(DatabaseFile);
			Addin = new Addin();
			var addIn = new Lime.AddIn();
			Array custom = new object[0];
			Addin.OnConnection(Application, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
			Factory = (LDE.IReportFactory)addIn.Object;
		}

		public string Folder { get; }
		public string DatabaseFile { get; }
		public Lime.Application Application { get; }
		public Addin Addin { get; }
		public LDE.IReportFactory Factory { get; }

		/// <summary>The host's file of a saved report, as the add-in opens it.</summary>
		public LDE.File ReportFile(string guid)
		{
			var attributes = (LDE.FileOpenAttributes)Application.CreateObject("LDE.FileOpenAttributes");
			attributes.Add("guid", guid);
			var file = (LDE.File)Application.CreateObject("LDE.File");
			file.Open(Application.Database, LDE.FileTypeEnum.lkFileTypeReport, LDE.OpenFileEnum.lkOpenFileOpenAlways, attributes);
			return file;
		}

		/// <summary>A saved report opened in the designer's bricks, on the deals.</summary>
		internal Bricks EditReport(string guid, out LDE.File file)
		{
			Factory.Create();
			Application.ActiveExplorer = Application.Explorers.Item("deal");
			file = ReportFile(guid);
			return new Bricks(new Context(new Report((byte[])file.Contents)), ReportModeEnum.Edit);
		}

		/// <summary>
		/// Saves the designer's report into its file, then runs the saved report through the add-in into the named
		/// file of the test folder: the pivot's, or the chart's.
		/// </summary>
		internal string SaveAndRun(Bricks bricks, LDE.File file, string guid, string name, bool chart = false)
		{
			bricks.Save();
			file.Contents = bricks.Report.SaveContents(true);
			file.Update();
			var saved = Factory.Create();
			saved.GUID = guid;
			saved.Refresh(true);
			var context = (LDE.ReportContext)Application.CreateObject("LDE.ReportContext");
			context.Range = Application.ActiveExplorer;
			var output = Path.Combine(Folder, name);
			if (chart)
				context.SetProperty("sysprop__chartfilename", output);
			else
				context.FileName = output;
			saved.PrintOut(false, context);
			return output;
		}

		public void Dispose()
		{
			if (Folder == null || !Directory.Exists(Folder))
				return;
			Array custom = new object[0];
			Addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}
}
