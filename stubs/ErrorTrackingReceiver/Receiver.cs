// Stand-in for the error-tracking service (its store and attachment endpoints) that
// 006 Diagnostics posts to. It listens on this machine, checks the public key of the auth header,
// and keeps each event as <folder>/<event id>/event.json and each attachment under
// <folder>/<event id>/attachments/.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace ErrorTrackingReceiver
{
	/// <summary>
	/// Serves imitations of the error-tracking service's store and attachment endpoints on one
	/// background thread. A POST to /api/&lt;n&gt;/store/ that carries the right key is written to
	/// &lt;folder&gt;/&lt;event id&gt;/event.json. A later multipart POST to
	/// /api/&lt;n&gt;/events/&lt;id&gt;/attachments/ for that stored event is split into its parts,
	/// which are saved beside it. Unlike Sentry, the project number in the path is never checked
	/// against anything, and the key is read only from the X-Sentry-Auth header, not from the query
	/// string.
	/// </summary>
	public class Receiver
	{
		readonly HttpListener listener = new HttpListener();
		readonly string key;
		readonly string folder;
		Thread thread;

		/// <summary>
		/// prefix is the listening address, e.g. "http://127.0.0.1:8990/".
		/// </summary>
		public Receiver(string prefix, string key, string folder)
		{
			listener.Prefixes.Add(prefix);
			this.key = key;
			this.folder = folder;
		}

		public void Start()
		{
			Directory.CreateDirectory(folder);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			listener.Stop();
			thread.Join();
		}

		void Serve()
		{
			while(true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch(Exception e) when(e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch(Exception e)
				{
					Console.WriteLine($"{context.Request.Url}: {e.Message}");
					Answer(context, 500, "{\"detail\": \"internal error\"}");
				}
			}
		}

		void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			string auth = request.Headers["X-Sentry-Auth"] ?? "";
			Match store = Regex.Match(request.Url.AbsolutePath, @"^/api/\d+/store/$");
			Match attachments = Regex.Match(request.Url.AbsolutePath, @"^/api/\d+/events/(?<id>[0-9a-f]{32})/attachments/$");

			if(request.HttpMethod != "POST" || !(store.Success || attachments.Success))
			{
				Answer(context, 404, "{\"detail\": \"not found\"}");
			}
			else if(Regex.Match(auth, @"sentry_key=([^,\s]+)").Groups[1].Value != key)
			{
				Answer(context, 401, "{\"detail\": \"invalid api key\"}");
			}
			else if(store.Success)
			{
				string json = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
				string id = Regex.Match(json, @"""event_id""\s*:\s*""(?<id>[0-9a-f]{32})""").Groups["id"].Value;
				if(id == "")
				{
					Answer(context, 400, "{\"detail\": \"no event id\"}");
					return;
				}
				Directory.CreateDirectory(Path.Combine(folder, id));
				File.WriteAllText(Path.Combine(folder, id, "event.json"), json);
				Console.WriteLine($"event {id}");
				Answer(context, 200, "{\"id\": \"" + id + "\"}");
			}
			else
			{
				string id = attachments.Groups["id"].Value;
				if(!File.Exists(Path.Combine(folder, id, "event.json")))
				{
					Answer(context, 404, "{\"detail\": \"unknown event\"}");
					return;
				}
				string boundary = Regex.Match(request.ContentType ?? "", @"boundary=(?<b>[^;\s]+)").Groups["b"].Value;
				var body = new MemoryStream();
				request.InputStream.CopyTo(body);
				string target = Path.Combine(folder, id, "attachments");
				Directory.CreateDirectory(target);
				foreach(var part in Parts(body.ToArray(), boundary))
				{
					string path = Path.Combine(target, part.Item2);
					if(File.Exists(path))
					{
						path = Path.Combine(target, part.Item1 + "-" + part.Item2);
					}
					File.WriteAllBytes(path, part.Item3);
					Console.WriteLine($"attachment {id} {part.Item1}: {Path.GetFileName(path)}, {part.Item3.Length} bytes");
				}
				Answer(context, 201, "");
			}
		}

		/// <summary>
		/// The parts of a multipart/form-data body as (field name, file name, content).
		/// </summary>
		static Tuple<string, string, byte[]>[] Parts(byte[] body, string boundary)
		{
			// Each delimiter is preceded by a CRLF, which belongs to it; one is added in front so
			// the first delimiter looks like the others.
			byte[] data = Encoding.ASCII.GetBytes("\r\n").Concat(body).ToArray();
			byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
			var parts = new System.Collections.Generic.List<Tuple<string, string, byte[]>>();
			int at = IndexOf(data, delimiter, 0);
			while(at >= 0)
			{
				int start = at + delimiter.Length;
				if(start + 2 > data.Length || (data[start] == '-' && data[start + 1] == '-'))
				{
					break;
				}
				int next = IndexOf(data, delimiter, start);
				if(next < 0)
				{
					break;
				}
				int headerEnd = IndexOf(data, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				string headers = Encoding.UTF8.GetString(data, start, headerEnd - start);
				string name = Regex.Match(headers, @"name=""(?<v>[^""]*)""").Groups["v"].Value;
				string fileName = Path.GetFileName(Regex.Match(headers, @"filename=""(?<v>[^""]*)""").Groups["v"].Value);
				byte[] content = new byte[next - (headerEnd + 4)];
				Array.Copy(data, headerEnd + 4, content, 0, content.Length);
				parts.Add(Tuple.Create(name, fileName == "" ? name : fileName, content));
				at = next;
			}
			return parts.ToArray();
		}

		static int IndexOf(byte[] data, byte[] pattern, int from)
		{
			for(int i = from; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while(j < pattern.Length && data[i + j] == pattern[j])
				{
					j++;
				}
				if(j == pattern.Length)
				{
					return i;
				}
			}
			return -1;
		}

		static void Answer(HttpListenerContext context, int status, string body)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	static class Program
	{
		// ErrorTrackingReceiver.exe <prefix> <public key> <folder>, e.g.
		// ErrorTrackingReceiver.exe http://127.0.0.1:8990/ testkey received
		static void Main(string[] args)
		{
			if(args.Length != 3)
			{
				Console.WriteLine("usage: ErrorTrackingReceiver.exe <prefix, e.g. http://127.0.0.1:8990/> <public key> <folder>");
				Environment.Exit(2);
			}
			new Receiver(args[0], args[1], args[2]).Start();
			Console.WriteLine($"Listening on {args[0]}, keeping events in {Path.GetFullPath(args[2])}");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
