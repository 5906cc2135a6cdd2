// Stand-in of the I2 Localization plugin (I2.Loc): the terms and their texts come from the language
// source src/Resources/I2Languages.json, { "<language>": { "<term>": "<text>", ... } }.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
    public interface ILocalizationParamsManager
    {
        string GetParameterValue(string Param);
    }

    public static class LocalizationManager
    {
        #region Fields
        private const string SourcePath = "I2Languages";

        private static Dictionary<string, Dictionary<string, string>> s_languages;
        private static string s_currentLanguage = "English";

        public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
        #endregion

        #region Properties
        public static string CurrentLanguage
        {
            get { return s_currentLanguage; }
            set
            {
                if (s_currentLanguage != value)
                {
                    s_currentLanguage = value;
                    LocalizeAll(true);
                }
            }
        }

        /// <summary>
        /// Only left-to-right languages are in the source.
        /// </summary>
        public static bool IsRight2Left
        {
            get { return false; }
        }
        #endregion

        #region Public functions
        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
        {
            if (string.IsNullOrEmpty(Language))
            {
                return false;
            }

            foreach (string name in Languages().Keys)
            {
                if (name == Language || (AllowDiscartingRegion && WithoutRegion(name) == WithoutRegion(Language)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The term's text in the current language (or overrideLanguage), null when it has none.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0,
            bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null,
            string overrideLanguage = null)
        {
            // Only Term and overrideLanguage are used here. The stored text comes back unchanged:
            // applyParameters never fills parameters through ParamManagers, and the right-to-left
            // options do nothing, whereas I2 can apply both.
            Dictionary<string, string> terms;
            string text;
            if (Term != null
                && Languages().TryGetValue(overrideLanguage ?? CurrentLanguage, out terms)
                && terms.TryGetValue(Term, out text))
            {
                return text;
            }
            return null;
        }

        /// <summary>
        /// The game has no Localize components for I2 to refresh; its texts are set by code.
        /// </summary>
        public static void LocalizeAll(bool Force = false)
        {
        }
        #endregion

        #region Private functions
        private static Dictionary<string, Dictionary<string, string>> Languages()
        {
            if (s_languages == null)
            {
                TextAsset source = Resources.Load<TextAsset>(SourcePath);
                if (source == null || string.IsNullOrEmpty(source.text))
                {
                    Debug.LogError("I2 Localization: no language source at Resources/" + SourcePath);
                    return new Dictionary<string, Dictionary<string, string>>();
                }
                s_languages = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(source.text);
            }
            return s_languages;
        }

        private static string WithoutRegion(string language)
        {
            int bracket = language.IndexOf('(');
            return (bracket < 0 ? language : language.Substring(0, bracket)).Trim();
        }
        #endregion
    }
}
