/*
 * Turns resource keys into localized text through a translator loaded once per process. Until
 * Initialize succeeds, every lookup returns the key it was given, so callers still get readable
 * text. LoadString splits a dotted key into group and key, looks up "group.key", falls back to the
 * original key, and substitutes up to five "%n" placeholders.
 */
using System.IO;
using System.Reflection;
using Nordalix.Translation;

namespace Telavox.Utils
{
    internal static class AddinLocalizer
    {
        /// <summary>
        /// Shared by all callers and set only by Initialize.
        /// </summary>
        private static Nordalix.Translation.ITranslator _translator;

        public static string GetString(string id, string section)
        {
            // An empty id, or no loaded translator, returns the id unchanged; otherwise the lookup
            // key is "section.id".
            if (id.Length > 0 && _translator != null)
            {
                return _translator.GetString($"{section}.{id}");
            }
            return id;
        }

        /// <summary>
        /// Nothing needs to be cleaned, but leaving this for consistency?
        /// </summary>
        public static void Terminate()
        {
        }

        /// <summary>
        /// Initializes a translator object based on the xml-file. Without loaded xml-file, no strings can be read.
        /// </summary>
        /// <param name="locale"></param>
        public static void Initialize(string locale)
        {
            // Only the first call loads anything; a later call with another locale is ignored.
            if (_translator == null)
            {
                // If the assembly directory cannot be determined, the path becomes the relative
                // "translation".
                var fileName = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "",
                    "translation");
                _translator = new Translator()
                {
                    BaseDirectory = fileName
                };
                _translator.Load("Telavox", locale);
            }
        }

        public static string LoadString(string sKey)
        {
            return LoadString(sKey, "", "", "", "", "");
        }

        public static string LoadString(string sKey, string p1)
        {
            return LoadString(sKey, p1, "", "", "", "");
        }

        public static string LoadString(string sKey, string p1, string p2)
        {
            return LoadString(sKey, p1, p2, "", "", "");
        }

        public static string LoadString(string sKey, string p1, string p2, string p3)
        {
            return LoadString(sKey, p1, p2, p3, "", "");
        }

        public static string LoadString(string sKey, string p1, string p2, string p3, string p4)
        {
            return LoadString(sKey, p1, p2, p3, p4, "");
        }

        public static string LoadString(string sKey, string p1, string p2, string p3, string p4, string p5)
        {
            var group = "";
            if (_translator != null)
            {
                // Only a two-part key is treated as group.key; for "a.b.c" the group stays empty
                // and the lookup is ".a".
                var keys = sKey.Split('.');
                string key;
                if (keys.Length == 2)
                {
                    group = keys[0];
                    key = keys[1];
                }
                else
                {
                    key = keys[0];
                }
                // Example: "Button.Logout" looks up "Button.Logout"; a missing entry returns
                // "Button.Logout". Placeholders without an argument become empty, so "%1 of %2"
                // with p1 "3" gives "3 of ".
                return (_translator.GetString($"{group}.{key}") ?? sKey).Replace("%1", p1).Replace("%2", p2).Replace("%3", p3).Replace("%4", p4).Replace("%5", p5);
            }
            return sKey;
        }
    }
}
