/*
 * Handles the service command that starts an installer in a user's session. The message's path,
 * argument string and session id are checked, the file is copied to a staging folder, and the copy
 * is then verified by signature, version resource name and Burn engine version before it is
 * launched. InstallerArguments filters the argument string, and MayRun decides from the signature
 * and from whether the requested file is an installed module. Run calls both, then builds a
 * primary token from the service's own token, moves it into the target session and starts the copy
 * with the user's environment. Launches, launch failures and dropped arguments are written to the
 * service event log.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Nordalix.AutoUpdate.Certificate;
using Nordalix.LimeMaintenanceService.Messaging;
using Nordalix.Logger;
using Microsoft.Win32.SafeHandles;

namespace Nordalix.LimeMaintenanceService.MessageHandlers
{
    public static class RunNordalixExecutable
    {
        /// <summary>
        /// Returns the SHA-256 of the file as 64 uppercase hex characters, with the dashes of
        /// BitConverter.ToString removed. Any exception is turned into text, so the event log entry
        /// that uses it is still written.
        /// </summary>
        private static string Sha256(string path)
        {
            try
            {
                using (var sha = SHA256.Create())
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "");
                }
            }
            catch (Exception e)
            {
                return "not computed (" + e.Message + ")";
            }
        }

        // Installer switches that are passed on. One of the unattended switches is
        // required; every other requested argument is logged and left out.
        private static readonly string[] UnattendedSwitches =
            new string[] { "/passive", "/quiet", "/silent", "/verysilent" };

        /// <summary>
        /// Matching against this list is case-insensitive, so /QUIET or /NoRestart are accepted
        /// too.
        /// </summary>
        private static readonly string[] AllowedSwitches =
            UnattendedSwitches
            .Concat(new string[] { "/repair", "/suppressmsgboxes", "/norestart" })
            .ToArray();

        // LaunchLime=0 or LaunchLime=1, with or without a leading slash, is passed on too.
        private static readonly Regex LaunchLimeArgument = new Regex(
            "^/?LaunchLime=[01]$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// Splits the requested installer arguments into the ones that are passed on
        /// and the ones that are dropped, and gives up on installers without an
        /// unattended switch.
        /// </summary>
        public static string InstallerArguments(string requested, ILogger logger)
        {
            var passed = new List<string>();
            var dropped = new List<string>();
            // A null request is treated as empty, which then ends in the exception below.
            // Arguments are split on spaces and tabs only, so a quoted value containing a space
            // becomes several pieces, each checked on its own.
            foreach (var argument in (requested ?? "")
                         .Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Example: "/quiet /log out.txt LaunchLime=1" passes /quiet and LaunchLime=1, and
                // drops /log and out.txt.
                if (AllowedSwitches.Contains(argument, StringComparer.OrdinalIgnoreCase) ||
                    LaunchLimeArgument.IsMatch(argument))
                {
                    passed.Add(argument);
                }
                else
                {
                    if (logger != null)
                        logger.Log("Dropping requested installer argument " + argument);
                    dropped.Add(argument);
                }
            }

            // The dropped arguments are written to the event log before the unattended check, so
            // they are recorded even when the call then throws.
            if (dropped.Count > 0)
            {
                ServiceEventLog.Write(
                    1003, EventLogEntryType.Warning,
                    "Requested installer arguments that were not passed on: " +
                    string.Join(" ", dropped), logger);
            }

            // Only passed switches count here. An unattended switch has to come from the request;
            // it is never added.
            if (!passed.Any(argument => UnattendedSwitches.Contains(
                argument, StringComparer.OrdinalIgnoreCase)))
            {
                throw new ArgumentException(
                    "The installer arguments contain no unattended switch (/passive, /quiet, /silent or /verysilent).");
            }

            // /norestart is always present in the result. With the example above, the result is
            // "/quiet LaunchLime=1 /norestart".
            if (!passed.Contains("/norestart", StringComparer.OrdinalIgnoreCase))
                passed.Add("/norestart");

            return string.Join(" ", passed);
        }

        // Oldest WiX Burn engine version of bundles the service will run.
        private static readonly Version MinimumBurnVersion = new Version(3, 14, 1);

        /// <summary>
        /// A module must carry a trusted signature by Lime. An installed module is
        /// then allowed to run; a module that isn't installed only when it has been
        /// signed recently.
        /// </summary>
        public static bool MayRun(bool installed, SignatureInfo sig, DateTime nowUtc,
                                  out string reason)
        {
            // The checks run in a fixed order and the first failure sets the reason; reason is
            // assigned on every path. The trust result is printed as eight hex digits.
            if (sig == null || !sig.Trusted)
            {
                reason = sig == null
                    ? "no signature information"
                    : string.Format(
                        "the signature is not trusted (WinVerifyTrust 0x{0:X8})",
                        sig.TrustResult);
                return false;
            }
            // A trusted signature alone is not enough; the signing certificate also has to pass
            // LimeCertificate.CertificateIsValid.
            if (sig.Signer == null || !LimeCertificate.CertificateIsValid(sig.Signer))
            {
                reason = "the signer " + (sig.Signer?.Subject ?? "(none)") + " is not Lime";
                return false;
            }
            // An installed module is allowed without looking at when it was signed.
            if (installed)
            {
                reason = "installed module";
                return true;
            }

            string recencyReason;
            // For other files SignedRecently decides and its reason is passed on. When there is no
            // timestamp, that reason is used without the prefix.
            if (!sig.SignedRecently(nowUtc, out recencyReason))
            {
                reason = sig.TimestampUtc == null
                    ? recencyReason
                    : "not installed and " + recencyReason;
                return false;
            }
            reason = recencyReason;
            return true;
        }

        /// <summary>
        /// Invalid input and refused files make the method throw. Once the token and process steps
        /// begin, a failure is only logged and the method returns without throwing.
        /// </summary>
        public static void Run(Message msg, ILogger logger)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            if (msg.Command != ServiceCommand.RunNordalixExecutable)
                throw new ArgumentException("msg");

            // Arguments: executable path, installer arguments, session id.
            if (msg.Arguments.Length != 3)
            {
                throw new ArgumentException(
                    "Invalid number of arguments, got " + msg.Arguments.Length);
            }

            var executablePath = msg.Arguments[0];
            if (string.IsNullOrEmpty(executablePath))
                throw new ArgumentException("Invalid executable: empty");

            // GetFullPath resolves a relative path against the service's current directory and
            // throws on malformed paths. The rooted check runs on its result.
            executablePath = Path.GetFullPath(executablePath);
            if (!Path.IsPathRooted(executablePath))
                throw new ArgumentException("Invalid path: " + executablePath);

            if (!File.Exists(executablePath))
                throw new ArgumentException("Executable not found: " + executablePath);

            // Arguments are filtered before the session id is parsed, so a request without an
            // unattended switch fails even if its session id is also bad.
            var arguments = InstallerArguments(msg.Arguments[1], logger);

            // int.Parse throws on text that is not an integer. Session 0 and negative ids are
            // refused by the next check.
            var sessionId = int.Parse(msg.Arguments[2]);

            if (sessionId <= 0)
                throw new ArgumentException("Invalid session id.");

            // Check whether the requested file is an installed module before it
            // is copied to the staging folder.
            var requestedPath = executablePath;
            bool installed;
            string installedReason;
            // The installed check uses the path as requested, because the staged copy lies in the
            // staging folder. Messages from the callback reach the logger when there is one.
            installed = InstalledModules.IsInstalledModule(
                requestedPath, message => logger?.Log(message), out installedReason);
            logger?.Log(string.Format("Installed module: {0} ({1})", installed, installedReason));

            // From here on executablePath is the staged copy. The signature, version resource,
            // Burn version, hash and launch all refer to it, while requestedPath is kept for
            // messages.
            executablePath = InstallerStaging.Stage(requestedPath, logger);

            // The copy stays open with read-only sharing until the process has been started and
            // hashed. While it is open, no other handle can be opened on it for writing.
            using (var stream = new FileStream(
                executablePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                SignatureInfo signature;
                string recencyReason;
                try
                {
                    // Only CryptographicException is wrapped. The refusal below is an
                    // InvalidOperationException and leaves the method unchanged.
                    signature = SignatureInfo.Read(executablePath);
                    if (!MayRun(installed, signature, DateTime.UtcNow, out recencyReason))
                    {
                        throw new InvalidOperationException(
                            "Refused " + requestedPath + " (copy " + executablePath + "): " +
                            recencyReason + ". Installed module: " + installedReason + ".");
                    }
                }
                catch (CryptographicException ex)
                {
                    throw new InvalidOperationException(
                        "Failed to validate certificate for file " + executablePath, ex);
                }

                // MayRun returns true only with a non-null signature and signer, so Signer.Subject
                // can be read here. The timestamp is printed in the universal sortable "u" format,
                // or as "none".
                var signer = signature.Signer.Subject;
                var timestamp = signature.TimestampUtc?.ToString("u") ?? "none";
                logger?.Log("Signature of " + executablePath + " is OK: " +
                            recencyReason + ", signer " + signer + ", timestamp " + timestamp);

                // The version resource's original file name must begin with lowercase "setup". The
                // comparison is case-sensitive and uses the current culture.
                if (!FileVersionInfo.GetVersionInfo(executablePath).OriginalFilename
                        .StartsWith("setup"))
                {
                    throw new InvalidOperationException(
                        executablePath + " is not a valid installer");
                }

                // Refuse WiX Burn bundles built with an engine older than the minimum version.
                Version engineVersion;
                // Files that are not Burn bundles skip the version check. engineVersion is read
                // later only when isBundle is true.
                var isBundle = BurnBundle.TryGetEngineVersion(executablePath, out engineVersion);
                if (isBundle)
                {
                    if (engineVersion < MinimumBurnVersion)
                    {
                        throw new InvalidOperationException(string.Format(
                            "{0} uses WiX Burn {1}; the service runs bundles from Burn {2} on.",
                            requestedPath, engineVersion, MinimumBurnVersion));
                    }
                    logger?.Log(string.Format("WiX Burn engine version {0}", engineVersion));
                }

                logger?.Log("Running verified executable " + executablePath +
                            " (requested " + requestedPath + ")");

                // The current process is the service itself, and its token is the one the
                // installer will run with.
                var processHandle = Win32.GetCurrentProcess();
                if (processHandle == IntPtr.Zero)
                {
                    logger?.Log("Could not get current process");
                    return;
                }

                SafeAccessTokenHandle hToken;
                // TOKEN_DUPLICATE is the only right DuplicateTokenEx needs on the source token.
                if (!Win32.OpenProcessToken(processHandle,
                                            Win32.TOKEN_DUPLICATE,
                                            out hToken))
                {
                    logger?.Log("Failed to get access token for current process.");
                    return;
                }

                SafeAccessTokenHandle primaryToken = null, userToken = null;
                var environmentBlock = IntPtr.Zero;
                var launchEnvironment = IntPtr.Zero;
                try
                {
                    // These are the access rights requested for the duplicate.
                    // TOKEN_ADJUST_SESSIONID lets SetTokenInformation change the session, and
                    // TOKEN_ASSIGN_PRIMARY lets CreateProcessAsUser use the token.
                    var dwCreationFlags = Win32.TOKEN_ADJUST_DEFAULT |
                                          Win32.TOKEN_ADJUST_SESSIONID |
                                          Win32.TOKEN_QUERY |
                                          Win32.TOKEN_QUERY_SOURCE |
                                          Win32.TOKEN_DUPLICATE |
                                          Win32.TOKEN_ASSIGN_PRIMARY;

                    // CreateProcessAsUser takes a primary token, so the copy is made as
                    // TokenPrimary.
                    if (!Win32.DuplicateTokenEx(hToken.DangerousGetHandle(),
                                                dwCreationFlags,
                                                IntPtr.Zero,
                                                Win32.SecurityImpersonationLevel.SecurityImpersonation,
                                                Win32.TOKEN_TYPE.TokenPrimary, out primaryToken))
                    {
                        logger?.Log("Could not duplicate token");
                        return;
                    }

                    // The duplicate replaces the original in hToken. primaryToken is cleared so
                    // the finally block disposes the duplicate only once.
                    hToken.Dispose();
                    hToken = primaryToken;
                    primaryToken = null;

                    var sessionInformation = IntPtr.Zero;
                    try
                    {
                        // The session id is passed as the four bytes of the int in an unmanaged
                        // buffer. The inner finally frees that buffer even on the early return.
                        sessionInformation = Marshal.AllocHGlobal(4);
                        Marshal.Copy(BitConverter.GetBytes(sessionId), 0, sessionInformation, 4);

                        // Moving the token into the user's session places the started process,
                        // still with the service's identity, in that session.
                        var tokenSessionSet = Win32.SetTokenInformation(hToken.DangerousGetHandle(),
                                                                        Win32.TOKEN_INFORMATION_CLASS.TokenSessionId,
                                                                        sessionInformation,
                                                                        4);
                        if (!tokenSessionSet)
                        {
                            logger?.Log("Failed to set token information: " + Win32.GetLastErrorString());
                            return;
                        }
                    }
                    finally
                    {
                        if (sessionInformation != IntPtr.Zero)
                            Marshal.FreeHGlobal(sessionInformation);
                    }

                    logger?.Log("Creating environment block");
                    // The user's token is taken only to build that user's environment block; the
                    // process itself still runs with hToken.
                    if (!Win32.WTSQueryUserToken((uint)sessionId, out userToken))
                    {
                        logger?.Log("Failed to get user token: " + Win32.GetLastErrorString());
                        return;
                    }

                    // With bInherit false, the block holds only the user's variables and none of
                    // the service's.
                    if (!Win32.CreateEnvironmentBlock(out environmentBlock,
                                                      userToken.DangerousGetHandle(),
                                                      false))
                    {
                        logger?.Log("Failed to create environment block for user: " +
                                    Win32.GetLastErrorString());
                        return;
                    }

                    // Point TEMP and TMP of the installer at the staging temp folder.
                    launchEnvironment = InstallerStaging.ReplaceEnvironmentVariables(
                        environmentBlock, new Dictionary<string, string>
                        {
                            ["TEMP"] = InstallerStaging.TempFolder,
                            ["TMP"] = InstallerStaging.TempFolder
                        });

                    logger?.Log("Launching...");

                    var processInformation = new Win32.PROCESS_INFORMATION();
                    var startupInformation = new Win32.STARTUPINFO();
                    // cb gives the native side the size of the structure.
                    startupInformation.cb = Marshal.SizeOf(typeof(Win32.STARTUPINFO));

                    // Names the interactive window station and its default desktop, so the
                    // installer's windows appear on the session's desktop.
                    startupInformation.lpDesktop = "winsta0\\Default";

                    // The path is quoted so spaces in it don't split it. With lpApplicationName
                    // null, the program is taken from this first token, e.g.
                    // "C:\Staging\setup.exe" /quiet /norestart.
                    var commandLine = "\"" + executablePath + "\" " + arguments;
                    // CREATE_UNICODE_ENVIRONMENT matches the UTF-16 block from
                    // CreateEnvironmentBlock. Handles are not inherited, and a null current
                    // directory gives the installer the service's own.
                    var hProcess = Win32.CreateProcessAsUser(hToken.DangerousGetHandle(),
                                                             null,
                                                             commandLine,
                                                             IntPtr.Zero,
                                                             IntPtr.Zero,
                                                             false,
                                                             Win32.CREATE_UNICODE_ENVIRONMENT |
                                                              Win32.CREATE_NEW_CONSOLE |
                                                              Win32.CREATE_DEFAULT_ERROR_MODE,
                                                             launchEnvironment,
                                                             null,
                                                             ref startupInformation,
                                                             out processInformation);
                    // hProcess holds the call's success flag. On failure, the Win32 error is read
                    // first, before later calls can change it, and then goes to the log and to
                    // event 1002.
                    if (!hProcess)
                    {
                        var error = Win32.GetLastErrorString();
                        logger?.Log("Failed to launch process: " + error);
                        ServiceEventLog.Write(
                            1002, EventLogEntryType.Warning,
                            "Could not start " + executablePath +
                            " (requested " + requestedPath + "): " + error, logger);
                        return;
                    }

                    // Close the thread and process handles to prevent resource leaks
                    Win32.CloseHandle(processInformation.hThread);
                    // The service does not wait for the installer. Both handles are closed right
                    // away and only the process id is kept.
                    Win32.CloseHandle(processInformation.hProcess);
                    logger?.Log(string.Format("Started process {0}", processInformation.dwProcessId));

                    // Event 1001 records the launch. Sha256 hashes the copy while the stream above
                    // still holds it open.
                    ServiceEventLog.Write(
                        1001, EventLogEntryType.Information,
                        string.Format(
                            "Started installer as LocalSystem in session {0}, process {1}.{2}",
                            sessionId, processInformation.dwProcessId,
                            Environment.NewLine) +
                        "Requested file: " + requestedPath + Environment.NewLine +
                        "Started copy: " + executablePath + Environment.NewLine +
                        "SHA-256: " + Sha256(executablePath) + Environment.NewLine +
                        "Signer: " + signer + Environment.NewLine +
                        "Timestamp: " + timestamp + Environment.NewLine +
                        "Installed module: " + (installed ? "yes" : "no") +
                        " (" + installedReason + ")" + Environment.NewLine +
                        "WiX Burn engine: " + (isBundle ? engineVersion.ToString()
                                                        : "not a Burn bundle") +
                        Environment.NewLine +
                        "Arguments: " + arguments, logger);
                }
                finally
                {
                    // This block runs on every early return and exception inside the try, and each
                    // resource is released only if it was obtained.
                    if (hToken != null)
                        hToken.Dispose();

                    if (primaryToken != null)
                        primaryToken.Dispose();

                    if (userToken != null)
                        userToken.Dispose();

                    if (environmentBlock != IntPtr.Zero)
                        Win32.DestroyEnvironmentBlock(environmentBlock);

                    if (launchEnvironment != IntPtr.Zero)
                        Marshal.FreeHGlobal(launchEnvironment);
                }
            }
        }
    }
}
