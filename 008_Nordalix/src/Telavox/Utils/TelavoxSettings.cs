using System;
using Lime;

namespace Telavox.Utils
{
    /// <summary>
    /// Hold all settings for the companion app. Specific settings are added as properties. Get/set for the settings is
    /// managed by application.Settings.Item("TelavoxAddin")
    /// </summary>
    public class TelavoxSettings
    {
        #region Private fields

        private Application _application;

        #endregion

        public TelavoxSettings(Application application)
        {
            _application = application;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether phone calls will be made via the mobile (Telavox Go) app rather than through the phone system.
        /// </summary>
        public bool UseMobileCallouts
        {
            // Written as 1 or 0 rather than a bool and read back with false as the default, so the
            // option is off until the user saves it.
            get { return Convert.ToBoolean(_application.Settings.Item("TelavoxAddin").Read("UseMobileCallouts", false)); }
            set { _application.Settings.Item("TelavoxAddin").Write("UseMobileCallouts", value ? 1 : 0); }
        }

        /// <summary>
        /// Gets the base address of the Telavox service, stored as "ApiUrl"; without it, the add-in's own address.
        /// </summary>
        public string ApiUrl
        {
            get { return Convert.ToString(_application.Settings.Item("TelavoxAddin").Read("ApiUrl", Nordalix.Telavox.Addin.ApiUrl)); }
        }
        #endregion
    }
}
