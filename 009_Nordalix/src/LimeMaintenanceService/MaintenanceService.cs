/*
 * Runs a Windows service that waits on a named pipe on a background thread, reads one
 * XML-serialized Message from each connection and passes it to the handler for its command.
 * OnStart starts the listener thread. OnStop sets _stopping under _gate. If the listener is
 * blocked waiting for a client, OnStop connects to the pipe itself so the wait returns. The
 * listener checks _stopping under the same lock before and after each wait, so it sees a stop
 * request either before it waits or as soon as it wakes. A message that fails to load or be
 * handled is logged, and the loop goes on with a new pipe instance.
 */
using System;
using System.IO.Pipes;
using System.ServiceProcess;
using System.Threading;
using System.Xml.Serialization;
using Nordalix.LimeMaintenanceService.MessageHandlers;
using Nordalix.LimeMaintenanceService.Messaging;
using Nordalix.Logger;
using Nordalix.Logger.Extensions;

namespace Nordalix.LimeMaintenanceService
{
    /// <summary>
    /// The Windows service: receives one Message per connection on its named pipe and hands it to
    /// the handler of its command.
    /// </summary>
    public class MaintenanceService : ServiceBase
    {
        public const string PipeName = "LimeMaintenanceService";

        /// <summary>
        /// Built once and reused for every connection.
        /// </summary>
        private static readonly XmlSerializer MessageSerializer = new XmlSerializer(typeof(Message));

        private readonly ILogger _logger = new LoggerFactoryClass().CreateLogger("MaintenanceService", "LimeMaintenanceService");
        /// <summary>
        /// Guards _stopping and _waiting together, so OnStop reads _waiting in the same step as it
        /// sets _stopping.
        /// </summary>
        private readonly object _gate = new object();
        private Thread _listener;
        private volatile bool _stopping;
        /// <summary>
        /// True only while the listener is blocked in WaitForConnection; it tells OnStop whether a
        /// wake-up connection is needed.
        /// </summary>
        private bool _waiting;

        public MaintenanceService()
        {
            ServiceName = "LimeMaintenanceService";
        }

        public static void Main()
        {
            Run(new MaintenanceService());
        }

        protected override void OnStart(string[] args)
        {
            _stopping = false;
            // A background thread does not keep the process alive on its own.
            _listener = new Thread(Listen) { IsBackground = true, Name = PipeName };
            _listener.Start();
            _logger.Log("Listening on pipe " + PipeName);
        }

        protected override void OnStop()
        {
            // A connection of our own wakes the listener from waiting, so it sees that it must stop. A listener
            // that handles a message is not woken: it sees it once done, and is waited for.
            bool waiting;
            lock (_gate)
            {
                _stopping = true;
                waiting = _waiting;
            }
            if (waiting)
            {
                using (var wake = new NamedPipeClientStream(".", PipeName, PipeDirection.Out))
                {
                    // Waits at most 5000 ms for the listener to accept.
                    wake.Connect(5000);
                }
            }
            // Returns only once Listen has returned, which includes finishing any message it is
            // handling.
            _listener.Join();
            _logger.Log("Stopped");
        }

        private void Listen()
        {
            while (true)
            {
                // A new server instance for each connection. Disposing it after one message ends
                // that client's connection.
                using (var pipe = new NamedPipeServerStream(PipeName, PipeDirection.In))
                {
                    lock (_gate)
                    {
                        if (_stopping)
                            return;
                        _waiting = true;
                    }
                    // The wake-up connection from OnStop also ends this wait.
                    pipe.WaitForConnection();
                    lock (_gate)
                    {
                        _waiting = false;
                        // The wake-up connection sends nothing, so returning here keeps it from
                        // being deserialized.
                        if (_stopping)
                            return;
                    }
                    try
                    {
                        var message = (Message)MessageSerializer.Deserialize(pipe);
                        // Arguments can be null after deserialization; the empty array lets Join
                        // work anyway.
                        _logger.Log("Received {0} {1}", message.Command, string.Join(" | ", message.Arguments ?? new string[0]));
                        // A command without a case is logged as handled and does nothing.
                        switch (message.Command)
                        {
                            case ServiceCommand.RunNordalixExecutable:
                                RunNordalixExecutable.Run(message, _logger);
                                break;
                        }
                        _logger.Log("Handled {0}", message.Command);
                    }
                    catch (Exception ex)
                    {
                        // Catching here keeps the listener running after a malformed message or a
                        // failing handler.
                        _logger.LogException(ex, "The message could not be handled");
                    }
                }
            }
        }
    }
}
