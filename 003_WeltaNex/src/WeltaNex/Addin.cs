using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using WeltaNex.Dialogs;
using WeltaNex.Utils;
using Extensibility;

namespace WeltaNex
{
    /// <summary>
    /// Class Addin
    /// </summary>
    [Guid("8DA5D382-FB86-450e-827C-B3A5DF2AE97E")]
    [ProgId("WeltaNex.Addin")]
    public class Addin : IDTExtensibility2, LDE.IReportFactory
    {
        /// <summary>
        /// Name shown for this report type; Type must equal Jalvedor.cReportType so the host can
        /// match reports to this factory.
        /// </summary>
        string LDE.IReportFactory.Name => "Jalvedor";
        string LDE.IReportFactory.Type => Jalvedor.cReportType;
        private bool _fakeFormShown;
        /// <summary>
        /// Set once OnConnection's background worker has initialized LimeInterop and AddinLocalizer.
        /// </summary>
        private readonly ManualResetEvent _connected = new ManualResetEvent(false);
        /// <summary>
        /// Shows the dialog at most once per add-in instance, whether reached from startup or from
        /// the first report creation; the flag is set only after the modal dialog closes.
        /// </summary>
        private void ShowFakeForm()
        {
            if (!_fakeFormShown)
            {
                var fakeForm = new FakeForm();
                fakeForm.ShowDialog();
                _fakeFormShown = true;
            }
        }
        /// <summary>
        /// The host may ask for a report while OnConnection's worker still runs: wait for it.
        /// </summary>
        LDE.IReport LDE.IReportFactory.Create()
        {
            _connected.WaitOne();
            ShowFakeForm();
            return new JalvedorReport();
        }
        /// <summary>
        /// Host connection is started on a BackgroundWorker, so LimeInterop and AddinLocalizer may
        /// not be initialized yet when this method returns; Create waits for them.
        /// </summary>
        public void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            Application.ThreadException -= OnThreadException;
            Application.ThreadException += OnThreadException;
            try
            {
                ((dynamic)addInInst).Object = this;
                ((Lime.Application)application).SplashMessage("WeltaNex.Addin");

                // Exceptions thrown inside DoWork are not caught by the surrounding catch;
                // BackgroundWorker passes them to RunWorkerCompleted.
                var worker = new BackgroundWorker();
                worker.DoWork += (sender, args) =>
                {
                    try
                    {
                        LimeInterop.Initialize((Lime.Application)application);
                        AddinLocalizer.Initialize(LimeInterop.Application);
                    }
                    finally
                    {
                        _connected.Set();
                    }
                };
                worker.RunWorkerCompleted += (sender, args) =>
                {
                    // A failed initialization is shown and the interop connection terminated, as
                    // the catch below does for the synchronous part.
                    if (args.Error != null)
                    {
                        AddinLocalizer.MessageBox(args.Error.Message, MessageBoxIcon.None);
                        LimeInterop.Terminate();
                    }
                };
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only failures from the synchronous part reach this handler; the interop
                // connection is then terminated so no half-initialized state remains.
                AddinLocalizer.MessageBox(ex.Message, MessageBoxIcon.None);
                LimeInterop.Terminate();
                _connected.Set();
            }
            stopwatch.Stop();
        }
        /// <summary>
        /// An error on the host's UI thread is shown rather than dropped. The handler is added once
        /// however often the add-in connects, and removed when it disconnects or shuts down.
        /// </summary>
        private static void OnThreadException(object sender, ThreadExceptionEventArgs args)
        {
            AddinLocalizer.ShowError(args.Exception);
        }
        /// <summary>
        /// Localizer is terminated before the interop layer it was initialized from; failures are
        /// only traced so disconnection never throws back to the host.
        /// </summary>
        public void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom)
        {
            try
            {
                Application.ThreadException -= OnThreadException;
                AddinLocalizer.Terminate();
                LimeInterop.Terminate();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"WeltaNex.Addin: OnDisconnection failed: {ex}");
            }
        }
        public void OnAddInsUpdate(ref Array custom)
        {
            // nothing to do here
        }
        public void OnStartupComplete(ref Array custom)
        {
            ShowFakeForm();
        }
        /// <summary>
        /// Same teardown as OnDisconnection, but without the catch, so an exception here propagates
        /// to the host.
        /// </summary>
        public void OnBeginShutdown(ref Array custom)
        {
            Application.ThreadException -= OnThreadException;
            AddinLocalizer.Terminate();
            LimeInterop.Terminate();
        }
    }
}
