/*
 * Gives each distinct full field name a short alias F0, F1, … in first-seen order, kept in one
 * static dictionary for the process lifetime.
 */
using System;
using System.Collections.Generic;
using WeltaNex.Reports;

namespace WeltaNex.Data
{
    class FieldDataNames
    {
        private static Dictionary<string, string> fullNameToShortName = new Dictionary<string, string>();

        public static string Map(string fullName)
        {
            string result;
            if (!fullNameToShortName.TryGetValue(fullName, out result))
            {
                // The alias number is the dictionary size before insertion, e.g. "A" gets F0, "B"
                // F1, and "A" again F0.
                result = string.Format("F{0}", fullNameToShortName.Count);
                fullNameToShortName.Add(fullName, result);
            }

            return result;
        }
    }
}
