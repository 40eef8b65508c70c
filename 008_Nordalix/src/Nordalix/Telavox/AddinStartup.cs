using Telavox.Utils;

namespace Nordalix.Telavox
{
    public partial class Addin
    {
        /// <summary>
        /// Runs on a background worker after OnConnection: loads the texts for the host's locale and adds the
        /// Telavox tab to the host's options dialog.
        /// </summary>
        private void Startup()
        {
            AddinLocalizer.Initialize(_application.Locale);
            _application.BeforeConfigure += OnBeforeConfigure;
            _logger?.Log("Startup: addin initialized");
        }
    }
}
