/*
 * A log4net appender that forwards each event to a logger taken from Factory, using the event's
 * logger name as the category. Loggers are cached per name, ignoring case, and the event's level
 * picks LogError, LogWarning or Log.
 */
using System.Collections.Concurrent;
using log4net;
using log4net.Appender;
using log4net.Core;

namespace Nordalix.Logger
{
	public class NordalixLog4NetLoggerAdapter : AppenderSkeleton
	{
		string _mComponent;
		public string Component
		{
			get => _mComponent;
			set
			{
				_mComponent = value;
				/*
				 * When we change the component, we need to recreate our
				 * cached loggers.
				 */
				_mLoggerMap.Clear();
			}
		}

		ILogger _GetLogger(string category)
		{
			// This default implementation is cached.
			if (_mLoggerMap.TryGetValue(category, out var logger)) return logger;
			// Names that are not existing categories fall back to DefaultLogger, which is then
			// cached under that name, so the check runs once per name.
			logger = Factory.CategoryExists(category) ? Factory.CreateLogger(category, Component) : Factory.DefaultLogger;
			// If two threads race, both may create a logger; TryAdd keeps the first in the map
			// while each thread returns its own.
			_mLoggerMap.TryAdd(category, logger);
			return logger;
		}

		protected override void Append(LoggingEvent loggingEvent)
		{
			var logger = _GetLogger(loggingEvent.LoggerName);
			var level = loggingEvent.Level;
			// Fatal is folded into LogError; Debug, Info and any other level go to Log.
			if (level == Level.Error || level == Level.Fatal)
				logger.LogError(loggingEvent.RenderedMessage);
			else if (level == Level.Warn)
				logger.LogWarning(loggingEvent.RenderedMessage);
			else
				logger.Log(loggingEvent.RenderedMessage);
		}

		public readonly ILoggerFactory Factory = new LoggerFactoryClass();

		/// <summary>
		/// OrdinalIgnoreCase makes "App.Data" and "app.data" share one cached logger.
		/// </summary>
		readonly ConcurrentDictionary<string, ILogger> _mLoggerMap = new ConcurrentDictionary<string, ILogger>(System.StringComparer.OrdinalIgnoreCase);
	}
}
