/*
 * Maps Steam language names to two-letter codes: "english" gives "en" and "german" gives "de". Any
 * other input, including null, returns null.
 */
using System.Collections.Generic;

namespace Common
{
    public class LanguageMapping
    {
        private static Dictionary<string, int> bdl;

        public static string GetLanguageFromSteamLanguage(string steamLang)
        {
            switch (steamLang)
            {
                case "english":
                    return "en";
                case "german":
                    return "de";
                default:
                    return null;
            }
        }
    }


}
