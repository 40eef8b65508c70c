using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Nordalix.LimeMaintenanceService
{
  /// <summary>Reads the engine version of a WiX Burn bundle.</summary>
  public static class BurnBundle
  {
    /// <summary>
    /// The version of the WiX Burn engine a bundle was built with, read from
    /// the bundle's stub. Returns false when the file has no Burn stub.
    /// </summary>
    public static bool TryGetEngineVersion(string path, out Version version)
    {
      version = null;

      var bytes = File.ReadAllBytes(path);
      var stubSize = FindStubSize(bytes);
      if (stubSize == null)
      {
        return false;
      }

      // A size beyond the file would make the string read below fail.
      if (stubSize.Value <= 0 || stubSize.Value > bytes.Length)
      {
        throw new InvalidOperationException(path + ": invalid Burn stub size " + stubSize.Value);
      }

      // The stub holds the engine version as a string between null
      // characters.
      var versions = Regex
        .Matches(Encoding.ASCII.GetString(bytes, 0, stubSize.Value), @"(?<=\x00)3\.\d{1,2}\.\d{1,4}\.\d{1,5}(?=\x00)")
        .Cast<Match>()
        .Select(match => match.Value)
        .Distinct()
        .ToList();
      // Zero or several distinct matches mean the version cannot be trusted, so an exception is
      // thrown.
      if (versions.Count != 1)
      {
        throw new InvalidOperationException(
          $"{path}: expected one Burn engine version in the bundle, found {versions.Count} ({string.Join(", ", versions)})");
      }

      version = Version.Parse(versions[0]);
      return true;
    }

    // Reads the stub size from the .wixburn section of a PE file.
    private static int? FindStubSize(byte[] bytes)
    {
      // Offset 60 holds the PE header offset, so the file must reach at least 64 bytes.
      if (bytes.Length < 64 || bytes[0] != 'M' || bytes[1] != 'Z')
      {
        return null;
      }

      var peOffset = BitConverter.ToInt32(bytes, 60);
      // 24 bytes cover the signature and the file header read next.
      if (peOffset <= 0 || peOffset + 24 > bytes.Length)
      {
        return null;
      }

      if (BitConverter.ToUInt32(bytes, peOffset) != 0x00004550)
      {
        return null;
      }

      var sectionCount = BitConverter.ToUInt16(bytes, peOffset + 6);
      var optionalHeaderSize = BitConverter.ToUInt16(bytes, peOffset + 20);
      // Section headers follow the optional header, whose size is in the file header.
      var firstSection = peOffset + 24 + optionalHeaderSize;

      for (var ii = 0; ii < sectionCount; ii++)
      {
        var section = firstSection + ii * 40;
        if (section + 40 > bytes.Length)
        {
          return null;
        }

        var name = Encoding.ASCII.GetString(bytes, section, 8).TrimEnd('\0');
        if (name != ".wixburn")
        {
          continue;
        }

        // IMAGE_SECTION_HEADER is 40 bytes: name, misc virtual size, RVA,
        // raw data size and raw data pointer
        var rawData = (int)BitConverter.ToUInt32(bytes, section + 20);
        // 28 bytes cover the magic number and the 4-byte stub size at offset 24.
        if (rawData <= 0 || rawData + 28 > bytes.Length)
        {
          throw new InvalidOperationException("The .wixburn section has an unknown format.");
        }

        // The section starts with a magic number; the stub size sits at
        // offset 24.
        if (BitConverter.ToUInt32(bytes, rawData) != WixBurnMagic)
        {
          throw new InvalidOperationException("The .wixburn section has an unknown format.");
        }

        // The stub size is read as unsigned; a value beyond int range turns negative and the
        // caller rejects it.
        return (int)BitConverter.ToUInt32(bytes, rawData + 24);
      }

      return null;
    }

    private const uint WixBurnMagic = 0x00F14300;
  }
}
