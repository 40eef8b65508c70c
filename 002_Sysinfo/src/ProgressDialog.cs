/*
 * Wizard form that runs the worker on a background thread and saves its output as an XML file.
 * With no filename it shows a welcome step, a file-choice step, then progress. With a filename it
 * goes from welcome straight to progress and closes itself once saving is done. Worker events
 * arrive off the UI thread and are queued onto it with BeginInvoke before any control is touched.
 * The thread is created in the constructor and started by whichever Next button leads to the
 * progress panel.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Sysinfo
{
    public partial class ProgressDialog : Form
    {
        Worker _worker;
        Thread _workerThread;
        string _filename;
        /// <summary>
        /// Set after the save attempt in interactive mode. It turns the progress Cancel button into
        /// a Done button that closes the form.
        /// </summary>
        bool _done;
        /// <summary>
        /// Set when a filename is passed in. It skips the file-choice step and makes the form close
        /// by itself after saving.
        /// </summary>
        bool _startedFromLime;

        public ProgressDialog(Worker worker, string filename)
        {
            InitializeComponent();

            _worker = worker;
            _done = false;

            if (filename != null)
            {
                _filename = filename;
                _startedFromLime = true;
            }
            else
            {
                // Interactive default: sysinfo.xml on the current user's desktop. It can be
                // changed by typing or by browsing.
                _filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "sysinfo.xml");
                    _startedFromLime = false;
            }

            step2FileTextBox.Text = _filename;

            _worker.TaskCompleted += c_TaskCompleted;
            _worker.AllTasksCompleted += c_AllTasksCompleted;
            _worker.Aborted += c_Aborted;

            _workerThread = new Thread(worker.Work);

            // The bar's maximum is the worker's task count, and each TaskCompleted event advances
            // it by one step.
            step3ProgressBar.Maximum = worker.TaskCount;
            step3ProgressBar.Step = 1;
        }

        void ShowSaveFileDialog()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.FileName = "sysinfo.xml";
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // Cancelling the save dialog keeps the previous path and text.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                _filename = saveFileDialog.FileName;
                step2FileTextBox.Text = _filename;
            }
        }

        /// <summary>
        /// Wraps the worker's output in a "sysinfo" root. A write failure is shown in a message box
        /// rather than thrown, so the dialog still reaches its done or closed state; false tells of it.
        /// </summary>
        bool SaveFile()
        {
            try
            {
                using (XmlWriter writer = XmlWriter.Create(_filename))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("sysinfo");
                    _worker.WriteXml(writer);
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        public void c_TaskCompleted(object sender, EventArgs e)
        {
            // BeginInvoke queues the update on the UI thread without making the worker thread wait
            // for it.
            BeginInvoke((Action)(() =>
            {
                step3ProgressBar.PerformStep();
            }));
        }

        public void c_AllTasksCompleted(object sender, EventArgs e)
        {
            BeginInvoke((Action)(() =>
            {
                // Saving runs on the UI thread inside this queued callback, so the form stays
                // unresponsive while the file is written.
                bool saved = SaveFile();
                // In this mode the form closes whether or not the save succeeded; a failure has
                // already been shown by SaveFile's message box.
                if (_startedFromLime)
                {
                    Close();
                }
                else
                {
                    step3CancelButton.Text = "Done";
                    step3Text.Text = saved ? "System information collected successfully!" : "The system information could not be saved.";
                    _done = true;
                }
            }));
        }

        public void c_Aborted(object sender, EventArgs e)
        {
            BeginInvoke((Action)(() =>
            {
                Close();
            }));
        }

        /// <summary>
        /// The worker thread outlives a form closed from its title bar: it is told to stop, and its
        /// events no longer reach the closed form.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _worker.TaskCompleted -= c_TaskCompleted;
            _worker.AllTasksCompleted -= c_AllTasksCompleted;
            _worker.Aborted -= c_Aborted;
            // Abort is called on every close, including a close after all tasks have completed.
            _worker.Abort();
            base.OnFormClosed(e);
        }

        private void step3CancelButton_Click(object sender, EventArgs e)
        {
            // Before completion, the button requests an abort and disables itself. The form then
            // closes through the Aborted handler, not here.
            if (!_done)
            {
                _worker.Abort();
                step3Text.Text = "Cancelling...";
                step3CancelButton.Enabled = false;
            }
            else
            {
                Close();
            }
        }

        private void step2BrowseButton_Click(object sender, EventArgs e)
        {
            ShowSaveFileDialog();
        }

        private void step2NextButton_Click(object sender, EventArgs e)
        {
            // The text box is read at this point, so a path typed after browsing overrides the
            // browse result.
            _filename = step2FileTextBox.Text;
            step2Panel.Visible = false;
            step3Panel.Visible = true;
            _workerThread.Start();
        }

        private void step2CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void step1NextButton_Click(object sender, EventArgs e)
        {
            step1Panel.Visible = false;
            if (_startedFromLime)
            {
                step3Panel.Visible = true;
                _workerThread.Start();       
            }
            else 
            {
                step2Panel.Visible = true;
            }
        }

        private void step1CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
