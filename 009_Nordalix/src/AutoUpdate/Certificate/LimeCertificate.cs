/*
 * Decodes a certificate's subject name through CryptoAPI into native structures, walks every
 * relative distinguished name and each of its attributes, and compares the attributes whose object
 * identifiers appear in Publisher against their required values. A watched attribute with a
 * different value rejects at once. After the walk, each watched identifier must have been seen
 * exactly once. The decoded buffer comes from CryptDecodeObjectEx and is released with LocalFree
 * in a finally block, so every return after decoding passes through that release. ValueToString
 * turns each attribute value into a string with CertRDNValueToStrW.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Nordalix.AutoUpdate.Certificate
{
  public static class LimeCertificate
  {
    /// <summary>
    /// The certificate subject must hold each publisher attribute (CN, O, L
    /// and C) exactly once, with the publisher's value.
    /// </summary>
    public static bool CertificateIsValid(X509Certificate2 cert)
    {
      // RawData is the encoded subject name, and it is the input that CryptDecodeObjectEx parses.
      var subjectName = cert.SubjectName.RawData;
      // With the allocation flag the API allocates the output itself and returns it in
      // decodedName, which is why the finally block frees it with LocalFree.
      if (!CryptDecodeObjectEx(
          X509AsnEncoding,
          X509Name,
          subjectName,
          subjectName.Length,
          CryptDecodeAllocFlag,
          IntPtr.Zero,
          out var decodedName,
          out var decodedNameSize))
      {
        // SetLastError on the import lets GetLastWin32Error report the code of this failed decode
        // as eight hex digits.
        throw new CryptographicException(
          $"The certificate subject could not be decoded " +
          $"(error 0x{Marshal.GetLastWin32Error():X8}).");
      }

      // Counts how often each watched identifier appears, so that duplicate or missing attributes
      // can be rejected after the loop.
      var attrs = new Dictionary<string, int>();

      try
      {
        var info = (CertNameInfo)Marshal.PtrToStructure(decodedName, typeof(CertNameInfo));
        // Sizes and the Value offset come from Marshal so the pointer arithmetic follows the
        // native layout; on 64-bit, CertRdn is 16 bytes (an int, 4 bytes of padding, then a
        // pointer).
        var rdnSize = Marshal.SizeOf(typeof(CertRdn));
        var attrSize = Marshal.SizeOf(typeof(CertRdnAttr));
        var valueOffset = Marshal.OffsetOf(typeof(CertRdnAttr), nameof(CertRdnAttr.Value)).ToInt64();
        for (var ii = 0; ii < info.RdnCount; ii++)
        {
          // The native arrays are contiguous, so element ii lies ii * rdnSize bytes after Rdns;
          // the long cast keeps the product from overflowing an int.
          var rdnPtr = new IntPtr(info.Rdns.ToInt64() + (long)ii * rdnSize);
          var rdn = (CertRdn)Marshal.PtrToStructure(rdnPtr, typeof(CertRdn));

          for (var jj = 0; jj < rdn.AttrCount; jj++)
          {
            var attrPtr = new IntPtr(rdn.Attrs.ToInt64() + (long)jj * attrSize);
            var attr = (CertRdnAttr)Marshal.PtrToStructure(attrPtr, typeof(CertRdnAttr));
            var objId = Marshal.PtrToStringAnsi(attr.ObjId);
            // Attributes whose identifier is not in Publisher are ignored, and so is a null
            // identifier string.
            if (objId != null && Publisher.TryGetValue(objId, out var wanted))
            {
              // For a first sighting TryGetValue leaves count at 0, so the stored value becomes 1.
              attrs.TryGetValue(objId, out var count);
              attrs[objId] = count + 1;
              // The value blob is passed by its address inside the native attribute, and the
              // comparison is ordinal, so case and spacing must match exactly.
              if (!string.Equals(
                ValueToString(attr.ValueType, new IntPtr(attrPtr.ToInt64() + valueOffset)),
                wanted,
                StringComparison.Ordinal))
              {
                // This return is inside the try block, so the finally block still frees the
                // decoded buffer.
                return false;
              }
            }
          }
        }
      }
      finally
      {
        LocalFree(decodedName);
      }

      // An early mismatch has already returned, so every watched value seen here matched; this
      // loop also requires exactly one of each, so two CN entries give a count of 2 and are
      // rejected.
      foreach (var objId in Publisher.Keys)
      {
        if (!attrs.TryGetValue(objId, out var count) || count != 1)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Calls CertRDNValueToStrW twice: first with no buffer to get the needed length in characters
    /// including the terminating null, then with a buffer of that length; a length of 1 holds only
    /// the terminator.
    /// </summary>
    private static string ValueToString(int valueType, IntPtr value)
    {
      var length = CertRDNValueToStrW(valueType, value, IntPtr.Zero, 0);
      if (length <= 1)
      {
        return string.Empty;
      }

      // Two bytes per UTF-16 character, so a length of 5 (four characters plus the null) allocates
      // 10 bytes.
      var buffer = Marshal.AllocHGlobal(length * 2);
      try
      {
        var stringLength = CertRDNValueToStrW(valueType, value, buffer, length);
        // Reads stringLength - 1 characters so that the terminating null is dropped.
        return stringLength <= 1 ? string.Empty : Marshal.PtrToStringUni(buffer, stringLength - 1);
      }
      finally
      {
        Marshal.FreeHGlobal(buffer);
      }
    }

    [DllImport("crypt32.dll", EntryPoint = "CryptDecodeObjectEx", SetLastError = true)]
    private static extern bool CryptDecodeObjectEx(
      int certEncodingType,
      IntPtr structType,
      byte[] encoded,
      int encodedSize,
      int flags,
      IntPtr decodePara,
      out IntPtr structInfo,
      out int structInfoSize);

    [DllImport("crypt32.dll", EntryPoint = "CertRDNValueToStrW", CharSet = CharSet.Unicode)]
    private static extern int CertRDNValueToStrW(int valueType, IntPtr value, IntPtr text, int textSize);

    [DllImport("kernel32.dll", EntryPoint = "LocalFree")]
    private static extern IntPtr LocalFree(IntPtr memory);

    private const int X509AsnEncoding = 1;
    private const int CryptDecodeAllocFlag = 0x00008000;
    private static readonly IntPtr X509Name = new IntPtr(7);

    // Object identifiers of the subject attributes and their required values.
    private static readonly Dictionary<string, string> Publisher = new Dictionary<string, string>
    {
      { "2.5.4.3", "Northwind Systems Nordic Ltd" },  // CN
      { "2.5.4.10", "Northwind Systems Nordic Ltd" }, // O
      { "2.5.4.7", "Exampletown" },                   // L
      { "2.5.4.6", "SE" },                            // C
    };

    /// <summary>
    /// These structs mirror the native name structures; PtrToStructure, SizeOf and OffsetOf depend
    /// on this exact field order and these field types.
    /// </summary>
    private struct CertNameInfo
    {
      public int RdnCount;
      public IntPtr Rdns;
    }

    private struct CertRdn
    {
      public int AttrCount;
      public IntPtr Attrs;
    }

    private struct CertRdnAttr
    {
      public IntPtr ObjId;
      public int ValueType;
      public CryptoApiBlob Value;
    }

    private struct CryptoApiBlob
    {
      public int Length;
      public IntPtr Data;
    }
  }
}
