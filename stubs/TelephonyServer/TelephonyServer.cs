// Stand-in for the Telavox telephony service, which can't be had here. It listens over HTTP on a
// loopback prefix and answers the add-in's two calls:
//   POST login  (form: username, password)            -> 200 with a new session token, 401 for wrong credentials
//   POST dial   (form: number, autoanswer, mobile;
//                header Authorization: Bearer token)    -> 200 and the dial is recorded, 401 without a valid token
// Each dial is kept in Dials and written as one line to the dial log file and to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace TelephonyServer
{
	public class DialRecord
	{
		public DateTime Time { get; set; }
		public string User { get; set; }
		public string Number { get; set; }
		public bool AutoAnswer { get; set; }
		public bool Mobile { get; set; }

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-ddTHH:mm:ss} user={1} number={2} autoanswer={3} mobile={4}",
			Time, User, Number, AutoAnswer ? "true" : "false", Mobile ? "true" : "false");
	}

	public class TelephonyServer : IDisposable
	{
		readonly HttpListener m_pListener = new HttpListener();
		readonly IDictionary<string, string> m_pUsers;
		readonly Dictionary<string, string> m_pTokens = new Dictionary<string, string>();
		readonly string m_sDialLog;
		Thread m_pThread;

		/// <param name="prefix">Loopback address to listen on, e.g. http://127.0.0.1:5089/</param>
		/// <param name="users">User names and their passwords.</param>
		/// <param name="dialLog">File each dial is appended to; null records in memory only.</param>
		public TelephonyServer(string prefix, IDictionary<string, string> users, string dialLog)
		{
			m_pListener.Prefixes.Add(prefix);
			m_pUsers = users;
			m_sDialLog = dialLog;
		}

		public List<DialRecord> Dials { get; } = new List<DialRecord>();

		public void Start()
		{
			m_pListener.Start();
			m_pThread = new Thread(Serve) { IsBackground = true, Name = "TelephonyServer" };
			m_pThread.Start();
		}

		public void Dispose()
		{
			m_pListener.Close();
		}

		void Serve()
		{
			while (m_pListener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = m_pListener.GetContext();
				}
				catch (Exception) when (!m_pListener.IsListening)
				{
					return;
				}
				catch (HttpListenerException)
				{
					continue;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("[telephony] " + e.Message);
					Reply(context.Response, 500, e.Message);
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			var request = context.Request;
			var path = request.Url.AbsolutePath.Trim('/');
			if (request.HttpMethod != "POST")
			{
				Reply(context.Response, 405, "Only POST is answered.");
				return;
			}
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			var form = ParseForm(body);

			switch (path)
			{
				case "login":
					Login(context.Response, Field(form, "username"), Field(form, "password"));
					break;
				case "dial":
					Dial(context.Response, request.Headers["Authorization"], form);
					break;
				default:
					Reply(context.Response, 404, "No such call: " + path);
					break;
			}
		}

		void Login(HttpListenerResponse response, string username, string password)
		{
			if (username.Length == 0 || !m_pUsers.TryGetValue(username, out var expected) || expected != password)
			{
				Console.WriteLine("[telephony] login refused for '{0}'", username);
				Reply(response, 401, "Wrong user name or password.");
				return;
			}
			var token = Guid.NewGuid().ToString("N");
			lock (m_pTokens)
				m_pTokens[token] = username;
			Console.WriteLine("[telephony] login {0}", username);
			Reply(response, 200, token);
		}

		void Dial(HttpListenerResponse response, string authorization, Dictionary<string, string> form)
		{
			const string scheme = "Bearer ";
			string user = null;
			if (authorization != null && authorization.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
				lock (m_pTokens)
					m_pTokens.TryGetValue(authorization.Substring(scheme.Length).Trim(), out user);
			if (user == null)
			{
				Console.WriteLine("[telephony] dial refused: no valid session");
				Reply(response, 401, "Not logged in, or the session has ended.");
				return;
			}
			var number = Field(form, "number");
			if (number.Length == 0)
			{
				Reply(response, 400, "No number to call.");
				return;
			}

			var dial = new DialRecord
			{
				Time = DateTime.Now,
				User = user,
				Number = number,
				AutoAnswer = Field(form, "autoanswer") == "true",
				Mobile = Field(form, "mobile") == "true",
			};
			lock (Dials)
			{
				Dials.Add(dial);
				if (m_sDialLog != null)
					File.AppendAllText(m_sDialLog, dial + Environment.NewLine);
			}
			Console.WriteLine("[telephony] dial " + dial);
			Reply(response, 200, "Calling " + number);
		}

		static string Field(Dictionary<string, string> form, string name) => form.TryGetValue(name, out var value) ? value : "";

		static Dictionary<string, string> ParseForm(string body)
		{
			var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
				form[Decode(name)] = Decode(value);
			}
			return form;
		}

		static string Decode(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));

		static void Reply(HttpListenerResponse response, int status, string text)
		{
			var bytes = Encoding.UTF8.GetBytes(text);
			response.StatusCode = status;
			response.ContentType = "text/plain; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
