using System;
using System.Security.Cryptography;
using System.Text;
using Lime;

namespace Telavox.Utils
{
    /// <summary>
    /// Stores and retrieves the username and password required to authenticate with the tevalox API. Encrypts and decrypts the password using DPAPI.
    /// </summary>
    public class CredentialStore
    {
        #region Properties

        /// <summary>
        /// Username for the Telavox API.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Unencrypted copy of API password.
        /// </summary>
        public string Password { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Loads users credentials for the Telavox API.
        /// </summary>
        /// <param name="application"></param>
        public void LoadCredentials(Application application)
        {
            var settings = application.Settings.Item("TelavoxAddin");

            // Both values are read with an empty string as the default, and the password is stored
            // as base64 of a DPAPI blob.
            Username = (string)settings.Read("Username", string.Empty);
            var encryptedPassword = (string)settings.Read("Password", string.Empty);
            // An empty stored password means none was remembered (StoreCredentials writes empty
            // for that), so decryption is skipped.
            if (string.IsNullOrEmpty(encryptedPassword))
            {
                Password = string.Empty;
                return;
            }

            // Throws FormatException on invalid base64, and Unprotect throws
            // CryptographicException if another Windows user protected the blob.
            var encryptedData = Convert.FromBase64String(encryptedPassword);
            Password = Encoding.UTF8.GetString(
                ProtectedData.Unprotect(
                    encryptedData,
                    optionalEntropy: null,
                    scope: DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// Store username and password (encrypted) for the Telavox API.
        /// </summary>
        /// <param name="application"></param>
        public void StoreCredentials(Application application)
        {
            var settings = application.Settings.Item("TelavoxAddin");
            settings.Write("Username", Username);

            // A null or empty password clears the stored value instead of encrypting it, which
            // LoadCredentials reads back as no password.
            if (!string.IsNullOrEmpty(Password))
            {
                var dataToEncrypt = Encoding.UTF8.GetBytes(Password);
                // CurrentUser scope ties the blob to this Windows account, and since no entropy is
                // used, Unprotect must also pass null.
                var encryptedData = ProtectedData.Protect(
                    dataToEncrypt,
                    optionalEntropy: null,
                    scope: DataProtectionScope.CurrentUser);
                settings.Write("Password", Convert.ToBase64String(encryptedData));
            }
            else
            {
                settings.Write("Password", string.Empty);
            }
        }

        #endregion
    }
}
