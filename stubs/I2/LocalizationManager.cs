// Stand-in for the LocalizationManager of the "I2 Localization" Unity plug-in (namespace I2.Loc),
// which no package registry here serves. Only the members the game scripts and the start code call
// are present, written from those call sites. A small working replacement: the language source is
// the one data file Resources/I2Languages.csv shipped with the main code (copied next to the program),
// read once on first use. Its header is "Key,<Language name>;<code>,..." and each further line is a
// term followed by its translation in every language (a field holding a comma is double-quoted).
// The chosen language is kept in PlayerPrefs ("I2 Language", its code) and the game starts in it;
// the default language is English (code "en").
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private const string DefaultLanguageCode = "en";
        private const string LanguageKey = "I2 Language";

        private static bool loaded;
        private static readonly List<string> languageNames = new List<string>();
        private static readonly List<string> languageCodes = new List<string>();
        // term -> translations, in the order of the languages.
        private static readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();
        private static int current = -1;

        // Raised whenever the current language changes; Localize components refresh their text.
        public static event Action OnLocalizeEvent;

        public static string CurrentLanguage
        {
            get { Load(); return current < 0 ? string.Empty : languageNames[current]; }
            set { Load(); Select(languageNames.IndexOf(value ?? string.Empty)); }
        }

        public static string CurrentLanguageCode
        {
            get { Load(); return current < 0 ? string.Empty : languageCodes[current]; }
            set { Load(); Select(languageCodes.IndexOf(value ?? string.Empty)); }
        }

        public static bool HasLanguage(string Language)
        {
            Load();
            return !string.IsNullOrEmpty(Language) && languageNames.Contains(Language);
        }

        // The term in the current language, or null when the source has no such term (or no text
        // for it in that language). None of the offered languages is right-to-left, so FixForRTL and
        // maxLineLengthForRTL change nothing.
        public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            Load();
            if (Term == null || current < 0 || !terms.TryGetValue(Term, out var texts))
            {
                return null;
            }
            var text = texts[current];
            return string.IsNullOrEmpty(text) ? null : text;
        }

        // An unknown name or code (index -1) is ignored.
        private static void Select(int index)
        {
            if (index < 0 || index == current)
            {
                return;
            }
            current = index;
            PlayerPrefs.SetString(LanguageKey, languageCodes[index]);
            OnLocalizeEvent?.Invoke();
        }

        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv");
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            if (lines.Length == 0)
            {
                return;
            }
            var header = SplitCsvLine(lines[0]);
            for (int i = 1; i < header.Count; i++)
            {
                var nameAndCode = header[i].Split(';');
                languageNames.Add(nameAndCode[0].Trim());
                languageCodes.Add(nameAndCode.Length > 1 ? nameAndCode[1].Trim() : string.Empty);
            }
            for (int l = 1; l < lines.Length; l++)
            {
                if (lines[l].Trim().Length == 0)
                {
                    continue;
                }
                var fields = SplitCsvLine(lines[l]);
                var texts = new string[languageNames.Count];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = i + 1 < fields.Count ? fields[i + 1] : string.Empty;
                }
                terms[fields[0]] = texts;
            }
            current = languageCodes.IndexOf(PlayerPrefs.GetString(LanguageKey));
            if (current < 0)
            {
                current = languageCodes.IndexOf(DefaultLanguageCode);
            }
            if (current < 0 && languageNames.Count > 0)
            {
                current = 0;
            }
        }

        // Splits one CSV line; a double-quoted field may hold commas, and "" inside it is one quote.
        private static List<string> SplitCsvLine(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
