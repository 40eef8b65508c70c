// Plays the host application for the WeltaNex report add-in (003): opens the host stand-in's
// database file, connects the add-in, asks its report factory for a report and runs one job.
//   mono WeltaNexHost.exe DATABASE.xml design CLASS          new report: properties, then the designer
//   mono WeltaNexHost.exe DATABASE.xml list                  the saved reports
//   mono WeltaNexHost.exe DATABASE.xml open GUID             a saved report in the designer
//   mono WeltaNexHost.exe DATABASE.xml preview GUID          a saved report in the preview
//   mono WeltaNexHost.exe DATABASE.xml print GUID [PRINTER]  a saved report to the printer
//   mono WeltaNexHost.exe DATABASE.xml export GUID FILE      a saved report to FILE (.pdf .htm .rtf .xls .xlsx .png ...)
//   mono WeltaNexHost.exe DATABASE.xml chart GUID FILE       a saved report's chart to the picture FILE (.png ...)
using System;
using System.Linq;
using System.Xml.Linq;
using Extensibility;

namespace WeltaNexHost
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("usage: mono WeltaNexHost.exe DATABASE.xml design CLASS | list | open GUID | preview GUID | print GUID [PRINTER] | export GUID FILE | chart GUID FILE");
				return 2;
			}
			var application = new Lime.Application(args[0]);
			if (args[1] == "list")
			{
				// LDE.FileTypeEnum.lkFileTypeReport is 114.
				foreach (var file in XDocument.Load(args[0]).Root.Elements("file").Where(f => (string)f.Attribute("type") == "114"))
					Console.WriteLine("{0}  {1}  ({2})", (string)file.Attribute("guid"), (string)file.Attribute("name"), (string)file.Attribute("B"));
				return 0;
			}

			var addIn = new Lime.AddIn();
			var addin = new WeltaNex.Addin();
			Array custom = new object[0];
			addin.OnConnection(application, ext_ConnectMode.ext_cm_Startup, addIn, ref custom);
			addin.OnStartupComplete(ref custom);
			var report = ((LDE.IReportFactory)addIn.Object).Create();

			if (args[1] == "design")
			{
				// The user designs a report from the list (explorer) of its class.
				if (args.Length > 2)
					application.ActiveExplorer = application.Explorers.Item(args[2]);
				bool cancel = false;
				report.Configure(ref cancel, application.ActiveExplorer.Class);
				Console.WriteLine(cancel ? "Not saved" : "Saved report " + report.GUID);
			}
			else
			{
				report.GUID = args[2];
				report.Refresh(true);
				Console.WriteLine("Report {0}: {1}", report.GUID, report.Name);
				// The host runs a report on the explorer of the report's class (attribute "B" of its file).
				var className = XDocument.Load(args[0]).Root.Elements("file").Where(f => (string)f.Attribute("guid") == report.GUID).Select(f => (string)f.Attribute("B")).FirstOrDefault();
				var context = (LDE.ReportContext)application.CreateObject("LDE.ReportContext");
				context.Range = application.ActiveExplorer = application.Explorers.Item(className ?? application.ActiveExplorer.Name);
				switch (args[1])
				{
					case "open":
						bool cancel = false;
						report.Configure(ref cancel, null);
						Console.WriteLine(cancel ? "Not saved" : "Saved report " + report.GUID);
						break;
					case "preview":
						report.PrintPreview(context);
						break;
					case "print":
						context.PrinterName = args.Length > 3 ? args[3] : "";
						report.PrintOut(false, context);
						break;
					case "export":
						context.FileName = System.IO.Path.GetFullPath(args[3]);
						report.PrintOut(false, context);
						Console.WriteLine("Exported {0}", context.FileName);
						break;
					case "chart":
						// The host asks for the chart's picture through the context's chart file name property.
						context.SetProperty("sysprop__chartfilename", System.IO.Path.GetFullPath(args[3]));
						report.PrintOut(false, context);
						Console.WriteLine("Chart written to {0}", context.GetProperty("sysprop__chartfilename"));
						break;
					default:
						Console.Error.WriteLine("unknown job: " + args[1]);
						return 2;
				}
			}
			addin.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
			return 0;
		}
	}
}
