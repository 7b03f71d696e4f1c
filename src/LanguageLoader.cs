/*
 * Translates interface text into the language named by Program.language_Text, loading each
 * language's key=value table from an embedded resource the first time it is needed and caching it.
 * English returns the key unchanged, and a missing resource or missing key also falls back to the
 * key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ExcelCsvToVCard
{
    public static class LanguageLoader
    {
        /// <summary>
        /// Language names match ignoring case; a null entry marks a language whose resource is
        /// missing, so the load is not retried.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> languageDictionaries
            = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public static string returnLanguageText(string keyPass)
        {
            string language = Program.language_Text.ToLower();

            if (language == "english")
                return keyPass;

            if (!languageDictionaries.ContainsKey(language))
            {
                languageDictionaries[language] = LoadDictionary(language);
            }

            Dictionary<string, string> dict = languageDictionaries[language];
            if (dict == null)
                return keyPass; // file not found

            // Keys are lowercased both when loaded and when looked up, so "Save" and "save" find
            // the same entry.
            if (dict.ContainsKey(keyPass.ToLower()))
                return dict[keyPass.ToLower()];

            return keyPass;
        }

        private static Dictionary<string, string> LoadDictionary(string language)
        {
            string resourceName = "ExcelCsvToVCard.Languages." + language + ".txt";
            Assembly assembly = Assembly.GetExecutingAssembly();

            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    Dictionary<string, string> dict = new Dictionary<string, string>();
                    string line;

                    while ((line = reader.ReadLine()) != null)
                    {
                        // A limit of 2 keeps later '=' signs in the value, so "a=b=c" gives key
                        // "a" and value "b=c"; lines without '=' are skipped.
                        string[] parts = line.Split(new[] { '=' }, 2);
                        if (parts.Length == 2)
                        {
                            string key = parts[0].Trim().ToLower();
                            string value = parts[1].Trim();
                            // A repeated key overwrites the earlier one.
                            dict[key] = value;
                        }
                    }

                    return dict;
                }
            }
        }
    }
}
