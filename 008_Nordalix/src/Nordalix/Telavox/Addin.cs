/*
 * Connects the add-in to Lime CRM and places phone calls through the Telavox API on the user's
 * behalf. OnConnection must run first, because it fills the shared application, logger, settings
 * and API fields that every other member reads; it then hands the rest of startup to a background
 * thread. Dial makes sure the API is authenticated before calling, first with credentials saved in
 * the Lime settings and then through a login dialog. The options tab created in OnBeforeConfigure
 * reports a confirmed logout back here, which clears both the API credentials and the stored ones.
 * Every failure is logged and shown to the user in a warning box instead of being rethrown.
 */
using Extensibility;
using Lime;
using Nordalix.Telavox;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Nordalix.Logger;
using Nordalix.Logger.Extensions;
using Telavox.Utils;

namespace Nordalix.Telavox
{
    /// <summary>
    /// The "main" entry point for the application addin, which is executed as soon as the application is loaded.
    /// Code written in this class can use the Lime Object Framework to work with data in the Lime CRM database.
    /// </summary>
    /// <guid>1B23F6E9-9638-485F-84E3-81C66FF46037</guid>
    /// <progId>LimeTelavox.Addin</progId>
    [ComVisible(true)]
    [Guid("1B23F6E9-9638-485F-84E3-81C66FF46037")]
    [ProgId("LimeTelavox.Addin")]
    public partial class Addin : IDTExtensibility2, IDialer
    {
        /// <summary>
        /// Default base address for the service; TelavoxSettings.ApiUrl returns it whenever no
        /// "ApiUrl" value is stored under the "TelavoxAddin" settings.
        /// </summary>
        internal const string ApiUrl = "https://builds.vendor.example/";
        private const string AddinTitle = "Telavox Integration";

        /// <summary>
        /// Null until OnConnection creates it, which is why every logging call uses the
        /// null-conditional operator.
        /// </summary>
        private ILogger _logger;
        private Application _application;
        private TelavoxApi _api;
        private TelavoxSettings _settings;

        #region Event handlers

        /// <summary>
        /// Function to add the tab of the plugin to the company app, needs to be named OnBeforeConfigure.
        /// </summary>
        /// <param name="pages"></param>
        /// <param name="cancel"></param>
        protected void OnBeforeConfigure(PropertyPages pages, ref bool cancel)
        {
            // Each call builds a new tab from the shared settings, so OnConnection must already
            // have run; the tab's logout event is routed to OnLogoutButtonPressed.
            TelavoxTab tab = new TelavoxTab(_settings)
            {
                LimeApplication = _application,
            };
            tab.LogoutConfirmed += OnLogoutButtonPressed;
            pages.Add(tab);
            _logger?.Log($"Added Telavox tab");
        }

        public void OnAddInsUpdate(ref Array custom)
        {
        }

        public void OnBeginShutdown(ref Array custom)
        {
        }

        public void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            try
            {
                // The host passes its application as object; the cast fails if it is not a Lime
                // Application, and the exception lands in the catch below. Setting
                // AddInInst.Object then exposes this instance to the host.
                _application = (Application)Application;
                ((dynamic)AddInInst).Object = this;
                _logger = ((ILoggerFactory)_application.LoggerFactory).CreateLogger("General", "TelaVoxAddin");
                LoggerHelper.HookDomainUnhandledExceptionLogging();

                _logger?.Log($"OnConnection: addin initializing");

                // Settings are created before the API, because the API is built from them.
                _settings = new TelavoxSettings(_application);
                _api = new TelavoxApi(_logger, _settings);

                // Show a Lime CRM splash message in the bottom of the application window while the addin
                // is loading.
                _application.SplashMessage("LimeTelavox.Addin");

                // We must not block the main thread for too long, so we use a
                // BackgroundWorker to do the time-consuming initialization stuff
                // in a parallel thread.
                var worker = new BackgroundWorker();
                // Startup runs on a thread-pool thread, so OnConnection returns before startup
                // finishes, and nothing here waits for it.
                worker.DoWork += (sender, args) =>
                {
                    Startup();
                };
                worker.RunWorkerAsync();
            }
            catch (Exception exception)
            {
                // The logger may still be null if the failure came before it was created;
                // AddinMessageBox.Show with a null caption shows the bare message, and with a null
                // application only traces it.
                _logger?.LogException(exception, "Error during OnConnection startup");
                AddinMessageBox.Show(_application, exception.Message, null, AddinMessageBox.MB_OK);
            }
        }

