// Stand-in for the COM logger factory server (the coclass LoggerFactoryClass behind ILoggerFactory),
// which is not part of these sources. It writes every entry as one line of text to Nordalix.log in the
// folder given to Init, or before Init in <LocalApplicationData>/Nordalix/Logs. It does not use log4net:
// NordalixLog4NetLoggerAdapter forwards log4net to this factory. Compiled into Nordalix.Logger.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Nordalix.Logger
{
	public class LoggerFactoryClass : ILoggerFactory
	{
		// One server per process: folder, categories and tags are shared by every factory instance.
		static readonly object _sLock = new object();
		static string _sFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Nordalix", "Logs");
		static readonly HashSet<string> _sCategories = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { DefaultCategory };
		static readonly Dictionary<string, string> _sTags = new Dictionary<string, string>();
		const string DefaultCategory = "Default";

		int _mLastErrorCode;
		object _mLastErrorInfo;

		public static string LogFile { get { lock (_sLock) return Path.Combine(_sFolder, "Nordalix.log"); } }

		public ILogger CreateLogger(object Category, object Component)
		{
			var category = Convert.ToString(Category, CultureInfo.InvariantCulture);
			lock (_sLock) _sCategories.Add(category);
			return new FileLogger(category, Convert.ToString(Component, CultureInfo.InvariantCulture));
		}

		// Every category is written; none is filtered out.
		public bool IsEnabled(object Category) => !string.IsNullOrEmpty(Convert.ToString(Category, CultureInfo.InvariantCulture));

		public ILogger DefaultLogger => new FileLogger(DefaultCategory, AppDomain.CurrentDomain.FriendlyName);

		public ILogger DefaultErrorLogger => DefaultLogger;

		// Nothing to register: there is no COM registration for this stand-in.
		public void Register() { }

		public void Unregister() { }

		public void HookErrorHandling() => LoggerHelper.HookDomainUnhandledExceptionLogging();

		public bool CategoryExists(object Category)
		{
			lock (_sLock) return _sCategories.Contains(Convert.ToString(Category, CultureInfo.InvariantCulture));
		}

		// The DSN names an error-tracking server that is not to be had here; the environment becomes a tag.
		public void Init(string bstrDSN, string bstrFolder, string bstrEnvironment)
		{
			lock (_sLock)
			{
				if (!string.IsNullOrEmpty(bstrFolder)) _sFolder = bstrFolder;
				_sTags["environment"] = bstrEnvironment;
			}
		}

		public void AddTag(string bstrName, string bstrValue)
		{
			lock (_sLock) _sTags[bstrName] = bstrValue;
		}

		public void SetLastError(int errorCode, object errorInfo)
		{
			_mLastErrorCode = errorCode;
			_mLastErrorInfo = errorInfo;
		}

		public void ThrowLastError()
		{
			var code = _mLastErrorCode;
			var info = _mLastErrorInfo;
			_mLastErrorCode = 0;
			_mLastErrorInfo = null;
			if (info is Exception ex) throw ex;
			if (code != 0) throw new COMException(Convert.ToString(info, CultureInfo.InvariantCulture), code);
		}

		public void PeekLastError(out int pErrorCode, out object ppErrorInfo)
		{
			pErrorCode = _mLastErrorCode;
			ppErrorInfo = _mLastErrorInfo;
		}

		// Usage feedback is never sent by this stand-in.
		public void DisableUsageFeedback() { }

		static void Write(string level, string category, string component, string msg)
		{
			lock (_sLock)
			{
				var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}\t{4}",
					DateTime.Now, level, category, component, msg);
				if (level == "ERROR" && _sTags.Count > 0)
					line += "\t" + string.Join(" ", _sTags.Select(t => t.Key + "=" + t.Value));
				Directory.CreateDirectory(_sFolder);
				File.AppendAllText(Path.Combine(_sFolder, "Nordalix.log"), line + Environment.NewLine);
			}
		}

		class FileLogger : ILogger
		{
			public FileLogger(string category, string component)
			{
				Category = category;
				Component = component;
			}

			public string Category { get; }

			public string Component { get; }

			public void Log(string msg) => Write("INFO", Category, Component, msg);

			public void LogError(string msg) => Write("ERROR", Category, Component, msg);

			public void LogWarning(string msg) => Write("WARN", Category, Component, msg);
		}
	}
}
