/*
 * Tests the Sysinfo program in two ways. The task tests give Worker a single task and read the XML
 * it writes. The dialog tests drive ProgressDialog and Program.Main as a user would, through
 * Application.Idle or Shown handlers that press the wizard's buttons. Run adds the task, calls
 * Work, then WriteXml inside a "sysinfo" root, and returns the section named by task.Name together
 * with the "sysinfoLog" element. Several task tests read Linux and Mono sources: /etc/os-release,
 * dpkg-query, the Mono local event log and the Mono registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

// Program.Main runs a message loop and the event-log test changes a process-wide setting, so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sysinfo.Tests
{
    public class SysinfoTests
    {
        static string NewFolder()
        {
            // Each call makes a folder with a new GUID name, so files from different tests never
            // meet.
            var folder = Path.Combine(Path.GetTempPath(), "SysinfoTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // Runs the task as Worker does and returns the section it writes and the logger's entries.
        static (XElement section, XElement log) Run(ISysinfoTask task)
        {
            // The worker gets its own Logger; its entries come back as the sysinfoLog element that
            // the error test reads.
            var worker = new Worker { Logger = new Logger() };
            worker.AddTask(task);
            worker.Work();
            var doc = new XDocument();
            using (XmlWriter writer = doc.CreateWriter())
            {
                // WriteXml writes inside the writer's open element, so a root is opened first; its
                // children are then looked up by task name.
                writer.WriteStartElement("sysinfo");
                worker.WriteXml(writer);
                writer.WriteEndElement();
            }
            return (doc.Root.Element(task.Name), doc.Root.Element("sysinfoLog"));
        }

        [Fact]
        public void UnattendedRunWritesTheReportAfterNext()
        {
            string folder = NewFolder();
            string outFile = Path.Combine(folder, "out.xml"), extra = Path.Combine(folder, "extra.xml");
            File.WriteAllText(extra, "<settings><item key=\"a\">1</item></settings>");

            // As a user would: start the program with an output file, then press Next on step 1.
            EventHandler pressNext = null;
            // The handler unsubscribes itself before clicking, so Next is pressed once although
            // Idle fires again and again; it keeps looking across all open forms until the button
            // is visible.
            pressNext = (s, e) =>
            {
                var next = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("step1NextButton", true)).OfType<Button>().FirstOrDefault(b => b.Visible);
                if (next != null)
                {
                    Application.Idle -= pressNext;
                    next.PerformClick();
                }
            };
            // Main is private and static, so it is found by reflection; it gets the output file
            // and the extra XML file as its arguments.
            var main = typeof(Worker).Assembly.GetType("Sysinfo.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Application.Idle belongs to the thread whose message loop raises it, so the handler
            // is added on the thread that runs Main.
            var thread = new Thread(() => { Application.Idle += pressNext; main.Invoke(null, new object[] { new[] { outFile, extra } }); });
            // The WinForms message loop in Main needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // The two-minute limit turns a dialog that never closes into a failure rather than a
            // hung run.
            Assert.True(thread.Join(TimeSpan.FromMinutes(2)), "the dialog did not close");

            var root = XDocument.Load(outFile).Root;
            // The seven task sections come in the order the program adds them, and the log comes
            // last.
            Assert.Equal(new[] { "ipconfig", "eventlog", "installedApplications", "systemInformation", "files", "registry", "externalXml", "sysinfoLog" },
                root.Elements().Select(e => e.Name.LocalName));
            Assert.Contains(root.Element("ipconfig").Elements("nic").Elements("property"), p => (string)p.Attribute("name") == "ip" && (string)p.Attribute("value") == "127.0.0.1");
            // The extra file's root is embedded whole, so settings/item keeps its text "1".
            Assert.Equal("1", (string)root.Element("externalXml").Element("settings").Element("item"));
        }

        [Fact]
        public void WizardTellsOfAFailedSave()
        {
            var worker = new Worker { Logger = new Logger() };
            // No output file is preset; the test types a path whose parent folder does not exist,
            // so the save must fail.
            var dialog = new ProgressDialog(worker, null);
            Func<string, Control> control = name => dialog.Controls.Find(name, true).Single();
            control("step2FileTextBox").Text = Path.Combine(NewFolder(), "no such folder", "sysinfo.xml");

            // As a user would: Next, Next, then OK on the error box, read the text and press Done.
            string shown = null;
            EventHandler user = (s, e) =>
            {
                // Closes every other form on each idle, which dismisses the error box as OK would.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList())
                    form.Close();
                // Presses whichever Next button is visible, so the one handler walks through steps
                // 1 and 2 over successive idles.
                foreach (var name in new[] { "step1NextButton", "step2NextButton" })
                    if (control(name).Visible)
                        ((Button)control(name)).PerformClick();
                // The text is read only once, when the step 3 button has turned to Done; closing
                // the dialog then ends Application.Run.
                if (shown == null && control("step3CancelButton").Text == "Done")
                {
                    shown = control("step3Text").Text;
                    dialog.Close();
                }
            };
            Application.Idle += user;
            try
            {
                Application.Run(dialog);
            }
            finally
            {
                // Removed in finally, so the handler does not stay on this thread's Idle event for
                // later tests.
                Application.Idle -= user;
            }

            Assert.Equal("The system information could not be saved.", shown);
        }

        // Counts the completed tasks and keeps what the form's handler threw on the worker thread.
        class WatchedWorker : Worker
        {
            public int Completed;
            public Exception Error;

            /// <summary>
            /// Counts each completion, then lets the base run the form's handler; anything it
            /// throws is kept instead of ending the worker thread.
            /// </summary>
            protected override void OnTaskCompleted(EventArgs e)
            {
                Completed++;
                try { base.OnTaskCompleted(e); } catch (Exception ex) { Error = ex; }
            }
        }

        [Fact]
        public void DialogClosedWhileCollectingStopsItsWorker()
        {
            var worker = new WatchedWorker { Logger = new Logger() };
            worker.AddTask(new IpConfigTask());
            worker.AddTask(new InstalledApplicationsTask());
            // With an output file given, the dialog starts collecting as soon as Next is pressed.
            var dialog = new ProgressDialog(worker, Path.Combine(NewFolder(), "out.xml"));

            // As a user would: Next, then the title bar's close while the first task runs.
            dialog.Shown += (s, e) =>
            {
                ((Button)dialog.Controls.Find("step1NextButton", true).Single()).PerformClick();
                // Closing right after Next in Shown means the first task is still running when the
                // dialog goes away.
                dialog.Close();
            };
            Application.Run(dialog);
            // The worker thread is private to the dialog, so it is read by reflection to wait for
            // it.
            var thread = (Thread)typeof(ProgressDialog).GetField("_workerThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);

            Assert.True(thread.Join(TimeSpan.FromMinutes(1)));
            Assert.Null(worker.Error);
            // Exactly one completion: the running task finishes, and the second must not run after
            // the close.
            Assert.Equal(1, worker.Completed);
        }

        [Fact]
        public void ReadXmlTaskEmbedsTheFile()
        {
            string file = Path.Combine(NewFolder(), "extra.xml");
            File.WriteAllText(file, "<config><server>db1</server></config>");

            var (section, log) = Run(new ReadXmlTask(file));

            Assert.Equal(file, (string)section.Attribute("filename"));
            Assert.Equal("db1", (string)section.Element("config").Element("server"));
            // A readable file gives no log entries at all.
            Assert.Empty(log.Elements());
        }

        [Fact]
        public void UnreadableFileLeavesMarkerAndErrorEntry()
        {
            // The file is never written, so reading it fails.
            string file = Path.Combine(NewFolder(), "missing.xml");

            var (section, log) = Run(new ReadXmlTask(file));

            Assert.Equal(file, (string)section.Attribute("filename"));
            // The section keeps its filename attribute but has no content; the failure goes to the
            // log as an error naming the task.
            Assert.Empty(section.Elements());
            var error = Assert.Single(log.Elements("error"));
            Assert.Equal("externalXml", (string)error.Attribute("task"));
            Assert.Contains("missing.xml", (string)error.Attribute("message"));
        }

        [Fact]
        public void SystemInformationHoldsThisMachine()
        {
            var (section, log) = Run(new SystemInformationTask());

            // "PRETTY_NAME=" is 12 characters long; for the line PRETTY_NAME="Sample OS 1" this
            // yields Sample OS 1 once the quotes are trimmed.
            string prettyName = File.ReadLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME=")).Substring(12).Trim('"');
            // Single throws if the named property is missing or appears twice in that part.
            Func<string, string, string> value = (part, name) => (string)section.Element(part).Elements("property").Single(p => (string)p.Attribute("name") == name).Attribute("value");
            Assert.Equal(prettyName, value("operatingSystem", "Caption"));
            Assert.Equal(Environment.MachineName, value("computerSystem", "Name"));
            Assert.Equal(Environment.ProcessorCount.ToString(), value("computerSystem", "NumberOfLogicalProcessors"));
            Assert.Empty(log.Elements());
        }

        [Fact]
        public void InstalledApplicationsListThePackages()
        {
            // The format has no newline, so dpkg-query prints only the version, which is compared
            // verbatim with the section's attribute.
            var dpkg = Process.Start(new ProcessStartInfo("dpkg-query", "-W -f=${Version} mono-runtime") { UseShellExecute = false, RedirectStandardOutput = true });
            string version = dpkg.StandardOutput.ReadToEnd();
            dpkg.WaitForExit();

            var (section, log) = Run(new InstalledApplicationsTask());

            var app = Assert.Single(section.Elements("application"), a => (string)a.Attribute("name") == "mono-runtime");
            Assert.Equal(version, (string)app.Attribute("version"));
            Assert.Empty(log.Elements());
        }

        [Fact]
        public void EventlogHoldsTheNordalixEntries()
        {
            string previous = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
            // Points Mono's event log at an empty folder, so the only entry is the one written
            // here; the previous value is restored in finally.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + NewFolder());
            try
            {
                EventLog.CreateEventSource("SysinfoTests", "Nordalix");
                EventLog.WriteEntry("SysinfoTests", "disk almost full", EventLogEntryType.Warning);

                var (section, log) = Run(new EventlogTask());

                var entry = Assert.Single(section.Elements("entry"));
                Assert.Equal("disk almost full", (string)entry.Attribute("message"));
                Assert.Equal("SysinfoTests", (string)entry.Attribute("source"));
                Assert.Equal("Warning", (string)entry.Attribute("type"));
                Assert.Empty(log.Elements());
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previous);
            }
        }

        [Fact]
        public void RegistryHoldsTheNordalixKeys()
        {
            // Lower case, as Mono keeps key names.
            string name = "sysinfotests-" + Guid.NewGuid().ToString("N");
            // The using block closes the key, so its values are stored before the task reads the
            // registry.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Nordalix\" + name))
            {
                key.SetValue("Server", "db1");
                // An integer value in a nested key; the section is expected to hold it as the text
                // "3306" in a child key element.
                key.CreateSubKey("Sub").SetValue("Port", 3306);
            }
            try
            {
                var (section, log) = Run(new RegistryTask());

                var key = Assert.Single(section.Element("hkcu").Elements("key"), k => (string)k.Attribute("name") == name);
                Assert.Equal("db1", (string)key.Elements("value").Single(v => (string)v.Attribute("name") == "Server").Attribute("data"));
                Assert.Equal("3306", (string)key.Element("key").Element("value").Attribute("data"));
            }
            finally
            {
                // Removes the test key together with its Sub key, even when an assertion failed.
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\Nordalix\" + name);
            }
        }
    }
}
