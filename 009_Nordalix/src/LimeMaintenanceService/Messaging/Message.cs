namespace Nordalix.LimeMaintenanceService.Messaging
{
    /// <summary>
    /// A request sent to the service over its named pipe, one message per connection.
    /// </summary>
    public class Message
    {
        public ServiceCommand Command { get; set; }

        public string[] Arguments { get; set; }
    }
}
