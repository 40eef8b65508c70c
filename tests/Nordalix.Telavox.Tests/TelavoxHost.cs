using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Extensibility;
using Lime;

namespace Nordalix.Telavox.Tests
{
    /// <summary>
    /// The telephony stand-in on a free loopback port, with the user anna / telavox1.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public ServerFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            Server = new TelephonyServer.TelephonyServer(Url, new Dictionary<string, string> { { "anna", "telavox1" } }, null);
            Server.Start();
        }

        public string Url { get; }
        public TelephonyServer.TelephonyServer Server { get; }

        public void Dispose() => Server.Dispose();
    }

    /// <summary>
    /// Plays the host as examples/TelavoxDial does: a host database file whose ApiUrl setting points at the
    /// stand-in server, the add-in connected, and its options tab once its startup has run.
    /// </summary>
    public sealed class TelavoxHost
    {
        public TelavoxHost(string apiUrl)
        {
            DatabaseFile = Path.Combine(Path.GetTempPath(), "telavox-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(DatabaseFile, "<database locale=\"en-us\"><user id=\"1\" name=\"Anna Berg\" username=\"anna\" /><settings>" +
                $"<setting path=\"User\\TelavoxAddin\" key=\"ApiUrl\" type=\"String\">{apiUrl}</setting></settings></database>");
            Application = new Lime.Application(DatabaseFile);
            var addInInst = new AddIn();
            Array custom = new object[0];
            new Addin().OnConnection(Application, ext_ConnectMode.ext_cm_Startup, addInInst, ref custom);
            Dialer = (IDialer)addInInst.Object;

            for (int i = 0; i < 200 && Tab == null; i++)
            {
                Tab = Application.Configure().Cast<TelavoxTab>().FirstOrDefault();
                if (Tab == null)
                    Thread.Sleep(50);
            }
        }

        public string DatabaseFile { get; }
        public Lime.Application Application { get; }
        public IDialer Dialer { get; }
        public TelavoxTab Tab { get; }
        public int LoginFormsShown { get; private set; }

        /// <summary>
        /// Answers the login forms the add-in shows, in place of the user: the first with the given answer (null
        /// cancels), and any later one with Cancel.
        /// </summary>
        public IDisposable AnswerLoginForm(string username, string password, bool remember)
        {
            var answered = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                var form = System.Windows.Forms.Application.OpenForms.OfType<LoginForm>().FirstOrDefault(f => f.Visible && !answered.Contains(f));
                if (form == null)
                    return;
                answered.Add(form);
                LoginFormsShown++;
                if (username == null || LoginFormsShown > 1)
                {
                    ((Button)form.CancelButton).PerformClick();
                    return;
                }
                form.Controls["UsernameBox"].Text = username;
                form.Controls["PasswordBox"].Text = password;
                ((CheckBox)form.Controls["RememberBox"]).Checked = remember;
                ((Button)form.AcceptButton).PerformClick();
            };
            timer.Start();
            return timer;
        }
    }
}
