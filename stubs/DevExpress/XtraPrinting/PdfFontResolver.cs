// Stands in for the font lookup of DevExpress.XtraPrinting's PDF export: gives PDFsharp the TrueType file of a font
// family from the system's font folders, falling back to a sans-serif font that is there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace DevExpress.XtraPrinting
{
	internal class PdfFontResolver : IFontResolver
	{
		private static readonly object s_pLock = new object();
		private readonly List<string> m_pFiles;

		private PdfFontResolver()
		{
			string[] aFolders =
			{
				Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
				Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts")
			};
			m_pFiles = aFolders.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d))
				.SelectMany(d => Directory.GetFiles(d, "*.*", SearchOption.AllDirectories))
				.Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f.Length).ToList();
		}

		/// <summary>Sets this resolver for PDFsharp unless one is set already.</summary>
		internal static void Register()
		{
			lock (s_pLock)
			{
				if (GlobalFontSettings.FontResolver == null)
					GlobalFontSettings.FontResolver = new PdfFontResolver();
			}
		}

		public FontResolverInfo ResolveTypeface(string sFamilyName, bool bBold, bool bItalic)
		{
			string sKey = sFamilyName.Replace(" ", "");
			List<string> pFamily = m_pFiles.Where(f => Path.GetFileNameWithoutExtension(f).Replace(" ", "").StartsWith(sKey, StringComparison.OrdinalIgnoreCase)).ToList();
			if (pFamily.Count == 0)
				pFamily = m_pFiles.Where(f => Path.GetFileNameWithoutExtension(f).StartsWith("DejaVuSans", StringComparison.OrdinalIgnoreCase)
					|| Path.GetFileNameWithoutExtension(f).StartsWith("LiberationSans", StringComparison.OrdinalIgnoreCase)
					|| Path.GetFileNameWithoutExtension(f).StartsWith("arial", StringComparison.OrdinalIgnoreCase)).ToList();
			if (pFamily.Count == 0)
				pFamily = m_pFiles;
			if (pFamily.Count == 0)
				throw new InvalidOperationException("No TrueType font was found for the PDF export.");
			// The face whose file name says bold/italic as asked; the plain one, with simulation, otherwise.
			Func<string, bool> pIsBold = f => Path.GetFileNameWithoutExtension(f).IndexOf("bold", StringComparison.OrdinalIgnoreCase) >= 0 || Path.GetFileNameWithoutExtension(f).EndsWith("bd", StringComparison.OrdinalIgnoreCase);
			Func<string, bool> pIsItalic = f => Path.GetFileNameWithoutExtension(f).IndexOf("italic", StringComparison.OrdinalIgnoreCase) >= 0 || Path.GetFileNameWithoutExtension(f).IndexOf("oblique", StringComparison.OrdinalIgnoreCase) >= 0;
			Func<string, bool> pIsOther = f => Path.GetFileNameWithoutExtension(f).IndexOf("condensed", StringComparison.OrdinalIgnoreCase) >= 0
				|| Path.GetFileNameWithoutExtension(f).IndexOf("light", StringComparison.OrdinalIgnoreCase) >= 0 || Path.GetFileNameWithoutExtension(f).IndexOf("mono", StringComparison.OrdinalIgnoreCase) >= 0;
			string sFile = pFamily.FirstOrDefault(f => pIsBold(f) == bBold && pIsItalic(f) == bItalic && !pIsOther(f));
			if (sFile != null)
				return new FontResolverInfo(sFile);
			sFile = pFamily.FirstOrDefault(f => !pIsBold(f) && !pIsItalic(f) && !pIsOther(f)) ?? pFamily[0];
			return new FontResolverInfo(sFile, bBold, bItalic);
		}

		public byte[] GetFont(string sFaceName)
		{
			return File.ReadAllBytes(sFaceName);
		}
	}
}
