// Sends one RunNordalixExecutable message to the running maintenance service.
// Usage: mono MaintenanceClient.exe <installer path> "<installer arguments>" <session id>
using System;
using System.IO.Pipes;
using System.Xml.Serialization;
using Nordalix.LimeMaintenanceService;
using Nordalix.LimeMaintenanceService.Messaging;

namespace MaintenanceClient
{
	static class Program
	{
		static int Main(string[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("Usage: MaintenanceClient.exe <installer path> \"<installer arguments>\" <session id>");
				return 1;
			}
			var message = new Message { Command = ServiceCommand.RunNordalixExecutable, Arguments = args };
			using (var pipe = new NamedPipeClientStream(".", MaintenanceService.PipeName, PipeDirection.Out))
			{
				pipe.Connect(5000);
				new XmlSerializer(typeof(Message)).Serialize(pipe, message);
			}
			Console.WriteLine("Sent " + message.Command + " " + string.Join(" | ", args));
			return 0;
		}
	}
}
