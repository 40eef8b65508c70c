// Plays the host application for the Telavox add-in (008): opens the host stand-in's database
// file, connects the add-in, opens the options dialog with the add-in's tab, and dials the number
// given on the command line. Without a stored password the add-in asks for one with its login form.
//   mono TelavoxDial.exe NUMBER [host-database.xml]
using System;
using System.IO;
using System.Threading;
using Extensibility;
using Lime;

namespace TelavoxDial
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: mono TelavoxDial.exe NUMBER [host-database.xml]");
				return 2;
			}
			var databaseFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "telavox-host.xml");
			var application = new Lime.Application(databaseFile);

			var addInInst = new AddIn();
			Array custom = new object[0];
			new Nordalix.Telavox.Addin().OnConnection(application, ext_ConnectMode.ext_cm_Startup, addInInst, ref custom);

			// The add-in adds its tab once its startup has run in the background.
			PropertyPages pages = application.Configure();
			for (int i = 0; i < 100 && pages.Count == 0; i++)
			{
				Thread.Sleep(100);
				pages = application.Configure();
			}
			foreach (IPropPage page in pages)
			{
				page.Activate();
				Console.WriteLine("Options tab: {0} ({1})", page.Caption, page.Description);
				page.Deactivate();
			}

			Console.WriteLine("Dialing {0}", args[0]);
			((IDialer)addInInst.Object).Dial(args[0]);
			Console.WriteLine("Dial returned");
			return 0;
		}
	}
}
