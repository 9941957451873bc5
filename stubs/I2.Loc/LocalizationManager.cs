// Stand-in for I2 Localization's LocalizationManager: the current language and term lookup in the loaded sources.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // The game's terms: tab-separated, first row "Key" then one column a language, then one row a term.
        public const string TermsPath = "Assets/I2Languages.tsv";

        private static readonly List<LanguageSourceData> sources = new List<LanguageSourceData>();
        private static bool loaded;
        private static string currentLanguage;

        public static List<LanguageSourceData> Sources
        {
            get
            {
                Load();
                return sources;
            }
        }

        public static string CurrentLanguage
        {
            get
            {
                Load();
                // With no language set, this returns the first loaded language (or "" when none is
                // loaded), where I2 starts from a saved or system language.
                if (currentLanguage == null)
                {
                    List<string> languages = GetAllLanguages();
                    return languages.Count > 0 ? languages[0] : "";
                }
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                Localize.LocalizeAll();
            }
        }

        public static bool UpdateSources()
        {
            loaded = false;
            Load();
            return sources.Count > 0;
        }

        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            var languages = new List<string>();
            foreach (LanguageSourceData source in Sources)
            {
                foreach (string language in source.Languages)
                {
                    if (!languages.Contains(language))
                    {
                        languages.Add(language);
                    }
                }
            }
            return languages;
        }

        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            return GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage, allowLocalizedParameters);
        }

        // Null for a missing term. Parameters "{[NAME]}" come from the enabled LocalizationParamsManagers.
        public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null, bool allowLocalizedParameters = true)
        {
            // The RTL arguments, localParametersRoot and allowLocalizedParameters are ignored
            // here, so no right-to-left fixing is done, unlike I2, and parameters come from every
            // enabled LocalizationParamsManager rather than only from those under
            // localParametersRoot.
            string language = overrideLanguage ?? CurrentLanguage;
            foreach (LanguageSourceData source in Sources)
            {
                string translation = source.GetTranslation(Term, language);
                if (translation != null)
                {
                    return applyParameters ? LocalizationParamsManager.Apply(translation) : translation;
                }
            }
            return null;
        }

        private static void Load()
        {
            if (loaded)
            {
                return;
            }
            loaded = true;
            sources.Clear();
            var asset = AssetLoader.Load(TermsPath) as TextAsset;
            if (asset != null)
            {
                sources.Add(new LanguageSourceData(asset.text));
            }
        }
    }
}
