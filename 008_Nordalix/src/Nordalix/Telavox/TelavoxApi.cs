using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Nordalix.Logger;
using Telavox.Utils;

namespace Nordalix.Telavox
{
    /// <summary>
    /// Client of the Telavox service: logs in with user name and password, keeps the session token and places calls.
    /// The service address is TelavoxSettings.ApiUrl. Callers block on the returned tasks from the UI thread, so no
    /// continuation may need that thread (every await uses ConfigureAwait(false)).
    /// </summary>
    public class TelavoxApi
    {
        #region Private fields

        private readonly ILogger _logger;
        private readonly TelavoxSettings _settings;
        private string _password;
        private string _token;

        #endregion

        public TelavoxApi(ILogger logger, TelavoxSettings settings)
        {
            _logger = logger;
            _settings = settings;
        }

        #region Properties

        /// <summary>
        /// User name for the Telavox service.
        /// </summary>
        public string Username { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the password for the next login. The current session ends, so null logs out.
        /// </summary>
        public void SetPassword(string password)
        {
            _password = password;
            _token = null;
        }

        /// <summary>
        /// True while a session token from the last login is held; asks nothing of the service.
        /// </summary>
        public bool IsAuthenticated()
        {
            return _token != null;
        }

        /// <summary>
        /// Logs in with Username and the password set, and keeps the session token.
        /// </summary>
        public async Task Login()
        {
            _token = null;
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(_password))
                throw new TelavoxApiException("Enter your Telavox user name and password.");

            var token = await PostAsync("login", new Dictionary<string, string>
            {
                { "username", Username },
                { "password", _password },
            }).ConfigureAwait(false);
            _token = token.Trim();
            _logger?.Log($"Logged in to Telavox as {Username}");
        }

        /// <summary>
        /// Places a call to the number from the user's phone, or from the mobile app when UseMobileCallouts is set.
        /// </summary>
        public async Task Dial(string number, bool autoAnswer)
        {
            if (!IsAuthenticated())
                throw new TelavoxApiException("Not logged in to Telavox.");

            await PostAsync("dial", new Dictionary<string, string>
            {
                { "number", number },
                { "autoanswer", autoAnswer ? "true" : "false" },
                { "mobile", _settings.UseMobileCallouts ? "true" : "false" },
            }).ConfigureAwait(false);
            _logger?.Log($"Dialed {number}");
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Posts the fields as a form, with the session token when there is one, and returns the answer's text.
        /// An answer of 401 ends the session.
        /// </summary>
        private async Task<string> PostAsync(string path, Dictionary<string, string> fields)
        {
            var baseAddress = _settings.ApiUrl;
            using (var client = new HttpClient { BaseAddress = new Uri(baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/") })
            using (var request = new HttpRequestMessage(HttpMethod.Post, path) { Content = new FormUrlEncodedContent(fields) })
            {
                if (_token != null)
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _token);

                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        _token = null;
                        throw new TelavoxApiException(text);
                    }
                    if (!response.IsSuccessStatusCode)
                        throw new TelavoxApiException($"Telavox answered {(int)response.StatusCode} {response.ReasonPhrase}: {text}");
                    return text;
                }
            }
        }

        #endregion
    }
}
