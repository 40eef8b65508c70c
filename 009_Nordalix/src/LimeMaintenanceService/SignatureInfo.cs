using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Nordalix.LimeMaintenanceService
{
    /// <summary>
    /// The Authenticode signature of a file as WinVerifyTrust judges it: whether it is trusted,
    /// who signed it and when it was timestamped.
    /// </summary>
    public class SignatureInfo
    {
        // How long after its timestamp a signature counts as recent.
        private static readonly TimeSpan RecentSignature = TimeSpan.FromDays(30);

        private static readonly Guid GenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        public bool Trusted { get; set; }

        // The HRESULT of WinVerifyTrust, one of WinVerifyTrustResult.
        public uint TrustResult { get; set; }

        public X509Certificate2 Signer { get; set; }

        public DateTime? TimestampUtc { get; set; }

        public static SignatureInfo Read(string path)
        {
            var info = new SignatureInfo();
            var fileInfo = new Win32.WINTRUST_FILE_INFO
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(Win32.WINTRUST_FILE_INFO)),
                pcwszFilePath = path
            };
            var pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Win32.WINTRUST_FILE_INFO)));
            Marshal.StructureToPtr(fileInfo, pFile, false);
            var data = new Win32.WINTRUST_DATA
            {
                cbStruct = (uint)Marshal.SizeOf(typeof(Win32.WINTRUST_DATA)),
                dwUIChoice = WinTrustDataUIChoice.None,
                fdwRevocationChecks = WinTrustDataRevocationChecks.WholeChain,
                dwUnionChoice = WinTrustDataChoice.File,
                pFile = pFile,
                dwStateAction = WinTrustDataStateAction.Verify,
                dwProvFlags = WinTrustDataProvFlags.RevocationCheckChainExcludeRoot,
                dwUIContext = WinTrustDataUIContext.Execute
            };
            try
            {
                var result = Win32.WinVerifyTrust(Win32.INVALID_HANDLE_VALUE, GenericVerifyV2, ref data);
                info.TrustResult = (uint)result;
                info.Trusted = result == WinVerifyTrustResult.Success;
                try
                {
                    // The provider keeps the signer's data until the state is closed; a timestamp
                    // (counter signature) makes the signer verified as of the timestamp's time.
                    var provData = Win32.WTHelperProvDataFromStateData(data.hWVTStateData);
                    var signer = provData == IntPtr.Zero ? IntPtr.Zero : Win32.WTHelperGetProvSignerFromChain(provData, 0, false, 0);
                    if (signer != IntPtr.Zero)
                    {
                        var sgnr = (Win32.CRYPT_PROVIDER_SGNR)Marshal.PtrToStructure(signer, typeof(Win32.CRYPT_PROVIDER_SGNR));
                        if (sgnr.csCounterSigners > 0)
                            info.TimestampUtc = DateTime.FromFileTimeUtc(((long)sgnr.sftVerifyAsOfHigh << 32) | sgnr.sftVerifyAsOfLow);
                    }
                }
                finally
                {
                    data.dwStateAction = WinTrustDataStateAction.Close;
                    Win32.WinVerifyTrust(Win32.INVALID_HANDLE_VALUE, GenericVerifyV2, ref data);
                }

                try
                {
                    info.Signer = new X509Certificate2(X509Certificate.CreateFromSignedFile(path));
                }
                catch (CryptographicException)
                {
                    // An unsigned file has no signer.
                }
            }
            finally
            {
                Marshal.DestroyStructure(pFile, typeof(Win32.WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
            }
            return info;
        }

        /// <summary>
        /// Whether the signature was timestamped within the last 30 days before nowUtc.
        /// </summary>
        public bool SignedRecently(DateTime nowUtc, out string reason)
        {
            if (TimestampUtc == null)
            {
                reason = "the signature has no timestamp";
                return false;
            }
            var signed = TimestampUtc.Value.ToString("u");
            if (nowUtc - TimestampUtc.Value > RecentSignature)
            {
                reason = "signed " + signed + ", more than " + RecentSignature.TotalDays + " days ago";
                return false;
            }
            reason = "signed recently (" + signed + ")";
            return true;
        }
    }
}
