namespace Nordalix.Database.Administration.Core
{
    using System;
    using System.Linq;

    /// <summary>
    /// The character rules and comparisons shared by the validation bases.
    /// </summary>
    internal static class ValidationRules
    {
        /// <summary>
        /// Names are used as SQL identifiers.
        /// </summary>
        internal const string ValidNameChars = "a-z, A-Z, 0-9 and _";

        internal const string ValidFirstChars = "a-z and A-Z";

        /// <summary>
        /// Characters a display name may not hold (besides control characters).
        /// </summary>
        internal static readonly char[] InvalidDisplayNameChars = new[] { '[', ']', '"' };

        internal static string InvalidDisplayNameCharsText
        {
            get { return "Invalid characters are: " + string.Join(" ", InvalidDisplayNameChars); }
        }

        internal static bool AreEqual(string a, string b)
        {
            return string.Compare(a, b, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// The text of a locale string in a language, or null when it has none.
        /// </summary>
        internal static string GetText(ILocaleString localeString, string language)
        {
            if (localeString == null)
            {
                return null;
            }

            try
            {
                return localeString.GetString(language);
            }
            catch (LanguageNotSupportedException)
            {
                return null;
            }
        }

        internal static bool IsValidDisplayName(string value)
        {
            return value.IndexOfAny(InvalidDisplayNameChars) < 0 && !value.Any(char.IsControl);
        }

        internal static bool IsValidFirstChar(string value)
        {
            return IsAsciiLetter(value[0]);
        }

        internal static bool IsValidName(string value)
        {
            return value.All(c => IsAsciiLetter(c) || (c >= '0' && c <= '9') || c == '_');
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
