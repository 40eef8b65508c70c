/*
 * Collects the logs of a failed setup run and reports them to Sentry as one error event with
 * attachments. Main reads facts from the Burn bundle log through BundleLogFacts and gathers
 * Attachment objects for that log's siblings and for other setup logs written since the run began.
 * It then builds the event JSON by hand, posts it, and uploads the attachments against the same
 * event id. Attachments hold only a path or text until the upload streams them, so file reads
 * happen last and one unreadable file is skipped on its own. When any step throws, a plain-text
 * record of the attempt goes to the first folder that accepts it.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Text.RegularExpressions;

namespace Diagnostics
{
	class Program
	{
		/// <summary>
		/// Burn's numeric bundle actions, indexed by number: EventJson turns an action argument of
		/// "5" into "install", while a number outside 0..9 or non-numeric text passes through
		/// unchanged.
		/// </summary>
		static readonly string[] bundleActions = new[] { "unknown", "help", "layout", "uninstall", "cache", "install", "modify", "repair", "updatereplace", "updatereplaceembedded" };

		/// <summary>
		/// Base for the whole-second Unix timestamp in the Sentry auth header.
		/// </summary>
		static readonly DateTime unixEpoch = new DateTime(1970, 1, 1);

		// Large logs can run to hundreds of MB; only the tail matters for diagnosing a failure.
		const int TailBytes = 1024 * 1024;

		// A broken installer tends to spray logs everywhere; never attach more than this many
		// from any one folder, newest first.
		const int MaxFilesPerFolder = 10;

		// The error-tracking endpoint (up to the project number) and its public key, from
		// Diagnostics.exe.config.
		static readonly string sentryApiUrl = ConfigurationManager.AppSettings["SentryApiUrl"] ?? "https://sentry.example/api/4/";
		static readonly string sentryKey = ConfigurationManager.AppSettings["SentryPublicKey"] ?? "SENTRY_PUBLIC_KEY";

		/// <summary>
		/// Arguments by position are function, bundle log path, release name and bundle action.
		/// Missing ones take defaults, so only a "send" call with a log path does any work.
		/// </summary>
		static void Main(string[] args)
		{
			Trace.WriteLine("LimeSetupDiagnostics: " + string.Join(", ", args));
			string function = args.Length >= 1 ? args[0] : "";
			string bundleLogPath = args.Length >= 2 ? args[1] : "";
			string release = args.Length >= 3 ? args[2] : "lime-setup-diagnostics@0.0.0";
			string action = args.Length >= 4 ? args[3] : "";

			if(function != "send" || action == /*rsUninstalling*/"3")
			{
				return;
			}

			if(string.IsNullOrWhiteSpace(bundleLogPath))
			{
				return;
			}

			// Generated before anything can fail, so the event, its attachment upload and the
			// local record all carry the same 32-hex-digit id.
			string eventId = Guid.NewGuid().ToString("N");
			var attachments = new List<Attachment>();
			try
			{
				// Only logs touched after this moment count as part of this run: one minute before
				// the bundle log was created, or the last two hours when the log is missing.
				DateTime since = File.Exists(bundleLogPath)
					? File.GetCreationTimeUtc(bundleLogPath).AddMinutes(-1)
					: DateTime.UtcNow.AddHours(-2);

				var facts = BundleLogFacts.Read(bundleLogPath);

				// Every file beside the bundle log whose name starts with its base name, the log
				// itself included, is sent whole (maxBytes 0). For example, Setup.log also picks
				// up Setup_001_Package.log. A missing folder throws here and ends in the local
				// record.
				attachments.AddRange(Directory.EnumerateFiles(Path.GetDirectoryName(bundleLogPath), Path.GetFileNameWithoutExtension(bundleLogPath) + "*")
					.Select(path => Attachment.FromFile(path, Path.GetFileNameWithoutExtension(path), 0)));
				attachments.AddRange(OtherSetupLogs(since));

				string json = EventJson(eventId, release, action, facts);
				SentrySendEvent(json);

				// This must come after the event: an attachment uploaded against an event id that
				// does not exist yet comes attached to no event at all.
				SentryUploadEventFiles(eventId, attachments);
			}
			catch(Exception e)
			{
				Trace.WriteLine($"LimeSetupDiagnostics: Failed to send logs. error={e}");
				// attachments holds only what was gathered before the failure, so the record lists
				// just those.
				WriteLocalRecord(bundleLogPath, eventId, attachments, e);
			}
		}

		/// <summary>
		/// Gathers other component logs written at or after since from two roots: the Windows
		/// folder's Logs subfolder and the common application data folder. Each file is cut to its
		/// last TailBytes. Files that are absent or older are simply not added.
		/// </summary>
		static IEnumerable<Attachment> OtherSetupLogs(DateTime since)
		{
			string logsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs", "Lime");
			string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			var found = new List<Attachment>();

			// Both roots are searched for each component, so one component can contribute two run
			// folders.
			foreach(string component in new[] { "setupVBA", "MaintenanceServiceUpdate" })
			{
				found.AddRange(NewestRunFolder(Path.Combine(logsFolder, component), component, since));
				found.AddRange(NewestRunFolder(Path.Combine(programData, "Lime", "Setup", component), component, since));
			}

			foreach(string path in new[] { Path.Combine(logsFolder, "TinyLauncher.log"), Path.Combine(programData, "Lime", "Setup", "TinyLauncher.log") })
			{
				if(File.Exists(path) && File.GetLastWriteTimeUtc(path) >= since)
				{
					// The copy is keyed by the root it came from, so the two copies stay apart in
					// the upload.
					found.Add(Attachment.FromFile(path, path.StartsWith(logsFolder, StringComparison.OrdinalIgnoreCase) ? "TinyLauncher" : "TinyLauncher-programdata", TailBytes));
				}
			}

			string edgeLog = Path.Combine(programData, "Microsoft", "EdgeUpdate", "Log", "MicrosoftEdgeUpdate.log");
			if(File.Exists(edgeLog) && File.GetLastWriteTimeUtc(edgeLog) >= since)
			{
				found.Add(Attachment.FromFile(edgeLog, "MicrosoftEdgeUpdate", TailBytes));
			}

			// The event log reader exists on Windows only; Mono lacks its types.
			string events = Environment.OSVersion.Platform == PlatformID.Win32NT ? ServiceEvents(since) : null;
			// Null means there were no matching entries and no attachment is added. A read failure
			// comes back as text and is attached.
			if(events != null)
			{
				found.Add(Attachment.FromText("LimeMaintenanceService-events", "LimeMaintenanceService-events.txt", events));
			}

			return found;
		}

		/// <summary>
		/// Picks the single most recently written subfolder of baseFolder, provided it was written
		/// at or after since. It returns that folder's newest MaxFilesPerFolder files, each keyed
		/// component-name, so setupVBA's install.log becomes setupVBA-install.
		/// </summary>
		static IEnumerable<Attachment> NewestRunFolder(string baseFolder, string component, DateTime since)
		{
			try
			{
				if(!Directory.Exists(baseFolder))
				{
					return Enumerable.Empty<Attachment>();
				}

				DirectoryInfo newest = new DirectoryInfo(baseFolder).EnumerateDirectories()
					.Where(d => d.LastWriteTimeUtc >= since)
					.OrderByDescending(d => d.LastWriteTimeUtc)
					.FirstOrDefault();
				if(newest == null)
				{
					return Enumerable.Empty<Attachment>();
				}

				// ToList forces the listing inside the try, so an access error while enumerating
				// is caught here rather than escaping later in the caller.
				return newest.EnumerateFiles()
					.OrderByDescending(f => f.LastWriteTimeUtc)
					.Take(MaxFilesPerFolder)
					.Select(f => Attachment.FromFile(f.FullName, component + "-" + Path.GetFileNameWithoutExtension(f.Name), TailBytes))
					.ToList();
			}
			catch(Exception e) when(e is IOException || e is UnauthorizedAccessException)
			{
				Trace.WriteLine($"LimeSetupDiagnostics: Failed to read {baseFolder}. error={e}");
				return Enumerable.Empty<Attachment>();
			}
		}

		// The maintenance service's entries in the Application event log since the given time.
		static string ServiceEvents(DateTime since)
		{
			try
			{
				// The XPath filter selects by provider name and creation time. since is already
				// UTC, written in ISO form with invariant culture so the query text does not
				// depend on locale.
				var query = new EventLogQuery(
					"Application",
					PathType.LogName,
					$"*[System[Provider[@Name='LimeMaintenanceService'] and TimeCreated[@SystemTime>='{since.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture)}']]]");

				var text = new StringBuilder();
				// Each record is disposed as soon as it is written out, and the loop ends when
				// ReadEvent returns null.
				using(var reader = new EventLogReader(query))
				for(EventRecord record = reader.ReadEvent(); record != null; record = reader.ReadEvent())
				using(record)
				{
					string description;
					// A record whose message cannot be formatted still gets its header line, with
					// a placeholder description.
					try { description = record.FormatDescription(); } catch(EventLogException) { description = null; }

					// Each entry is laid out as UTC time, event id and level, then the description
					// and a blank line.
					text.AppendLine($"{record.TimeCreated?.ToUniversalTime():yyyy-MM-dd HH:mm:ss}Z  {record.Id}  {record.LevelDisplayName}");
					text.AppendLine(description ?? "(no description)");
					text.AppendLine();
				}

				// An empty result becomes null, so OtherSetupLogs adds no empty attachment.
				return text.Length > 0 ? text.ToString() : null;
			}
			catch(Exception e) when(e is EventLogException || e is UnauthorizedAccessException)
			{
				Trace.WriteLine($"LimeSetupDiagnostics: Failed to read the service events. error={e}");
				// The failure text is returned in place of events, so the report itself shows why
				// the events are absent.
				return $"Could not read the LimeMaintenanceService events: {e.Message}";
			}
		}

		/// <summary>
		/// Builds the Sentry store payload by string concatenation, with every value passed through
		/// Json for escaping. Missing facts become "unknown", "none" or empty strings, so each tag
		/// always has a value.
		/// </summary>
		static string EventJson(string eventId, string release, string wixBundleAction, BundleLogFacts facts)
		{
			int actionNumber;
			string action = int.TryParse(wixBundleAction, out actionNumber) && actionNumber >= 0 && actionNumber < bundleActions.Length
				? bundleActions[actionNumber]
				: wixBundleAction;
			string failedPackage = facts.FailedPackage ?? "unknown";
			string result = facts.Result ?? "unknown";

			// Sorted dictionaries give the same key order in the JSON on every run.
			var tags = new SortedDictionary<string, string>
			{
				["action"] = action,
				["failed_package"] = failedPackage,
				["result"] = result,
				["ui"] = facts.UiMode ?? "unknown",
				["previous_version"] = facts.PreviousVersion ?? "none",
				["burn"] = facts.BurnVersion ?? "unknown",
				["os.build"] = facts.WindowsBuild ?? Environment.OSVersion.Version.ToString(),
				["os.64bit"] = Environment.Is64BitOperatingSystem ? "yes" : "no",
			};
			var extra = new SortedDictionary<string, string>
			{
				["first_error"] = facts.FirstError ?? "",
				["command_line"] = facts.CommandLine ?? "",
			};

			var json = new StringBuilder();
			json.Append("{");
			json.Append($"\"event_id\": {Json(eventId)}, ");
			json.Append($"\"timestamp\": {Json(DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture))}, ");
			json.Append("\"platform\": \"other\", \"level\": \"error\", ");
			json.Append($"\"message\": {{ \"formatted\": {Json($"Installation failed in {failedPackage} with {result}, see attachments for details.")} }}, ");
			json.Append($"\"release\": {Json(release)}, ");
			// Sentry groups events by this fingerprint, so all failures with the same package and
			// result share one issue.
			json.Append($"\"fingerprint\": [\"installation-failed\", {Json(failedPackage)}, {Json(result)}], ");
			json.Append($"\"tags\": {JsonObject(tags)}, ");
			json.Append($"\"extra\": {JsonObject(extra)}");
			json.Append("}");
			return json.ToString();
		}

		/// <summary>
		/// Writes a flat object of string values in the dictionary's order; an empty dictionary
		/// gives {}.
		/// </summary>
		static string JsonObject(IDictionary<string, string> values)
		{
			return "{" + string.Join(", ", values.Select(kv => $"{Json(kv.Key)}: {Json(kv.Value)}")) + "}";
		}

		static string Json(string value)
		{
			var buf = new StringBuilder("\"");
			foreach(char c in value ?? "")
			{
				switch(c)
				{
					case '"':  buf.Append("\\\""); break;
					case '\\': buf.Append("\\\\"); break;
					case '\n': buf.Append("\\n");  break;
					case '\r': buf.Append("\\r");  break;
					case '\t': buf.Append("\\t");  break;
					default:
						if (c < 0x20)
						{
							buf.AppendFormat("\\u{0:x4}", (int)c);
						}
						else
						{
							buf.Append(c);
						}
						break;
				}
			}
			return buf.Append('"').ToString();
		}

		// Used when the report could not be sent to Sentry, so that the attempt leaves a trace.
		static void WriteLocalRecord(string bundleLogPath, string eventId, IEnumerable<Attachment> attachments, Exception error)
		{
			// The record lists descriptions only, not file contents.
			var lines = new StringBuilder();
			lines.AppendLine($"{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}Z  The installation report could not be sent to Sentry.");
			lines.AppendLine($"Event id: {eventId}");
			lines.AppendLine($"Bundle log: {bundleLogPath}");
			lines.AppendLine("Logs that were to be attached:");
			foreach(Attachment attachment in attachments)
			{
				lines.AppendLine($"  {attachment.Description}");
			}
			lines.AppendLine($"Error: {error}");

			string name = $"SetupDiagnostics-{DateTime.UtcNow:yyyyMMdd-HHmmss}.log";
			// Folders are tried in order, and the first one that can be created and written ends
			// the loop. If both fail, only the trace output remains.
			string[] folders =
			{
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Logs", "Lime", "SetupDiagnostics"),
				Path.GetDirectoryName(bundleLogPath),
			};
			foreach(string folder in folders)
			{
				try
				{
					Directory.CreateDirectory(folder);
					File.WriteAllText(Path.Combine(folder, name), lines.ToString(), Encoding.UTF8);
					return;
				}
				catch(Exception e) when(e is IOException || e is UnauthorizedAccessException)
				{
					Trace.WriteLine($"LimeSetupDiagnostics: Failed to write the local record in {folder}. error={e}");
				}
			}
		}

		static void AddSentryHeaders(HttpWebRequest request)
		{
			// The header carries protocol version 7, the current Unix time in whole seconds, the
			// public key and a client name; no secret is included.
			request.Headers.Add("X-Sentry-Auth", $"Sentry sentry_version=7, sentry_timestamp={(int)(DateTime.UtcNow - unixEpoch).TotalSeconds}, "
				+ $"sentry_key={sentryKey}, sentry_client=lime-ca/1.0");
		}

		/// <summary>
		/// Posts the event JSON to the store endpoint and returns the response body. An error
		/// status makes GetResponse throw a WebException, which Main turns into the local record.
		/// </summary>
		static string SentrySendEvent(string jsonBody)
		{
			var request = (HttpWebRequest)WebRequest.Create(sentryApiUrl + "store/");
			request.ContentType = "application/json";
			request.Method = "POST";
			request.KeepAlive = true;
			request.Credentials = CredentialCache.DefaultCredentials;
			AddSentryHeaders(request);

			Trace.WriteLine("LimeSetupDiagnostics: SentrySendEvent\n\turl: " + request.RequestUri.AbsoluteUri + "\n\tjson: " + jsonBody);

			using(Stream s = request.GetRequestStream())
			{
				var data = Encoding.UTF8.GetBytes(jsonBody);
				s.Write(data, 0, data.Length);
			}

			using(var reader = new StreamReader(request.GetResponse().GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Sends all attachments in one multipart/form-data POST to the event's attachments
		/// endpoint. Parts are written straight into the request stream as each file is read, so
		/// only one file's bytes are held at a time.
		/// </summary>
		static string SentryUploadEventFiles(string eventId, IEnumerable<Attachment> attachments)
		{
			string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
			// Every part opens with CRLF--boundary CRLF, and the leading CRLF also ends the
			// previous part's bytes. The closing form adds -- after the boundary.
			var boundaryStartBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");
			var boundaryEndBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

			var request = (HttpWebRequest)WebRequest.Create(sentryApiUrl + "events/" + eventId + "/attachments/");
			request.ContentType = "multipart/form-data; boundary=" + boundary;
			request.Method = "POST";
			request.KeepAlive = true;
			request.Credentials = CredentialCache.DefaultCredentials;
			AddSentryHeaders(request);

			Trace.WriteLine("LimeSetupDiagnostics: SentryUploadEventFiles\n\turl: " + request.RequestUri.AbsoluteUri);

			using(Stream s = request.GetRequestStream())
			{
				// Keeps form field names distinct, compared case-insensitively. A repeated key
				// gets -2, -3 and so on, so a second TinyLauncher becomes TinyLauncher-2.
				var keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

				foreach(Attachment attachment in attachments)
				{
					string key = attachment.Key;
					// The key is reserved before the file is read, so a skipped file still uses up
					// its name.
					for(int n = 2; !keys.Add(key); n++)
					{
						key = $"{attachment.Key}-{n}";
					}

					try
					{
						// Reading happens before any bytes of the part are written, so a null or
						// unreadable file leaves no half-written part in the stream.
						byte[] bytes = attachment.Read();
						if(bytes == null)
						{
							continue;
						}
						Trace.WriteLine("\t" + key + ": " + attachment.Description);

						s.Write(boundaryStartBytes, 0, boundaryStartBytes.Length);
						var header = Encoding.UTF8.GetBytes($"Content-Disposition: form-data; name=\"{key}\"; filename=\"{attachment.FileName}\"\r\nContent-Type: application/octet-stream\r\n\r\n");
						s.Write(header, 0, header.Length);
						s.Write(bytes, 0, bytes.Length);
					}
					catch(Exception e) when (e is IOException || e is UnauthorizedAccessException)
					{
						// One unreadable file must not cost the rest.
						Trace.WriteLine($"\tFailed to process attachment: key={key}, {attachment.Description}, error={e}");
					}
				}

				// The closing boundary is written even when no part was, giving an empty form.
				s.Write(boundaryEndBytes, 0, boundaryEndBytes.Length);
			}

			using(var reader = new StreamReader(request.GetResponse().GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}
	}

	/// <summary>
	/// One thing to send to Sentry. The content is read only when it is uploaded.
	/// </summary>
	class Attachment
	{
		/// <summary>
		/// FromFile sets path and FromText sets text; Read checks text first.
		/// </summary>
		string path;
		/// <summary>
		/// Zero or less means the whole file is read; a positive value keeps only the last maxBytes
		/// bytes.
		/// </summary>
		int maxBytes;
		string text;

		public string Key { get; private set; }
		public string FileName { get; private set; }
		public string Description { get; private set; }

		public static Attachment FromFile(string path, string key, int maxBytes)
		{
			// Description is the full path, shown in traces and in the local record.
			return new Attachment { Key = key, FileName = Path.GetFileName(path), Description = path, path = path, maxBytes = maxBytes };
		}

		public static Attachment FromText(string key, string fileName, string text)
		{
			return new Attachment { Key = key, FileName = fileName, Description = fileName + " (collected)", text = text };
		}

		/// <summary>
		/// Returns null when the file does not exist, is reached through a reparse point or
		/// has more than one name.
		/// </summary>
		public byte[] Read()
		{
			if(text != null)
			{
				return Encoding.UTF8.GetBytes(text);
			}
			if(!File.Exists(path))
			{
				return null;
			}
			if(ReachedThroughReparsePoint(path))
			{
				Trace.WriteLine("\tSkipped, reached through a reparse point: " + path);
				return null;
			}

			// Sharing read, write and delete lets a log still held open by another process be
			// read.
			using(var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
			{
				// A hard link could make this name point at any other file. The count is read
				// through kernel32, so only on Windows.
				if(Environment.OSVersion.Platform == PlatformID.Win32NT && LinkCount(file) != 1)
				{
					Trace.WriteLine("\tSkipped, the file has more than one name: " + path);
					return null;
				}

				long length = file.Length;
				// Example: with maxBytes 1048576 and a 3,000,000-byte file, the read seeks to
				// 1,951,424 and prefixes a note, giving the note plus 1,048,576 bytes.
				bool tail = maxBytes > 0 && length > maxBytes;

				var buffer = new MemoryStream();
				if(tail)
				{
					file.Seek(length - maxBytes, SeekOrigin.Begin);
					byte[] note = Encoding.UTF8.GetBytes($"[LimeSetupDiagnostics: only the last {maxBytes} of {length} bytes of {path}]\r\n");
					buffer.Write(note, 0, note.Length);
				}

				file.CopyTo(buffer);
				return buffer.ToArray();
			}
		}

		/// <summary>
		/// True when the file or any folder above it is a reparse point.
		/// </summary>
		static bool ReachedThroughReparsePoint(string path)
		{
			// Walks from the file up through each parent folder, checking the reparse-point
			// attribute at every step.
			FileSystemInfo item = new FileInfo(path);
			while(item != null)
			{
				if((item.Attributes & FileAttributes.ReparsePoint) != 0)
				{
					return true;
				}
				item = Parent(item);
			}
			return false;
		}

		static FileSystemInfo Parent(FileSystemInfo item)
		{
			var file = item as FileInfo;
			// A FileInfo's parent is its Directory and a DirectoryInfo's is its Parent. The root's
			// Parent is null, which ends the walk.
			return file != null ? (FileSystemInfo)file.Directory : ((DirectoryInfo)item).Parent;
		}

		/// <summary>
		/// The number of names (hard links) the open file has.
		/// </summary>
		static uint LinkCount(FileStream stream)
		{
			ByHandleFileInformation information;
			// Queried on the already open handle, so the count belongs to the file actually being
			// read. A failure is raised as an IOException, which the upload loop catches before
			// moving on to the next attachment.
			if(!GetFileInformationByHandle(stream.SafeFileHandle, out information))
			{
				throw new IOException("Could not read the file information of " + stream.Name + ".", Marshal.GetHRForLastWin32Error());
			}
			return information.NumberOfLinks;
		}

		/// <summary>
		/// Follows the Win32 BY_HANDLE_FILE_INFORMATION layout field for field; the native call
		/// fills it by position, so the order must stay.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		struct ByHandleFileInformation
		{
			public uint FileAttributes;
			public System.Runtime.InteropServices.ComTypes.FILETIME CreationTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
			public System.Runtime.InteropServices.ComTypes.FILETIME LastWriteTime;
			public uint VolumeSerialNumber;
			public uint FileSizeHigh;
			public uint FileSizeLow;
			public uint NumberOfLinks;
			public uint FileIndexHigh;
			public uint FileIndexLow;
		}

		/// <summary>
		/// SetLastError lets GetHRForLastWin32Error report why the call failed.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool GetFileInformationByHandle(SafeFileHandle file, out ByHandleFileInformation information);
	}

	/// <summary>
	/// What WiX recorded about a Burn run.
	/// </summary>
	class BundleLogFacts
	{
		/// <summary>
		/// Matches Burn's per-package line; the package name runs up to the first comma.
		/// </summary>
		static readonly Regex appliedPackage = new Regex(
			@"Applied execute package: (?<package>[^,]+), result: (?<result>0x[0-9a-fA-F]+)",
			RegexOptions.Compiled);
		/// <summary>
		/// The first line whose bracketed prefixes are followed by an e-number and "Error 0x…:".
		/// Multiline lets ^ match at the start of each line.
		/// </summary>
		static readonly Regex firstError = new Regex(
			@"^(?:\[[^\]]*\])+e\d+: (?<text>Error 0x[0-9a-fA-F]+: [^\r\n]*)",
			RegexOptions.Compiled | RegexOptions.Multiline);
		static readonly Regex payloadError = new Regex(
			@"Failed to (?:cache|acquire|verify) payload: (?<payload>[^\s,]+)",
			RegexOptions.Compiled);
		static readonly Regex commandLine = new Regex(
			@"Command Line: '(?<line>[^']*)'",
			RegexOptions.Compiled);
		/// <summary>
		/// Only Upgrade-type related bundles count as the previous version.
		/// </summary>
		static readonly Regex relatedBundle = new Regex(
			@"Detected related bundle: [^,]+, type: Upgrade, scope: [^,]+, version: (?<version>[0-9.]+)",
			RegexOptions.Compiled);
		/// <summary>
		/// Takes the Burn version and Windows build from the engine's header line.
		/// </summary>
		static readonly Regex burn = new Regex(
			@"Burn v(?<burn>[0-9.]+), Windows v[0-9.]+ \(Build (?<build>\d+)",
			RegexOptions.Compiled);

		/// <summary>
		/// Each field stays null when its pattern is not found, and EventJson supplies the
		/// defaults.
		/// </summary>
		public string FailedPackage;
		public string Result;
		public string FirstError;
		public string CommandLine;
		public string UiMode;
		public string PreviousVersion;
		public string BurnVersion;
		public string WindowsBuild;

		/// <summary>
		/// A log that cannot be opened, a missing one included, gives an all-null result rather
		/// than failing the report.
		/// </summary>
		public static BundleLogFacts Read(string path)
		{
			string log;
			try
			{
				using(var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				using(var reader = new StreamReader(stream, Encoding.UTF8, true))
				{
					log = reader.ReadToEnd();
				}
			}
			catch(Exception e) when(e is IOException || e is UnauthorizedAccessException)
			{
				Trace.WriteLine($"LimeSetupDiagnostics: Failed to read the bundle log. error={e}");
				return new BundleLogFacts();
			}

			return Parse(log);
		}

		public static BundleLogFacts Parse(string log)
		{
			var facts = new BundleLogFacts();

			// The first package whose result is not 0x0.
			foreach(Match match in appliedPackage.Matches(log))
			{
				string result = match.Groups["result"].Value;
				// Base-16 Convert accepts the 0x prefix, so "0x0" is zero and the first other
				// value marks the failure.
				if(Convert.ToUInt32(result, 16) != 0)
				{
					facts.FailedPackage = match.Groups["package"].Value.Trim();
					facts.Result = result.ToLowerInvariant();
					break;
				}
			}

			Match error = firstError.Match(log);
			if(error.Success)
			{
				facts.FirstError = error.Groups["text"].Value.Trim();
				if(facts.Result == null)
				{
					// With no failing package line, the result falls back to the first hex number
					// in the error text, lower-cased.
					facts.Result = Regex.Match(facts.FirstError, @"0x[0-9a-fA-F]+").Value.ToLowerInvariant();
				}
			}

			// The payload name is used only when no package failed, so cache, acquire and verify
			// failures still name something.
			if(facts.FailedPackage == null)
			{
				Match payload = payloadError.Match(log);
				if(payload.Success)
				{
					facts.FailedPackage = payload.Groups["payload"].Value;
				}
			}

			Match line = commandLine.Match(log);
			if(line.Success)
			{
				facts.CommandLine = line.Groups["line"].Value;
				// Padding with spaces lets the flag patterns match at either end. " setup.exe
				// /quiet " matches quiet, "-passive" matches passive, and anything else is full;
				// quiet is checked first.
				string flags = " " + facts.CommandLine.ToLowerInvariant() + " ";
				facts.UiMode = Regex.IsMatch(flags, @"[\s/-](quiet|silent|q)\s") ? "quiet"
					: Regex.IsMatch(flags, @"[\s/-]passive\s") ? "passive"
					: "full";
			}

			Match previous = relatedBundle.Match(log);
			if(previous.Success)
			{
				facts.PreviousVersion = previous.Groups["version"].Value;
			}

			Match engine = burn.Match(log);
			if(engine.Success)
			{
				facts.BurnVersion = engine.Groups["burn"].Value;
				facts.WindowsBuild = engine.Groups["build"].Value;
			}

			return facts;
		}
	}
}
