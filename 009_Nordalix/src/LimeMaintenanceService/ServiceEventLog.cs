using System;
using System.Diagnostics;
using Nordalix.Logger;

namespace Nordalix.LimeMaintenanceService
{
    /// <summary>
    /// Writes the service's entries to the Application event log, where setup diagnostics read
    /// them by their source.
    /// </summary>
    public static class ServiceEventLog
    {
        public const string Source = "LimeMaintenanceService";

        /// <summary>
        /// A failure to write is logged and not thrown, so the service's work goes on.
        /// </summary>
        public static void Write(int id, EventLogEntryType type, string message, ILogger logger)
        {
            try
            {
                if (!EventLog.SourceExists(Source))
                    EventLog.CreateEventSource(Source, "Application");
                EventLog.WriteEntry(Source, message, type, id);
            }
            catch (Exception ex)
            {
                logger?.LogError("Could not write event " + id + " to the event log: " + ex.Message);
            }
        }
    }
}
