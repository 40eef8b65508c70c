/*
 * Tests for the setup diagnostics tool, run end to end and as unit tests. Each test instance gets
 * its own temporary folder holding a bundle log and a package log, and its own error-tracking
 * receiver on a free loopback port, which Dispose stops. RunDiagnostics starts a copy of the tool
 * under mono, configured to send to that receiver, so the command-line tests judge the tool by
 * what lands in the received folder. The other tests call BundleLogFacts.Read and
 * Attachment.FromFile in process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace Diagnostics.Tests
{
	public class DiagnosticsTests : IDisposable
	{
		/// <summary>
		/// Each fact that ReadTakesTheFactsOfTheBundleLog expects comes from one of these lines.
		/// The Burn version and Windows build come from i001, the command line and passive UI mode
		/// from i009, and the previous version from i102. The failed package and result come from
		/// the i319 line whose result is not 0x0, and the first error is the text after the e000
		/// prefix.
		/// </summary>
		const string BundleLog =
			"[0A38:0B3C][2026-12-14T10:00:00]i001: Burn v3.14.1.8722, Windows v10.0 (Build 19045: Service Pack 0), path: C:\\Temp\\Setup.exe\r\n" +
			"[0A38:0B3C][2026-12-14T10:00:00]i009: Command Line: '-passive -burn.log.append C:\\Temp\\Setup_X.log'\r\n" +
			"[0A38:0B3C][2026-12-14T10:00:01]i102: Detected related bundle: {8A1B2C3D-0000-0000-0000-000000000001}, type: Upgrade, scope: PerMachine, version: 1.2.3.4, operation: MajorUpgrade\r\n" +
			"[0A38:0B3C][2026-12-14T10:00:04]i319: Applied execute package: LimeRuntime, result: 0x0, restart: None\r\n" +
			"[0A38:0B3C][2026-12-14T10:00:05]e000: Error 0x80070643: Failed to install MSI package.\r\n" +
			"[0A38:0B3C][2026-12-14T10:00:05]i319: Applied execute package: LimePkg, result: 0x80070643, restart: None\r\n";

		/// <summary>
		/// A fresh GUID folder per instance keeps the receiver output and the logs of parallel or
		/// repeated runs apart.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "DiagnosticsTests", Guid.NewGuid().ToString("N"));
		readonly string received, bundleLog;
		readonly ErrorTrackingReceiver.Receiver receiver;
		readonly string apiUrl;

		public DiagnosticsTests()
		{
			received = Path.Combine(folder, "received");
			bundleLog = Path.Combine(folder, "bundle", "Setup_X.log");
			Directory.CreateDirectory(Path.GetDirectoryName(bundleLog));
			File.WriteAllText(bundleLog, BundleLog);
			File.WriteAllText(Path.Combine(folder, "bundle", "Setup_X_001_Pkg.log"), "MSI (s): Product: Lime -- Installation failed.\r\n");

			// Port 0 makes the system pick a free port. The probe is stopped again so the receiver
			// can bind that same port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			apiUrl = $"http://127.0.0.1:{port}/api/4/";
			receiver = new ErrorTrackingReceiver.Receiver($"http://127.0.0.1:{port}/", "testkey", received);
			receiver.Start();
		}

		public void Dispose()
		{
			receiver.Stop();
		}

		// Runs Diagnostics.exe as the setup bundle does, from a copy whose config points at the receiver.
		void RunDiagnostics(params string[] args)
		{
			string app = Path.Combine(folder, "app");
			Directory.CreateDirectory(app);
			// The assembly that defines BundleLogFacts is copied under the name the setup bundle
			// runs. Its config is written beside it, with SentryApiUrl and SentryPublicKey
			// pointing at this instance's receiver and key.
			File.Copy(typeof(BundleLogFacts).Assembly.Location, Path.Combine(app, "Diagnostics.exe"), true);
			File.WriteAllText(Path.Combine(app, "Diagnostics.exe.config"),
				$"<configuration><appSettings><add key=\"SentryApiUrl\" value=\"{apiUrl}\" /><add key=\"SentryPublicKey\" value=\"testkey\" /></appSettings></configuration>");
			// Every argument is wrapped in quotes, so an empty path still reaches the tool as an
			// argument of its own instead of vanishing.
			var start = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(app, "Diagnostics.exe") }.Concat(args).Select(a => "\"" + a + "\"")))
			{
				UseShellExecute = false,
				WorkingDirectory = folder,
			};
			using(var process = Process.Start(start))
			{
				// The wait is bounded at 60 seconds, so a tool that hangs fails the test instead
				// of blocking the run.
				Assert.True(process.WaitForExit(60000), "Diagnostics.exe did not end");
			}
		}

		[Fact]
		public void SendLeavesTheEventAndAttachmentsAtTheReceiver()
		{
			RunDiagnostics("send", bundleLog, "app@1.2.3", "5");

			// Assert.Single fails unless exactly one event folder arrived, so a duplicate send is
			// caught as well.
			string eventFolder = Assert.Single(Directory.GetDirectories(received));
			string json = File.ReadAllText(Path.Combine(eventFolder, "event.json"));
			Assert.Contains("\"release\": \"app@1.2.3\"", json);
			Assert.Contains("\"action\": \"install\"", json);
			Assert.Contains("\"failed_package\": \"LimePkg\"", json);
			Assert.Contains("\"result\": \"0x80070643\"", json);
			// Only the bundle log is named on the command line, yet the package log lying beside
			// it must arrive too.
			Assert.Equal(new[] { "Setup_X.log", "Setup_X_001_Pkg.log" }, Directory.GetFiles(Path.Combine(eventFolder, "attachments")).Select(Path.GetFileName).OrderBy(n => n));
			// The small bundle log must arrive byte for byte, with no truncation note added.
			Assert.Equal(BundleLog, File.ReadAllText(Path.Combine(eventFolder, "attachments", "Setup_X.log")));
		}

		[Theory]
		[InlineData("collect", "5")]
		[InlineData("send", "3")]
		[InlineData("send", "5", true)]
		public void NothingIsReportedForOtherCommandsUninstallOrNoPath(string function, string action, bool emptyPath = false)
		{
			RunDiagnostics(function, emptyPath ? "" : bundleLog, "app@1.2.3", action);

			// The received folder may not exist at all when nothing was sent, so its absence
			// counts as a pass.
			Assert.False(Directory.Exists(received) && Directory.EnumerateFileSystemEntries(received).Any(), "an event arrived");
			// This also checks that no SetupDiagnostics log was written anywhere under the test
			// folder for these cases.
			Assert.Empty(Directory.GetFiles(folder, "SetupDiagnostics-*.log", SearchOption.AllDirectories));
		}

		[Fact]
		public void ReadTakesTheFactsOfTheBundleLog()
		{
			var facts = BundleLogFacts.Read(bundleLog);

			Assert.Equal("LimePkg", facts.FailedPackage);
			Assert.Equal("0x80070643", facts.Result);
			Assert.Equal("Error 0x80070643: Failed to install MSI package.", facts.FirstError);
			Assert.Equal("-passive -burn.log.append C:\\Temp\\Setup_X.log", facts.CommandLine);
			Assert.Equal("passive", facts.UiMode);
			Assert.Equal("1.2.3.4", facts.PreviousVersion);
			Assert.Equal("3.14.1.8722", facts.BurnVersion);
			Assert.Equal("19045", facts.WindowsBuild);
		}

		[Fact]
		public void LargeAttachmentKeepsOnlyItsTail()
		{
			string path = Path.Combine(folder, "big.log");
			// The content is 3000 bytes cycling through a to z, so a wrong offset in the kept tail
			// would show as different bytes.
			byte[] content = Enumerable.Range(0, 3000).Select(i => (byte)('a' + i % 26)).ToArray();
			File.WriteAllBytes(path, content);

			// A limit of 1024 keeps bytes 1976 to 2999 (3000 - 1024 = 1976), preceded by the UTF-8
			// note built below. A limit of 0 returns the file unchanged.
			byte[] tail = Attachment.FromFile(path, "big", 1024).Read();
			byte[] whole = Attachment.FromFile(path, "big", 0).Read();

			string note = $"[LimeSetupDiagnostics: only the last 1024 of 3000 bytes of {path}]\r\n";
			Assert.Equal(Encoding.UTF8.GetBytes(note).Concat(content.Skip(3000 - 1024)), tail);
			Assert.Equal(content, whole);
		}
	}
}