        public void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom)
        {
        }

        public void OnStartupComplete(ref Array custom)
        {
        }


        #endregion

        /// <summary>
        /// Logs in only when a non-empty password was stored; a stored username alone just prefills
        /// _api.Username and leaves the API unauthenticated.
        /// </summary>
        private void AttemptLoginUsingStoredCredentials()
        {
            var credentialStore = new CredentialStore();
            credentialStore.LoadCredentials(_application);

            if (!string.IsNullOrEmpty(credentialStore.Username))
                _api.Username = credentialStore.Username;
            if (!string.IsNullOrEmpty(credentialStore.Password))
            {
                _api.SetPassword(credentialStore.Password);

                _logger?.Log("Using username and password from credential store, attempting login.");
                DoLogin();
            }
        }

        private void DoLogin()
        {
            try
            {
                // Wait blocks the calling thread; a fault inside the task surfaces as an
                // AggregateException, whose inner messages are joined line by line, while a
                // TelavoxApiException thrown before the task exists is caught directly.
                _api.Login().Wait();
            }
            catch (TelavoxApiException e)
            {
                _logger?.LogException(e);
                AddinMessageBox.Show(_application,
                    e.Message,
                    AddinTitle,
                    AddinMessageBox.MB_ICONWARNING);
            }
            catch (AggregateException ex)
            {
                _logger?.LogException(ex);
                var message = ExceptionExtensions.ConcatInnerExceptionMessages(ex);
                AddinMessageBox.Show(_application, message, AddinTitle, AddinMessageBox.MB_ICONWARNING);
            }
            catch (Exception e)
            {
                _logger?.LogException(e, "Unknown error during login.");
                AddinMessageBox.Show(_application,
                    "Unexpected error, check your network connection:\n\n" + ExceptionExtensions.ConcatInnerExceptionMessages(e),
                    AddinTitle,
                    AddinMessageBox.MB_ICONWARNING);
            }
        }

        /// <summary>
        /// Returns false on any result other than OK, leaving the API credentials unchanged;
        /// otherwise it saves the username, and the password only if the user chose to remember it.
        /// </summary>
        private bool ShowLoginDialog()
        {
            var form = new LoginForm()
            {
                LimeApplication = this._application,
                Username = _api.Username,
            };
            if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return false;

            var credentialStore = new CredentialStore()
            {
                Username = form.Username,
                Password = form.RememberCredentials ? form.Password : string.Empty,
            };
            credentialStore.StoreCredentials(_application);

            _api.Username = form.Username;
            _api.SetPassword(form.Password);
            return true;
        }

        /// <summary>
        /// Raised only after the user answers Yes in the tab's confirmation box; it clears the
        /// credentials locally and in storage but makes no call to the API.
        /// </summary>
        protected void OnLogoutButtonPressed(object sender, EventArgs e)
        {
            _api.Username = null;
            _api.SetPassword(null);

            new CredentialStore() { Username = string.Empty, Password = string.Empty }.StoreCredentials(_application);

            _logger?.Log("Logout button in pane pressed");
        }

        #region IDialer methods

        public void Dial(string number)
        {
            // The number itself is not written to the log.
            _logger?.Log($"Dialing number");

            // Tries stored credentials first, then keeps showing the login dialog until the API
            // reports authenticated or the user cancels, in which case no call is made.
            while (!_api.IsAuthenticated())
            {
                _logger?.Log($"Dial: not authenticated, performing login.");
                AttemptLoginUsingStoredCredentials();
                while (!_api.IsAuthenticated())
                {
                    _logger?.Log($"Dial: not authenticated, showing login dialog.");
                    if (!ShowLoginDialog())
                    {
                        _logger?.Log($"Dial: login canceled");
                        return;
                    }
                    DoLogin();
                }
            }

            try
            {
                // Dial errors are reported the same way as in DoLogin, and each catch returns
                // early, so "Dial: done" is logged only after a successful call.
                _api.Dial(number, true).Wait();
            }
            catch (TelavoxApiException e)
            {
                _logger?.LogException(e);
                AddinMessageBox.Show(_application,
                    e.Message,
                    AddinTitle,
                    AddinMessageBox.MB_ICONWARNING);
                return;
            }
            catch (AggregateException ex)
            {
                _logger?.LogException(ex);
                var message = ExceptionExtensions.ConcatInnerExceptionMessages(ex);
                AddinMessageBox.Show(_application, message, AddinTitle, AddinMessageBox.MB_ICONWARNING);
                return;
            }
            catch (Exception e)
            {
                _logger?.LogException(e, "Unexpected exception");
                AddinMessageBox.Show(_application,
                    "Unexpected error, check your network connection:\n\n" + ExceptionExtensions.ConcatInnerExceptionMessages(e),
                    AddinTitle,
                    AddinMessageBox.MB_ICONWARNING);
                return;
            }
            _logger?.Log($"Dial: done");
        }

        #endregion
    }
}
