// Stand-in for the Telavox telephony service: starts TelephonyServer with the settings of
// TelephonyServer.exe.config (Prefix, Users, DialLog) and serves until the process is ended.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;

namespace TelephonyServer
{
	static class Program
	{
		static void Main()
		{
			var settings = ConfigurationManager.AppSettings;
			var users = new Dictionary<string, string>();
			foreach (var entry in (settings["Users"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = entry.IndexOf('=');
				if (eq > 0)
					users[entry.Substring(0, eq).Trim()] = entry.Substring(eq + 1);
			}
			var prefix = settings["Prefix"] ?? "http://127.0.0.1:5089/";
			// A relative dial log lies next to the program.
			var dialLog = string.IsNullOrEmpty(settings["DialLog"]) ? null : System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, settings["DialLog"]);

			var server = new TelephonyServer(prefix, users, dialLog);
			server.Start();
			Console.WriteLine("[telephony] listening on {0}, {1} user(s), dials recorded in {2}", prefix, users.Count, dialLog ?? "(memory)");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
