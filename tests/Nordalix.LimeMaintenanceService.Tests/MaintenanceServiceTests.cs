/*
 * Tests the maintenance service's installer checks and its named-pipe message handling. The checks
 * are called directly with built inputs: argument filtering, signature rules, reading a bundle's
 * engine version, rewriting an environment block, and the installed-module folder check. The last
 * two tests call the non-public OnStart through reflection and send an XML-serialized Message over
 * the service pipe. They then poll the log file written by the logger factory until the expected
 * line appears, and stop the service through OnStop. Some tests use Mono's file-based event log
 * and the Unix mkfifo command.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Nordalix.LimeMaintenanceService;
using Nordalix.LimeMaintenanceService.MessageHandlers;
using Nordalix.LimeMaintenanceService.Messaging;
using Nordalix.Logger;
using Xunit;

// The logger factory keeps one log folder per process and the service one pipe, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nordalix.LimeMaintenanceService.Tests
{
	public class MaintenanceServiceTests
	{
		/// <summary>
		/// Each call gives a new, empty folder under the temp path, so tests do not share files or
		/// logs.
		/// </summary>
		static string NewFolder()
		{
			var folder = Path.Combine(Path.GetTempPath(), "LimeMaintenanceServiceTests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void InstallerArguments_PassesAllowedSwitches_DropsTheRest_AndAddsNoRestart()
		{
			// Mono keeps its own event log in files under this folder.
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + NewFolder());

			// /log x.txt is dropped, /QUIET and LaunchLime=1 pass through unchanged, and
			// /norestart is added at the end because none was given.
			Assert.Equal("/QUIET LaunchLime=1 /norestart",
				RunNordalixExecutable.InstallerArguments("/QUIET /log x.txt LaunchLime=1", null));
			// A NoRestart switch in a different case still counts, so it is kept as written and
			// not added a second time.
			Assert.Equal("/passive /NoRestart", RunNordalixExecutable.InstallerArguments("/passive /NoRestart", null));

			// The dropped switches are reported as the newest warning in the Application event
			// log, with instance id 1003.
			var warning = new EventLog("Application").Entries.Cast<EventLogEntry>().Last();
			Assert.Equal(1003, warning.InstanceId);
			Assert.Equal(EventLogEntryType.Warning, warning.EntryType);
			Assert.Equal("Requested installer arguments that were not passed on: /log x.txt", warning.Message.Trim());
		}

		[Fact]
		public void InstallerArguments_WithoutUnattendedSwitch_Throws()
		{
			// Without an unattended switch such as /quiet or /passive, or with no arguments at
			// all, no installer command line is built.
			Assert.Throws<ArgumentException>(() => RunNordalixExecutable.InstallerArguments("/norestart /repair", null));
			Assert.Throws<ArgumentException>(() => RunNordalixExecutable.InstallerArguments(null, null));
		}

		[Fact]
		public void MayRun_RefusesMissingOrUntrustedSignatureAndMissingSigner()
		{
			// MayRun explains each refusal through reason, and each case fails on a different
			// check: no SignatureInfo, an untrusted one, and a trusted one with no signer.
			Assert.False(RunNordalixExecutable.MayRun(true, null, DateTime.UtcNow, out var reason));
			Assert.Equal("no signature information", reason);

			var revoked = new SignatureInfo { Trusted = false, TrustResult = 0x800B010C };
			// The trust result is repeated in the reason as eight hex digits.
			Assert.False(RunNordalixExecutable.MayRun(true, revoked, DateTime.UtcNow, out reason));
			Assert.Equal("the signature is not trusted (WinVerifyTrust 0x800B010C)", reason);

			var unsigned = new SignatureInfo { Trusted = true };
			Assert.False(RunNordalixExecutable.MayRun(true, unsigned, DateTime.UtcNow, out reason));
			Assert.Equal("the signer (none) is not Lime", reason);
		}

		[Fact]
		public void SignedRecently_CountsOnlyTimestampsOfTheLast30Days()
		{
			var now = new DateTime(2026, 6, 30, 12, 0, 0, DateTimeKind.Utc);
			// A timestamp exactly 30 days back still counts and 31 days back does not. The reason
			// then starts with the signing date, and a missing timestamp gets its own reason.
			Assert.True(new SignatureInfo { TimestampUtc = now.AddDays(-30) }.SignedRecently(now, out _));
			Assert.False(new SignatureInfo { TimestampUtc = now.AddDays(-31) }.SignedRecently(now, out var reason));
			Assert.StartsWith("signed 2026-05-30", reason);
			Assert.False(new SignatureInfo().SignedRecently(now, out reason));
			Assert.Equal("the signature has no timestamp", reason);
		}

		// A PE file whose .wixburn section points at a stub that holds the given engine version.
		static byte[] BurnBundleBytes(string engineVersion)
		{
			var bytes = new byte[512];
			bytes[0] = (byte)'M';
			bytes[1] = (byte)'Z';
			// The field at offset 60 points at the header at 64. The section count sits 6 bytes
			// into that header, and with no optional header the section table begins 24 bytes in.
			BitConverter.GetBytes(64).CopyTo(bytes, 60);
			BitConverter.GetBytes(0x00004550u).CopyTo(bytes, 64);
			BitConverter.GetBytes((ushort)1).CopyTo(bytes, 64 + 6);
			var section = 64 + 24;
			Encoding.ASCII.GetBytes(".wixburn").CopyTo(bytes, section);
			// Offset 20 of a section header is its raw-data pointer, so the section's data starts
			// at byte 200.
			BitConverter.GetBytes(200u).CopyTo(bytes, section + 20);
			BitConverter.GetBytes(0x00F14300u).CopyTo(bytes, 200);
			BitConverter.GetBytes(400u).CopyTo(bytes, 200 + 24);
			Encoding.ASCII.GetBytes(engineVersion).CopyTo(bytes, 300);
			return bytes;
		}

		[Fact]
		public void BurnBundle_ReadsEngineVersion_AndRejectsFilesThatAreNoBundle()
		{
			var folder = NewFolder();
			var bundle = Path.Combine(folder, "setup.exe");
			File.WriteAllBytes(bundle, BurnBundleBytes("3.14.1.8722"));
			// The version string becomes a four-part Version, while a text file fails and leaves
			// version null.
			Assert.True(BurnBundle.TryGetEngineVersion(bundle, out var version));
			Assert.Equal(new Version(3, 14, 1, 8722), version);

			var text = Path.Combine(folder, "readme.txt");
			File.WriteAllText(text, "not a bundle");
			Assert.False(BurnBundle.TryGetEngineVersion(text, out version));
			Assert.Null(version);
		}

		[Fact]
		public void ReplaceEnvironmentVariables_ReplacesNamesIgnoringCase_AndKeepsTheRest()
		{
			// The block holds UTF-16 name=value strings, each ended by a NUL, with an empty string
			// closing the block; it includes an =C: entry whose name begins with =.
			var block = Marshal.StringToHGlobalUni("A=1\0temp=C:\\Users\\x\0=C:=C:\\\0\0");
			var replaced = InstallerStaging.ReplaceEnvironmentVariables(block, new Dictionary<string, string> { ["TEMP"] = "C:\\Service\\Temp" });
			try
			{
				var variables = new List<string>();
				// Walks the returned block string by string, moving (length + 1) × 2 bytes each
				// time until the empty closing string.
				for (var offset = 0; ;)
				{
					var variable = Marshal.PtrToStringUni(IntPtr.Add(replaced, offset));
					if (variable.Length == 0) break;
					variables.Add(variable);
					offset += (variable.Length + 1) * 2;
				}
				// temp matches TEMP regardless of case and is replaced under the dictionary's
				// spelling, and the result lists it after the entries that were kept.
				Assert.Equal(new[] { "A=1", "=C:=C:\\", "TEMP=C:\\Service\\Temp" }, variables);
			}
			finally
			{
				// Both the input block and the returned block are unmanaged memory, so both are
				// freed here.
				Marshal.FreeHGlobal(block);
				Marshal.FreeHGlobal(replaced);
			}
		}

		[Fact]
		public void IsInstalledModule_RefusesFileOutsideTheGivenFolders()
		{
			var file = Path.Combine(NewFolder(), "setup.exe");
			File.WriteAllText(file, "x");
			// An absolute folder that does not contain the file does not accept it, and neither
			// does a relative path.
			Assert.False(InstalledModules.IsInstalledModule(file, new[] { @"C:\Program Files\Lime", "relative" }, out var reason));
			Assert.Equal(file + " is not inside the folder of an installed Lime product", reason);
		}

		[Fact]
		public void StartedService_HandsReceivedMessageToTheHandler()
		{
			var logFolder = NewFolder();
			// The service logs through the factory, so pointing the factory at this folder first
			// puts Nordalix.log where the test reads it.
			new LoggerFactoryClass().Init(null, logFolder, "test");
			var service = new MaintenanceService();
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			// OnStart and OnStop are non-public, so reflection calls them directly without a
			// service host.
			service.GetType().GetMethod("OnStart", flags).Invoke(service, new object[] { new string[0] });
			try
			{
				var missing = Path.Combine(logFolder, "missing-setup.exe");
				using (var pipe = new NamedPipeClientStream(".", MaintenanceService.PipeName, PipeDirection.Out))
				{
					// Connect gives up after 5 seconds if the service has not opened its pipe.
					pipe.Connect(5000);
					new XmlSerializer(typeof(Message)).Serialize(pipe, new Message
					{
						Command = ServiceCommand.RunNordalixExecutable,
						Arguments = new[] { missing, "/quiet", "1" }
					});
				}
				var log = Path.Combine(logFolder, "Nordalix.log");
				// Polls up to 100 times at 50 ms, about 5 seconds, because the handler logs after
				// the message arrives on the service side.
				for (var i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("Executable not found")); i++)
					Thread.Sleep(50);
				Assert.Contains("Executable not found: " + missing, File.ReadAllText(log));
			}
			finally
			{
				// Stopping in finally releases the pipe for the next test even when an assertion
				// fails.
				service.GetType().GetMethod("OnStop", flags).Invoke(service, null);
			}
		}

		[Fact]
		public void StoppedService_WaitsForTheMessageBeingHandled_ThenStops()
		{
			var logFolder = NewFolder();
			new LoggerFactoryClass().Init(null, logFolder, "test");
			// Staging makes Run and Temp beside the service; Mono can't read the owner of ones left from earlier.
			foreach (var staging in new[] { "Run", "Temp" })
			{
				var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, staging);
				if (Directory.Exists(path))
					Directory.Delete(path, true);
			}
			// The installer is a FIFO: staging's copy of it waits until it is written, so the handler is busy till then.
			var installer = Path.Combine(logFolder, "setup.exe");
			Process.Start("mkfifo", installer).WaitForExit();
			var service = new MaintenanceService();
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			service.GetType().GetMethod("OnStart", flags).Invoke(service, new object[] { new string[0] });
			using (var pipe = new NamedPipeClientStream(".", MaintenanceService.PipeName, PipeDirection.Out))
			{
				pipe.Connect(5000);
				new XmlSerializer(typeof(Message)).Serialize(pipe, new Message
				{
					Command = ServiceCommand.RunNordalixExecutable,
					Arguments = new[] { installer, "/quiet", "1" }
				});
			}
			var log = Path.Combine(logFolder, "Nordalix.log");
			// Waiting for the Installed module line means handling has reached staging before
			// OnStop is called.
			for (var i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains("Installed module")); i++)
				Thread.Sleep(50);

			// OnStop runs on its own task, so the test can check that it is still blocked one
			// second later.
			var stop = Task.Run(() => service.GetType().GetMethod("OnStop", flags).Invoke(service, null));
			Assert.False(stop.Wait(1000));
			// Written by another process: Mono refuses a writer of its own while staging holds the file with FileShare.Read.
			Process.Start("sh", "-c \"echo MZ > " + installer + "\"").WaitForExit();
			// Once the FIFO is written the copy can finish, the handler returns, and OnStop has 10
			// seconds to complete.
			Assert.True(stop.Wait(10000));
			var text = File.ReadAllText(log);
			// Copied must come before Stopped, which shows the stop waited for the handler; a
			// missing Copied line gives -1 and falls outside the range.
			Assert.InRange(text.IndexOf("Copied " + installer), 0, text.IndexOf("Stopped"));
		}
	}
}
