/*
 * Tests the logger library in three areas: the log4net adapter that passes log4net events to
 * loggers from its factory, the format and exception extension methods on ILogger, and the helpers
 * that hook unhandled exceptions and event log entries. RecordingLogger keeps entries in memory
 * with a level prefix. NewLogFolder points a factory at a new folder and reads back its
 * tab-separated file. Log4NetLogger builds a separate log4net repository whose appender is the
 * adapter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using log4net;
using log4net.Config;
using Nordalix.Logger;
using Nordalix.Logger.Extensions;
using Xunit;

// The factory stand-in keeps one log folder per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nordalix.Logger.Tests
{
	/// <summary>
	/// Keeps each entry as its level plus the message, so tests can compare exact output without
	/// reading files.
	/// </summary>
	class RecordingLogger : ILogger
	{
		public readonly List<string> Entries = new List<string>();
		public string Category => "Test";
		public string Component => "Tests";
		public void Log(string msg) => Entries.Add("INFO " + msg);
		public void LogError(string msg) => Entries.Add("ERROR " + msg);
		public void LogWarning(string msg) => Entries.Add("WARN " + msg);
	}

	public class LoggerTests
	{
		// Points the factory at a new folder and returns a reader of its entries: level, category, component, message.
		static Func<string[][]> NewLogFolder(ILoggerFactory factory)
		{
			var folder = Path.Combine(Path.GetTempPath(), "NordalixLoggerTests", Guid.NewGuid().ToString("N"));
			factory.Init(null, folder, "test");
			var file = Path.Combine(folder, "Nordalix.log");
			// Only lines that start with a date count as entries, so later lines of a multi-line
			// message are skipped. The first tab field is dropped, and a missing file reads as no
			// entries.
			return () => File.Exists(file)
				? File.ReadAllLines(file).Where(l => Regex.IsMatch(l, @"^\d{4}-\d\d-\d\d ")).Select(l => l.Split('\t').Skip(1).ToArray()).ToArray()
				: new string[0][];
		}

		static ILog Log4NetLogger(NordalixLog4NetLoggerAdapter adapter, string name)
		{
			// A new repository for each call keeps tests from sharing log4net configuration.
			var repository = LogManager.CreateRepository(Guid.NewGuid().ToString("N"));
			BasicConfigurator.Configure(repository, adapter);
			return LogManager.GetLogger(repository.Name, name);
		}

		[Fact]
		public void Adapter_MapsEachLog4NetLevelToItsLoggerCall()
		{
			var adapter = new NordalixLog4NetLoggerAdapter { Component = "Tests" };
			var entries = NewLogFolder(adapter.Factory);
			// The Data logger is created first, so the adapter's entries carry that category
			// rather than Default.
			adapter.Factory.CreateLogger("Data", "Tests");
			var log = Log4NetLogger(adapter, "Data");

			log.Debug("d");
			log.Info("i");
			log.Warn("w");
			log.Error("e");
			log.Fatal("f");

			// Debug and Info both map to Log, and Error and Fatal both map to LogError.
			Assert.Equal(new[] { "INFO d", "INFO i", "WARN w", "ERROR e", "ERROR f" },
				entries().Select(e => e[0] + " " + e[3]));
			Assert.All(entries(), e => Assert.Equal("Data", e[1]));
		}

		[Fact]
		public void Adapter_CachesLoggersPerCategoryIgnoringCase_AndNewComponentClearsCache()
		{
			var adapter = new NordalixLog4NetLoggerAdapter { Component = "First" };
			var entries = NewLogFolder(adapter.Factory);
			adapter.Factory.CreateLogger("Orders", "Tests");
			var repository = LogManager.CreateRepository(Guid.NewGuid().ToString("N"));
			BasicConfigurator.Configure(repository, adapter);

			LogManager.GetLogger(repository.Name, "Orders").Info("a");
			LogManager.GetLogger(repository.Name, "ORDERS").Info("b");
			// A category with no created logger falls back to Default.
			LogManager.GetLogger(repository.Name, "Unknown").Info("c");
			// Changing Component clears the cache, so the next lookup builds a logger under the
			// new component with the category spelled as requested.
			adapter.Component = "Second";
			LogManager.GetLogger(repository.Name, "orders").Info("d");

			var e = entries();
			Assert.Equal(new[] { "Orders First a", "Orders First b", "Default" }, e.Take(3).Select(x => x[1] == "Default" ? "Default" : x[1] + " " + x[2] + " " + x[3]));
			Assert.Equal("orders Second d", e[3][1] + " " + e[3][2] + " " + e[3][3]);
		}

		[Fact]
		public void FormatOverloads_FormatTheirArguments_AndIgnoreNullLogger()
		{
			var logger = new RecordingLogger();
			logger.Log("a {0}", 1);
			logger.LogWarning("b {0}{1}", 2, 3);
			logger.LogError("c {0}", "x");
			((ILogger)null).Log("ignored {0}", 1);
			Assert.Equal(new[] { "INFO a 1", "WARN b 23", "ERROR c x" }, logger.Entries);

			ILoggerFactory factory = new LoggerFactoryClass();
			var entries = NewLogFolder(factory);
			// Called on the factory, the format overload logs at INFO under the Default category.
			factory.Log("via factory {0}", 4);
			Assert.Equal(new[] { "INFO", "Default", "via factory 4" }, new[] { entries()[0][0], entries()[0][1], entries()[0][3] });
		}

		[Fact]
		public void LogException_WritesHeaderContextDataAndInnerChain()
		{
			var logger = new RecordingLogger();
			var inner = new InvalidOperationException("inner failure");
			var error = new ApplicationException("outer failure", inner);
			// Entries of Exception.Data are written as name = value lines.
			error.Data["Order"] = 42;

			logger.LogException(error, "Saving {0} failed", "order");
			// A null exception writes nothing, so exactly one entry remains.
			logger.LogException(null, null);

			var text = Assert.Single(logger.Entries);
			// The entry starts with the formatted header and then context such as AppDomain and
			// thread id. After that come each exception's type and hResult, with the inner
			// exception under its own heading.
			Assert.StartsWith("ERROR Saving order failed" + Environment.NewLine + "AppDomain: ", text);
			Assert.Contains("Managed Thread ID: " + Thread.CurrentThread.ManagedThreadId, text);
			Assert.Contains("Exception Type: System.ApplicationException", text);
			Assert.Contains("hResult: 0x80131600", text);
			Assert.Contains(" * Order = 42", text);
			Assert.Contains("Inner Exception: " + Environment.NewLine + "inner failure", text);
			Assert.Contains("Exception Type: System.InvalidOperationException", text);
		}

		[Fact]
		public void LogException_ListsEveryAggregateInnerException()
		{
			var logger = new RecordingLogger();
			logger.LogException(new AggregateException(new Exception("one"), new Exception("two")));
			var text = Assert.Single(logger.Entries);
			// Splitting on the heading gives one more piece than there are headings, so two inner
			// exceptions give three pieces.
			Assert.Equal(2, text.Split(new[] { "Aggregate Inner Exception:" }, StringSplitOptions.None).Length - 1);
			Assert.Contains("one", text);
			Assert.Contains("two", text);
		}

		[Fact]
		public void HookDomainUnhandledExceptionLogging_HooksOnce_AndLogsToDefaultErrorLogger()
		{
			// Reads the non-public backing field of AppDomain.UnhandledException to see which
			// handlers are attached.
			var field = typeof(AppDomain).GetField("UnhandledException", BindingFlags.Instance | BindingFlags.NonPublic);
			Func<Delegate[]> handlers = () => ((Delegate)field.GetValue(AppDomain.CurrentDomain))?.GetInvocationList() ?? new Delegate[0];
			var before = handlers();

			LoggerHelper.HookDomainUnhandledExceptionLogging();
			// Two calls must add just one handler between them.
			LoggerHelper.HookDomainUnhandledExceptionLogging();

			var added = handlers().Except(before).ToArray();
			var handler = Assert.Single(added);
			var entries = NewLogFolder(new LoggerFactoryClass());
			// The handler is invoked directly instead of by an actual crash, and its entry goes to
			// the folder the new factory was just pointed at.
			handler.DynamicInvoke(AppDomain.CurrentDomain, new UnhandledExceptionEventArgs(new Exception("boom"), false));
			var entry = Assert.Single(entries());
			Assert.Equal("ERROR", entry[0]);
			Assert.StartsWith("Unhandled Exception", entry[3]);
		}

		[Fact]
		public void HookEventLogToLogger_MapsEntryTypesToLoggerCalls()
		{
			var logger = new RecordingLogger();
			var source = "NordalixLoggerTests";
			// Mono's own event log keeps entries in files under this folder.
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "NordalixLoggerTests", Guid.NewGuid().ToString("N")));
			using (var eventLog = new EventLog("Application", ".", source))
			{
				LoggerHelper.HookEventLogToLogger(eventLog, logger);
				// EntryWritten is raised only once EnableRaisingEvents is set, and the hook is
				// attached before that.
				eventLog.EnableRaisingEvents = true;
				eventLog.WriteEntry("failed", EventLogEntryType.Error);
				eventLog.WriteEntry("careful", EventLogEntryType.Warning);
				eventLog.WriteEntry("fine", EventLogEntryType.Information);
				// Entries arrive asynchronously, so the loop waits up to about 5 seconds for all
				// three.
				for (var i = 0; i < 100 && logger.Entries.Count < 3; i++) Thread.Sleep(50);
			}
			Assert.Equal(new[] { "ERROR failed", "WARN careful", "INFO fine" },
				logger.Entries.Select(e => e.Substring(0, e.IndexOf(' ')) + " " + e.Split(new[] { "EventLog Echo: " }, StringSplitOptions.None)[1].Split('\r')[0]));
		}
	}
}
