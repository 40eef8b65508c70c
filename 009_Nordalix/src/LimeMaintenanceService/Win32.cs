/*
 * Declares the native Windows constants, structures and functions used to check Authenticode
 * signatures with WinVerifyTrust and to start a process under a duplicated token in another
 * session. The enums give names to wintrust values, and the structures follow the native field
 * order, so a field cannot be reordered or dropped without breaking marshalling.
 * GetLastErrorString turns the error left by functions declared with SetLastError into text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using Microsoft.Win32.SafeHandles;
using System.Security.Principal;

namespace Nordalix.LimeMaintenanceService
{
    /// <summary>
    /// Selects which member of the WINTRUST_DATA union pFile points to; File means a
    /// WINTRUST_FILE_INFO.
    /// </summary>
    internal enum WinTrustDataChoice : uint
    {
        File = 0x00000001,
        Catalog = 0x00000002,
        Blob = 0x00000003,
        Signer = 0x00000004,
        Certificate = 0x00000005
    }

    /// <summary>
    /// Controls whether WinVerifyTrust may show its own dialogs; None shows none.
    /// </summary>
    internal enum WinTrustDataUIChoice : uint
    {
        All = 1,
        None = 2,
        NoBad = 3,
        NoGood = 4
    }

    internal enum WinTrustDataRevocationChecks : uint
    {
        None = 0x00000000,
        WholeChain = 0x00000001
    }

    /// <summary>
    /// Verify keeps the verification state in hWVTStateData for the WTHelper functions. A second
    /// call with Close is then needed to release that state.
    /// </summary>
    internal enum WinTrustDataStateAction : uint
    {
        Ignore = 0x00000000,
        Verify = 0x00000001,
        Close = 0x00000002,
        AutoCache = 0x00000003,
        AutoCacheFlush = 0x00000004
    }

    internal enum WinTrustDataUIContext : uint
    {
        Execute = 0,
        Install = 1
    }

    /// <summary>
    /// Marked as flags, so members can be combined with |.
    /// </summary>
    [Flags]
    internal enum WinTrustDataProvFlags : uint
    {
        UseIe4TrustFlag = 0x00000001,
        NoIe4ChainFlag = 0x00000002,
        NoPolicyUsageFlag = 0x00000004,
        RevocationCheckNone = 0x00000010,
        RevocationCheckEndCert = 0x00000020,
        RevocationCheckChain = 0x00000040,
        RevocationCheckChainExcludeRoot = 0x00000080,
        SaferFlag = 0x00000100,
        HashOnlyFlag = 0x00000200,
        UseDefaultOsverCheck = 0x00000400,
        LifetimeSigningFlag = 0x00000800,
        CacheOnlyUrlRetrieval = 0x00001000,
        DisableMD2andMD4 = 0x00002000
    }

    /// <summary>
    /// WinVerifyTrust returns HRESULT values. A code not listed here still arrives as an unnamed
    /// value of this enum.
    /// </summary>
    internal enum WinVerifyTrustResult : uint
    {
        Success = 0,
        ProviderUnknown = 0x800B0001,
        ActionUnknown = 0x800B0002,
        SubjectFormUnknown = 0x800B0003,
        SubjectNotTrusted = 0x800B0004,
        FileNotSigned = 0x800B0100,
        SubjectExplicitlyDistrusted = 0x800B0111,
        SignatureOrFileCorrupt = 0x80096010,
        SubjectCertExpired = 0x800B0101,
        SubjectCertificateRevoked = 0x800B010C
    }

    /// <summary>
    /// The Windows functions the service calls to verify and start installers.
    /// </summary>
    internal static class Win32
    {
        /// <summary>
        /// Token access rights, which Run combines into the mask it passes to DuplicateTokenEx.
        /// </summary>
        public const uint TOKEN_ASSIGN_PRIMARY = 0x0001;
        public const uint TOKEN_DUPLICATE = 0x0002;
        public const uint TOKEN_QUERY = 0x0008;
        public const uint TOKEN_QUERY_SOURCE = 0x0010;
        public const uint TOKEN_ADJUST_DEFAULT = 0x0080;
        public const uint TOKEN_ADJUST_SESSIONID = 0x0100;

        /// <summary>
        /// Process creation flags passed to CreateProcessAsUser.
        /// </summary>
        public const uint CREATE_NEW_CONSOLE = 0x00000010;
        public const uint CREATE_UNICODE_ENVIRONMENT = 0x00000400;
        public const uint CREATE_DEFAULT_ERROR_MODE = 0x04000000;

        /// <summary>
        /// The handle value -1, which many kernel32 functions return on failure.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        /// <summary>
        /// Only the members in use are declared, with their native numeric values.
        /// </summary>
        public enum SecurityImpersonationLevel
        {
            SecurityImpersonation = 2
        }

        public enum TOKEN_TYPE
        {
            TokenPrimary = 1
        }

        public enum TOKEN_INFORMATION_CLASS
        {
            TokenSessionId = 12
        }

        /// <summary>
        /// The Unicode layout marshals the string fields as UTF-16 pointers. Callers set cb to the
        /// structure's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        /// <summary>
        /// Filled by CreateProcessAsUser. The caller owns both handles and must close them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// cbStruct must hold the size of the structure, and pcwszFilePath names the file to check.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// The layout must match the native WINTRUST_DATA field for field. pFile points to
        /// unmanaged memory holding the structure chosen by dwUnionChoice.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public WinTrustDataUIChoice dwUIChoice;
            public WinTrustDataRevocationChecks fdwRevocationChecks;
            public WinTrustDataChoice dwUnionChoice;
            public IntPtr pFile;
            public WinTrustDataStateAction dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public WinTrustDataProvFlags dwProvFlags;
            public WinTrustDataUIContext dwUIContext;
            public IntPtr pSignatureSettings;
        }

        // The start of CRYPT_PROVIDER_SGNR; sftVerifyAsOf is a FILETIME of two 32-bit halves.
        [StructLayout(LayoutKind.Sequential)]
        public struct CRYPT_PROVIDER_SGNR
        {
            public uint cbStruct;
            public uint sftVerifyAsOfLow;
            public uint sftVerifyAsOfHigh;
            public uint csCertChain;
            public IntPtr pasCertChain;
            public uint dwSignerType;
            public IntPtr psSigner;
            public uint dwError;
            public uint csCounterSigners;
            public IntPtr pasCounterSigners;
            public IntPtr pChainContext;
        }

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// The reliability contract allows the call inside constrained execution regions.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// The token comes back as a SafeAccessTokenHandle, so it is closed by Dispose rather than
        /// by CloseHandle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out SafeAccessTokenHandle tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool DuplicateTokenEx(IntPtr hExistingToken, uint dwDesiredAccess, IntPtr lpTokenAttributes,
            SecurityImpersonationLevel impersonationLevel, TOKEN_TYPE tokenType, out SafeAccessTokenHandle phNewToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool SetTokenInformation(IntPtr tokenHandle, TOKEN_INFORMATION_CLASS tokenInformationClass,
            IntPtr tokenInformation, int tokenInformationLength);

        /// <summary>
        /// Yields the primary token of the user logged on in the given session.
        /// </summary>
        [DllImport("wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSQueryUserToken(uint sessionId, out SafeAccessTokenHandle phToken);

        /// <summary>
        /// The block returned here must be released with DestroyEnvironmentBlock.
        /// </summary>
        [DllImport("userenv.dll", SetLastError = true)]
        public static extern bool CreateEnvironmentBlock(out IntPtr lpEnvironment, IntPtr hToken, bool bInherit);

        [DllImport("userenv.dll", SetLastError = true)]
        public static extern bool DestroyEnvironmentBlock(IntPtr lpEnvironment);

        /// <summary>
        /// Returns false on failure; the error is then available from GetLastErrorString.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool CreateProcessAsUser(IntPtr hToken, string lpApplicationName, string lpCommandLine,
            IntPtr lpProcessAttributes, IntPtr lpThreadAttributes, bool bInheritHandles, uint dwCreationFlags,
            IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        /// <summary>
        /// The Guid is marshalled as a pointer to the action id. The result is returned directly,
        /// so the last-error value isn't used.
        /// </summary>
        [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
        public static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hwnd,
            [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// Takes the hWVTStateData left by a Verify call and returns the provider data that the
        /// signer lookup reads.
        /// </summary>
        [DllImport("wintrust.dll")]
        public static extern IntPtr WTHelperProvDataFromStateData(IntPtr hStateData);

        /// <summary>
        /// idxSigner 0 is the first signer. When fCounterSigner is true, idxCounterSigner selects
        /// one of that signer's countersigners instead.
        /// </summary>
        [DllImport("wintrust.dll")]
        public static extern IntPtr WTHelperGetProvSignerFromChain(IntPtr pProvData, uint idxSigner, bool fCounterSigner, uint idxCounterSigner);

        /// <summary>
        /// The text of the last Win32 error of the calling thread.
        /// </summary>
        public static string GetLastErrorString()
        {
            // Must be called right after the failing call, because any later P/Invoke declared
            // with SetLastError overwrites the value. Win32Exception supplies the system's message
            // text.
            return new Win32Exception(Marshal.GetLastWin32Error()).Message;
        }
    }
}
