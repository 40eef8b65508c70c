/*
 * Decides whether a file counts as part of an installed product. Its full path must lie strictly
 * under a folder taken from the machine registry: uninstall entries with a listed publisher, plus
 * an application path value. Neither the file nor any folder up to the volume root may be a
 * reparse point. Each of them must have a trusted owner and allow rules that grant dangerous
 * rights only to trusted accounts. The installed folder and the folders below it are checked
 * against ChangeRights, the folders above it against ReplaceRights, and the file against
 * ChangeRights. Refusals, including the caught exceptions, return false with a reason.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace Nordalix.LimeMaintenanceService
{
  /// <summary>
  /// Tells whether a file lies inside the folder of an installed Lime
  /// product, and whether only trusted accounts can change the file and the
  /// folders on its path.
  /// </summary>
  public static class InstalledModules
  {
    /// <summary>
    /// Reads the installed folders from the registry again on every call, and passes log through so
    /// that skipped uninstall entries are reported.
    /// </summary>
    public static bool IsInstalledModule(string fullPath, Action<string> log, out string reason)
    {
      return IsInstalledModule(fullPath, InstalledFolders(log), out reason);
    }

    /// <param name="fullPath">
    /// The file to check.
    /// </param>
    public static bool IsInstalledModule(string fullPath, IEnumerable<string> installedFolders, out string reason)
    {
      try
      {
        // Resolving the full path first removes relative segments, so C:\App\..\Other\x.dll is
        // compared as C:\Other\x.dll.
        var path = Path.GetFullPath(fullPath);
        // Each candidate ends in exactly one separator, so C:\App\ does not match
        // C:\AppData\x.dll; when installed folders nest, the longest match wins, and that
        // innermost folder decides where the stricter check ends.
        var folder = installedFolders
          .Select(NormalizeFolder)
          .Where(candidate => candidate != null && IsInside(path, candidate))
          .OrderByDescending(candidate => candidate.Length)
          .FirstOrDefault();
        if (folder == null)
        {
          reason = path + " is not inside the folder of an installed Lime product";
          return false;
        }

        // A file that is a reparse point is refused before any of its rights are read.
        if ((File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0)
        {
          reason = path + " is a link";
          return false;
        }

        // Stays true while the walk is at or below the installed folder, and becomes false only
        // after that folder itself has been checked.
        var trustedSubjectsOnly = true;
        var pathFolder = Path.GetDirectoryName(path);
        var folderOfPath = folder.TrimEnd(Path.DirectorySeparatorChar);
        // Climbs from the file's folder to the volume root, where Parent is null, so the root is
        // checked as well.
        for (var current = new DirectoryInfo(pathFolder); current != null; current = current.Parent)
        {
          if ((current.Attributes & FileAttributes.ReparsePoint) != 0)
          {
            reason = current.FullName + " on the path of " + path + " is a link";
            return false;
          }

          if (!OnlyTrustedAccountsCanChange(
            current.GetAccessControl(AccessControlSections.Access | AccessControlSections.Owner),
            trustedSubjectsOnly,
            IsVolumeRoot(current.FullName),
            out var reasonforFolder))
          {
            reason = current.FullName + " on the path of " + path + ": " + reasonforFolder;
            return false;
          }

          // Both sides are compared without trailing separators and ignoring case, so C:\App\ and
          // C:\app match.
          if (string.Equals(current.FullName.TrimEnd(Path.DirectorySeparatorChar), folderOfPath, StringComparison.OrdinalIgnoreCase))
          {
            trustedSubjectsOnly = false;
          }
        }

        // The file is always checked against the full ChangeRights set and never as a volume root.
        if (!OnlyTrustedAccountsCanChange(
          File.GetAccessControl(path, AccessControlSections.Access | AccessControlSections.Owner),
          true,
          false,
          out var reasonForFile))
        {
          reason = path + ": " + reasonForFile;
          return false;
        }

        reason = path + " is inside the installed folder " + folder;
        return true;
      }
      catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException || ex is System.Security.SecurityException || ex is InvalidOperationException)
      {
        // Any of the listed exceptions, for example an unreadable folder ACL, becomes a refusal
        // instead of reaching the caller.
        reason = "the rights on the path of " + fullPath + " could not be read: " + ex.Message;
        return false;
      }
    }

    /// <summary>
    /// Whether only SYSTEM, Administrators and TrustedInstaller can change the
    /// object. Grants to the owner placeholders count as grants to the owner.
    /// </summary>
    /// <param name="withinInstalledFolder">
    /// Whether the object lies inside the installed folder, where changing
    /// its contents counts too. Above that folder, only replacing, removing or
    /// taking over the object counts.
    /// </param>
    public static bool OnlyTrustedAccountsCanChange(FileSystemSecurity security, bool withinInstalledFolder, bool volumeRoot, out string reason)
    {
      // The owner is read as a SID so it can be compared with TrustedAccounts; a missing or
      // untrusted owner fails before any rule is examined.
      var owner = security.GetOwner(typeof(SecurityIdentifier)) as SecurityIdentifier;
      if (owner == null || !TrustedAccounts.Contains(owner))
      {
        reason = "owned by " + (owner?.Value ?? "no one");
        return false;
      }

      // Example: above the installed folder, WriteData granted to any account is tolerated, but
      // Delete or TakeOwnership granted to an untrusted account fails.
      var dangerous = withinInstalledFolder ? ChangeRights : ReplaceRights;
      if (volumeRoot)
      {
        // At a volume root a Delete grant is not counted, while the other rights still are.
        dangerous &= ~FileSystemRights.Delete;
      }

      // Both explicit and inherited rules are read, with identities translated to SIDs.
      var rules = security.GetAccessRules(true, true, typeof(SecurityIdentifier));
      foreach (FileSystemAccessRule rule in rules)
      {
        // Deny rules are skipped, and so are inherit-only rules, which only pass to children and
        // do not apply to this object.
        if (rule.AccessControlType != AccessControlType.Allow || (rule.PropagationFlags & PropagationFlags.InheritOnly) != 0)
        {
          continue;
        }

        // Generic bits are expanded first, so a rule stored as GENERIC_ALL or GENERIC_WRITE is
        // judged by the specific rights it stands for.
        var granted = MapGenericRights(rule.FileSystemRights) & dangerous;
        if (granted == 0)
        {
          continue;
        }

        var subject = (SecurityIdentifier)rule.IdentityReference;
        // A grant to CREATOR OWNER or OWNER RIGHTS is judged as a grant to the actual owner, who
        // has already passed the owner check.
        if (OwnerPlaceholders.Contains(subject))
        {
          subject = owner;
        }

        if (!TrustedAccounts.Contains(subject))
        {
          // The reason names only the dangerous rights of this rule, printed through the flags
          // formatting of FileSystemRights.
          reason = $"{rule.IdentityReference.Value} has {granted}";
          return false;
        }
      }

      reason = "only SYSTEM, Administrators and TrustedInstaller can change it";
      return true;
    }

    /// <summary>
    /// Only a drive root such as C:\ or C:/ qualifies; UNC share roots and longer paths do not.
    /// </summary>
    public static bool IsVolumeRoot(string folder)
    {
      return folder != null
        && folder.Length == 3
        && char.IsLetter(folder[0])
        && folder[1] == ':'
        && (folder[2] == '\\' || folder[2] == '/');
    }

    /// <summary>
    /// Keeps the original bits and adds their specific equivalents, so a rule holding only
    /// 0x10000000 also gets FullControl and meets any dangerous set.
    /// </summary>
    private static FileSystemRights MapGenericRights(FileSystemRights rights)
    {
      var generic = rights;
      if ((generic & (FileSystemRights)GenericAll) != 0)
      {
        rights |= FileSystemRights.FullControl;
      }

      if ((generic & (FileSystemRights)GenericWrite) != 0)
      {
        rights |= FileSystemRights.Write;
      }

      return rights;
    }

    /// <summary>
    /// Every folder registered by an installed Lime product. Nothing at all is
    /// trusted when no product is registered.
    /// </summary>
    public static IList<string> InstalledFolders(Action<string> skipped)
    {
      var folders = new List<string>();
      // Both registry views are read to find entries written by 32-bit and 64-bit installers; a
      // folder found in both views is added once.
      foreach (var view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
      {
        using var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view);
        using (var uninstall = hive.OpenSubKey(UninstallKey))
        {
          if (uninstall != null)
          {
            // When the uninstall key is missing, only the application path value is read.
            AddUninstallFolders(uninstall, folders, skipped);
          }
        }

        using (var lime = hive.OpenSubKey(LimeKey))
        {
          // A missing key or a value that is not a string gives null, which AddFolder ignores.
          AddFolder(folders, lime?.GetValue("ApplicationPath") as string);
        }
      }

      // The list may be empty, and then no path is inside an installed folder.
      return folders;
    }

    /// <summary>
    /// Adds the install location, and the folder of the cached bundle, of
    /// every uninstall entry with a known publisher.
    /// </summary>
    public static void AddUninstallFolders(RegistryKey uninstall, List<string> folders, Action<string> skipped)
    {
      // Each entry has its own try block, so one unreadable entry is reported through skipped and
      // the remaining entries are still read.
      foreach (var name in uninstall.GetSubKeyNames())
      {
        try
        {
          using var product = uninstall.OpenSubKey(name);
          var publisher = product?.GetValue("Publisher") as string;
          // The trimmed publisher must equal a listed name, ignoring case; a prefix or partial
          // match is not enough.
          if (publisher == null || !Publishers.Contains(publisher.Trim(), StringComparer.OrdinalIgnoreCase))
          {
            continue;
          }

          AddFolder(folders, product.GetValue("InstallLocation") as string);
          var bundleCache = product.GetValue("BundleCachePath") as string;
          // Only a fully qualified cache path adds its containing folder.
          if (IsFullyQualified(bundleCache))
          {
            AddFolder(folders, Path.GetDirectoryName(bundleCache));
          }
        }
        catch (Exception ex) when (ex is System.Security.SecurityException || ex is UnauthorizedAccessException || ex is IOException)
        {
          skipped?.Invoke("Skipped the uninstall entry " + uninstall.Name + "\\" + name + ": " + ex.Message);
        }
      }
    }

    private static void AddFolder(List<string> folders, string folder)
    {
      // Duplicates are found by the raw string ignoring case, so C:\App and C:\App\ are both kept
      // until NormalizeFolder makes them equal.
      if (IsFullyQualified(folder) && !folders.Contains(folder, StringComparer.OrdinalIgnoreCase))
      {
        folders.Add(folder);
      }
    }

    private static bool IsFullyQualified(string path)
    {
      // Blank values and invalid path characters are rejected here, before any Path method sees
      // them.
      if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
      {
        return false;
      }

      // UNC paths are accepted; drive-relative forms such as C:App and rooted forms such as \App
      // are rejected.
      if (path.StartsWith(@"\\", StringComparison.Ordinal))
      {
        return true;
      }

      return path.Length >= 3
        && char.IsLetter(path[0])
        && path[1] == ':'
        && (path[2] == '\\' || path[2] == '/');
    }

    private static string NormalizeFolder(string folder)
    {
      if (!IsFullyQualified(folder))
      {
        return null;
      }

      try
      {
        // Leaves exactly one trailing separator, so C:\App\\ becomes C:\App\.
        return Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
      }
      catch (Exception ex) when (ex is ArgumentException || ex is NotSupportedException || ex is PathTooLongException)
      {
        return null;
      }
    }

    private static bool IsInside(string path, string folder)
    {
      // The length check leaves out the folder itself, so only paths beneath it count.
      return path.StartsWith(folder, StringComparison.OrdinalIgnoreCase) && path.Length > folder.Length;
    }

    private static readonly string[] Publishers = { "Northwind Systems", "Northwind Systems Ltd", "Nordalix" };

    // S-1-5-18
    // S-1-5-32-544
    // S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464
    private static readonly SecurityIdentifier[] TrustedAccounts =
    {
      new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
      new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null),
      new SecurityIdentifier("S-1-5-80-956008885-3418522649-1831038044-1853292631-2271478464"),
    };
    /*
    * CREATOR OWNER (S-1-3-0) and OWNER RIGHTS (S-1-3-4)
    * stand for the owner of the object.
    */
    private static readonly SecurityIdentifier[] OwnerPlaceholders =
    {
      new SecurityIdentifier(WellKnownSidType.CreatorOwnerSid, null),
      new SecurityIdentifier("S-1-3-4"),
    };

    // Generic file system rights
    private const int GenericAll = 0x10000000;
    private const int GenericWrite = 0x40000000;

    private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
    private const string LimeKey = @"SOFTWARE\Nordalix\Lime";

    // Rights that change an object inside an installed folder.
    private const FileSystemRights ChangeRights =
      FileSystemRights.WriteData | FileSystemRights.AppendData
      | FileSystemRights.WriteExtendedAttributes
      | FileSystemRights.DeleteSubdirectoriesAndFiles
      | FileSystemRights.WriteAttributes | FileSystemRights.Delete
      | FileSystemRights.ChangePermissions | FileSystemRights.TakeOwnership;

    // Rights that remove, replace or take over a folder above an installed
    // folder.
    private const FileSystemRights ReplaceRights =
      FileSystemRights.DeleteSubdirectoriesAndFiles
      | FileSystemRights.Delete | FileSystemRights.ChangePermissions
      | FileSystemRights.TakeOwnership;

    // What GENERIC_WRITE stands for on a file.
    private const FileSystemRights FileGenericWrite = FileSystemRights.Write;
  }
}
