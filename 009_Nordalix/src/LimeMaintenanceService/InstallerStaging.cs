using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using Nordalix.Logger;

namespace Nordalix.LimeMaintenanceService
{
  /// <summary>
  /// Copies installers to protected folders of the service, from where they
  /// run with TEMP set to the service's own Temp folder.
  /// </summary>
  public static class InstallerStaging
  {
    /// <summary>
    /// Returns a new environment block, allocated with
    /// Marshal.StringToHGlobalUni, in which the given variables replace those
    /// of the same name.
    /// </summary>
    public static nint ReplaceEnvironmentVariables(
      nint environmentBlock,
      IDictionary<string, string> replacements)
    {
      var variables = new List<string>();
      for (var offset = 0; ; )
      {
        // The block is a run of null-terminated UTF-16 strings ending with an empty string.
        var variable = Marshal.PtrToStringUni(IntPtr.Add(environmentBlock, offset));
        if (string.IsNullOrEmpty(variable))
        {
          break;
        }

        offset += (variable.Length + 1) * sizeof(char);
        // Searching from index 1 keeps names that start with '=', such as per-drive entries,
        // intact.
        var separator = variable.IndexOf('=', 1);
        var name = separator > 0 ? variable.Substring(0, separator) : variable;
        // Names are compared case-insensitively, as Windows environment variables are.
        if (!replacements.Keys.Any(key => string.Equals(key, name, StringComparison.OrdinalIgnoreCase)))
        {
          variables.Add(variable);
        }
      }

      variables.AddRange(replacements.Select(pair => pair.Key + "=" + pair.Value));

      var block = new StringBuilder();
      foreach (var variable in variables)
      {
        block.Append(variable).Append('\0');
      }

      // The extra null ends the block; the caller owns the memory and frees it with
      // Marshal.FreeHGlobal.
      block.Append('\0');
      return Marshal.StringToHGlobalUni(block.ToString());
    }    
    public static string TempFolder
    {
      get { return Path.Combine(Root, "Temp"); }
    }

    private static string RunFolder
    {
      get { return Path.Combine(Root, "Run"); }
    }
    /// <summary>
    /// Puts a copy of the installer in a single use folder under Run, from
    /// where it runs with its TEMP pointing to the service's Temp folder.
    /// </summary>
    public static string Stage(string sourcePath, ILogger logger)
    {
      CreateProtectedFolder(RunFolder);
      CreateProtectedFolder(TempFolder);
      // Clearing old folders before each new run keeps the Run folder from growing without bound.
      RemoveOldRunFolders(logger);

      // A fresh random folder means a new copy can never land on a file that was already prepared
      // there.
      var folder = Path.Combine(RunFolder, Guid.NewGuid().ToString("N"));
      CreateProtectedFolder(folder);

      var target = Path.Combine(folder, Path.GetFileName(sourcePath));
      using (var source = new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read))
      using (var copy = new FileStream(target, FileMode.CreateNew, FileAccess.Write, FileShare.None))
      {
        source.CopyTo(copy);
      }

      logger?.Log($"Copied {sourcePath} to {target}");
      return target;
    }

    private static readonly string Root = AppDomain.CurrentDomain.BaseDirectory;

    // One day covers a long running update. Folders whose extraction was
    // interrupted linger until an installer happens to run after this.
    private static readonly TimeSpan RunFolderLifetime = TimeSpan.FromDays(1);

    private static readonly SecurityIdentifier[] TrustedOwners =
  {
      new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
      new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
    };
    /// <summary>
    /// Creates a folder writable only by Administrators and SYSTEM. An
    /// existing folder must be owned by one of them, and gets the same rights.
    /// </summary>
    private static void CreateProtectedFolder(string path)
    {
      var inherit = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
      var security = new DirectorySecurity();
      // Protection without keeping inherited rules, so only the rules below apply.
      security.SetAccessRuleProtection(true, false);
      foreach (var ownerSid in TrustedOwners)
      {
        security.AddAccessRule(new FileSystemAccessRule(
          ownerSid,
          FileSystemRights.FullControl,
          inherit,
          PropagationFlags.None,
          AccessControlType.Allow));
      }

      var directory = new DirectoryInfo(path);

      if (!directory.Exists)
      {
        Directory.CreateDirectory(path, security);
        return;
      }

      // A link could redirect the copy to a folder that lacks these rights.
      if ((directory.Attributes & FileAttributes.ReparsePoint) != 0)
      {
        throw new InvalidOperationException(path + " is a link. An administrator needs to remove it.");
      }

      var owner = directory.GetAccessControl(AccessControlSections.Owner).GetOwner(typeof(SecurityIdentifier));
      // An existing folder owned by anyone else is refused rather than reused.
      if (!TrustedOwners.Contains(owner))
      {
        throw new InvalidOperationException(
          $"{path} is owned by {owner}. An administrator needs to remove it.");
      }

      // Rights are reset every time, which undoes any grants added since the last run.
      directory.SetAccessControl(security);
    }

    private static void RemoveOldRunFolders(ILogger logger)
    {
      foreach (var folder in new DirectoryInfo(RunFolder).GetDirectories())
      {
        // Recent folders may still belong to an installer that is running.
        if (DateTime.UtcNow - folder.CreationTimeUtc < RunFolderLifetime)
        {
          continue;
        }

        try
        {
          folder.Delete(true);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
        {
          logger?.Log($"Could not remove old run folder {folder.FullName}: {ex.Message}");
        }

      }
    }
  }
}
