/*
 * Builds the worker with a shared logger and six fixed collection tasks, adds one XML-import task
 * per extra argument, then runs the wizard dialog that drives the worker.
 */
using System;
using System.Windows.Forms;

namespace Sysinfo
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Worker worker = new Worker();
            worker.Logger = new Logger();
            worker.AddTask(new IpConfigTask());
            worker.AddTask(new EventlogTask());
            worker.AddTask(new InstalledApplicationsTask());
            worker.AddTask(new SystemInformationTask());
            worker.AddTask(new FilesTask());
            worker.AddTask(new RegistryTask());

            // The first argument is the output file and each later one names an XML file to embed.
            // For example, "out.xml a.xml b.xml" adds two ReadXmlTasks, while a single argument
            // adds none.
            if (args.Length > 1)
            {
                for (int i = 1; i < args.Length; i++)
                {
                    worker.AddTask(new ReadXmlTask(args[i]));
                }
            }

            // A null filename makes the dialog default to the desktop and show the file-choice
            // step. A given filename skips that step.
            string filename = null;
            if (args.Length > 0)
            {
                filename = args[0];
            }

            Application.Run(new ProgressDialog(worker, filename));
        }
    }
}
