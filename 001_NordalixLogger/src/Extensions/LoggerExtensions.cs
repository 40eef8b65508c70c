/*
 * Adds format-string overloads to ILogger and ILoggerFactory that build the message with
 * string.Format and do nothing when the receiver is null. LogException composes one error entry:
 * the optional formatted message, then the AppDomain id, managed thread id and apartment state.
 * After that, _FormatException walks the exception recursively, appending to the same
 * StringBuilder its message, type, HRESULT, stack trace, Data entries, each aggregate inner
 * exception and the InnerException chain.
 */
using System.Globalization;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Nordalix.Logger.Extensions
{
    /// <summary>
    /// Mở rộng Logger.
    /// </summary>
    public static class LoggerExtensions
    {
        /// <summary>
        /// Formats msg with args before forwarding, and a null logger makes the call a no-op
        /// instead of throwing.
        /// </summary>
        public static void Log(this ILogger logger, string msg, params object[] args)
		{
			if (logger != null)
				logger.Log(string.Format(msg, args));
		}
        public static void LogError(this ILogger logger, string msg, params object[] args)
		{
			if (logger != null)
				logger.LogError(string.Format(msg, args));
        }
        public static void LogWarning(this ILogger logger, string msg, params object[] args)
		{
			if (logger != null)
				logger.LogWarning(string.Format(msg, args));
        }

        /// <summary>
        /// Sends the formatted message through the factory's DefaultLogger.
        /// </summary>
        public static void Log(this ILoggerFactory factory, string msg, params object[] args)
        {
            if (factory != null)
                factory.DefaultLogger.Log(string.Format(msg, args));
        }

        public static void LogException(this ILogger logger, Exception error, string msg = null, params object[] args)
        {
            if (logger == null) return;
            // With both null there is nothing to report; a message with a null error still yields
            // an entry holding only the thread context.
            if (error == null && msg == null) return;

            // A null string gives an empty builder, so the next line adds no leading line break
            // when msg is null.
            var bldr = new StringBuilder(msg == null ? null : string.Format(msg, args));
            if (bldr.Length > 0) bldr.AppendLine();
            // Invariant formatting keeps the numeric ids free of locale-specific digits or
            // separators.
            bldr.Append("AppDomain: ").AppendLine(AppDomain.CurrentDomain.Id.ToString(CultureInfo.InvariantCulture.NumberFormat));
            bldr.Append("Managed Thread ID: ").AppendLine(Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture.NumberFormat));
            bldr.Append("Apartment: ").AppendLine(Thread.CurrentThread.GetApartmentState().ToString());
            bldr.AppendLine();
            logger.LogError(_FormatException(error, bldr).ToString());
        }

        private static StringBuilder _FormatException(Exception error, StringBuilder bldr)
        {
            if (error == null) return bldr;
            bldr.AppendLine(error.Message);
            bldr.Append("Exception Type: ").AppendLine(error.GetType().FullName);
            // The HRESULT is printed as unsigned hex, e.g. -2146233088 becomes 0x80131500.
            bldr.AppendLine("hResult: 0x" + Marshal.GetHRForException(error).ToString("X"));
            bldr.AppendLine("Stacktrace: ").AppendLine(error.StackTrace);
            if (error != null && error.Data.Count > 0)
            {
                foreach (object key in error.Data.Keys)
                {
                    bldr.AppendLine(string.Format(" * {0} = {1}", key, error.Data[key]));
                }
            }
            if (error is AggregateException aggex)
            {
                foreach (var inner2 in aggex.InnerExceptions)
                {
                    bldr.AppendLine().AppendLine("Aggregate Inner Exception: ");
                    _FormatException(inner2, bldr);
                }
            }
            // The InnerException chain is followed last, so output nests depth-first: the outer
            // exception, its aggregate inners, then its inner exception and so on.
            if (error.InnerException != null)
            {
                bldr.AppendLine().AppendLine("Inner Exception: ");
                return _FormatException(error.InnerException, bldr);
            }
            return bldr;
        }
    }
}
