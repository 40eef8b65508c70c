namespace Nordalix.LimeMaintenanceService.Messaging
{
    /// <summary>
    /// The commands the service carries out for a client.
    /// </summary>
    public enum ServiceCommand
    {
        /// <summary>
        /// Runs a signed Nordalix setup program in a user's session.
        /// Arguments: executable path, installer arguments, session id.
        /// </summary>
        RunNordalixExecutable
    }
}
