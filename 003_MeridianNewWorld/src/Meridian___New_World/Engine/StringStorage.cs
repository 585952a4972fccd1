using System;
using System.Collections.Generic;
using System.IO;

namespace Meridian___New_World.Engine
{
    public class StringStorage
    {
        List<string> Indexes;
        List<string> Translations;

        public void Initialize()
        {
        }

        public void LoadLanguage(string Language)
        {

            if (Indexes != null)
                Indexes.Clear();
            if (Translations != null)
                Translations.Clear();
            // Backslashes become forward slashes and the path is rooted at the application's base
            // directory, e.g. Lang\English becomes the base directory plus Lang/English.mnwtxt;
            // the true/false flag selects the keys or the texts.
            Indexes = TextLoader.LoadTranslationFile(AppContext.BaseDirectory + Language.Replace('\\', '/') + ".mnwtxt", true);
            Translations = TextLoader.LoadTranslationFile(AppContext.BaseDirectory + Language.Replace('\\', '/') + ".mnwtxt", false);
        }

        public void LoadLanguageNoStartupPath(string Language)
        {

            if (Indexes != null)
                Indexes.Clear();
            if (Translations != null)
                Translations.Clear();
            // Uses the path as given, so it resolves against the working directory unless it is
            // absolute.
            Indexes = TextLoader.LoadTranslationFile(Language.Replace('\\', '/') + ".mnwtxt", true);
            Translations = TextLoader.LoadTranslationFile(Language.Replace('\\', '/') + ".mnwtxt", false);
        }

        public void Clear()
        {
            if (Indexes != null)
                Indexes.Clear();
            if (Translations != null)
                Translations.Clear();
        }

        public string GetString(string Index)
        {
            try
            {
                // An unknown key gives index -1, and before any load the lists are null; both
                // cases throw, and the catch returns "Error." instead. With duplicate keys, the
                // first match wins.
                return Translations[Indexes.IndexOf(Index)];
            }
            catch
            {
                return "Error.";
            }
        }

        public void SetString(string Index, string aValue)
        {
            try
            {
                // Unknown keys and an unloaded store are ignored silently.
                Translations[Indexes.IndexOf(Index)] = aValue;
            }
            catch
            {
            }
        }

        public void SaveFile(string FileName)
        {
            using (StreamWriter writer = new StreamWriter(FileName))
            {
                // Needs both lists loaded and of equal length, since the loop counts Indexes but
                // also reads Translations.
                for (int I = 0; I < Indexes.Count; I++)
                {
                    writer.WriteLine(Indexes[I] + "=" + Translations[I]);

                }
            }
        }
    }
}
