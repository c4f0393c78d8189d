// Stand-in for the I2 Localization plug-in (I2.Loc): the languages of the game's language source
// and the current one. No translated texts here.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static readonly List<string> languages = new List<string>();

        static string current;

        /// <summary>No texts to translate here, so a change is printed.</summary>
        public static string CurrentLanguage
        {
            get => current;
            set
            {
                current = value;
                System.Console.WriteLine("Language: " + value);
            }
        }

        /// <summary>The scene's part: a language of the game's source; the first becomes current.</summary>
        public static void AddLanguage(string language)
        {
            if (!languages.Contains(language)) languages.Add(language);
            current ??= language;
        }

        public static bool HasLanguage(string language) => languages.Contains(language);
    }
}
