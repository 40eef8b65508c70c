/*
 * Connects two event sources to the logging interfaces. The AppDomain's unhandled-exception event
 * is hooked at most once, guarded by an interlocked flag. A given EventLog's EntryWritten event
 * echoes each entry to a logger at a level matched to the entry type.
 */
using System;
using Nordalix.Logger.Extensions;

namespace Nordalix.Logger
{
    public static class LoggerHelper
    {
        #region Fields

        /// <summary>
        /// Zero until the hook is installed, then set to one and never reset, so later calls return
        /// early.
        /// </summary>
        static int _sDomainHandlingHooked = 0;

        #endregion
        //----------------------------------------------------------------------
        #region Methods

        /// <summary>
        /// Hàm này dùng để bắt exception phát sinh trong Domain của ứng dụng.
        /// </summary>
        public static void HookDomainUnhandledExceptionLogging()
        {
            // Atomically swaps 0 for 1; any caller that sees a non-zero original value returns, so
            // racing callers install only one handler.
            if (System.Threading.Interlocked.CompareExchange(ref _sDomainHandlingHooked, 1, 0) != 0)
                return;

            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                var ex = args.ExceptionObject as Exception;
                // A new factory is made for each unhandled exception, and its DefaultErrorLogger
                // receives the entry.
                var factory = new LoggerFactoryClass();
                // ExceptionObject need not derive from Exception; such objects are logged through
                // their formatted value instead of LogException.
                if (ex == null)
                    factory.DefaultErrorLogger.LogError("Unhandled exception in domain {0}: {1}", AppDomain.CurrentDomain.Id, args.ExceptionObject);
                else
                    factory.DefaultErrorLogger.LogException(ex, "Unhandled Exception");
            };
        }

		/// <summary>
		/// Each call adds another handler, so hooking the same EventLog twice echoes every entry
		/// twice.
		/// </summary>
		public static void HookEventLogToLogger(System.Diagnostics.EventLog eventLog, ILogger logger)
		{
			if (eventLog == null)
				throw new ArgumentNullException(nameof(eventLog));
			if (logger == null)
				throw new ArgumentNullException(nameof(logger));
			eventLog.EntryWritten += (sender, args) =>
			{
				var rendered = string.Format("EventLog Echo: {0}\r\n{1}", args.Entry.Message, args.Entry);
				// Error entries go to LogError, Warning to LogWarning, and every other type to
				// Log.
				if (args.Entry.EntryType == System.Diagnostics.EventLogEntryType.Error)
					logger.LogError(rendered);
				else if (args.Entry.EntryType == System.Diagnostics.EventLogEntryType.Warning)
					logger.LogWarning(rendered);
				else
					logger.Log(rendered);
			};
		}
        #endregion
    }
}
