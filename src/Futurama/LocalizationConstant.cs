/*
 * Constants and lookup tables for the localization code. They cover the Resources folder for
 * language files, the default language, the supported-language list, and per-language tables keyed
 * by a two-letter code. crowdinCodeForLanguage gives some languages a region-qualified code, and
 * cultureNameForLanguage gives the culture name that LocalizationService applies to the thread
 * when a language is set. cultureNameForCurrency maps a currency code to a culture name.
 * KeyToFullName returns each language's name written in that language, for display.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public static class LocalizationConstant
    {
        /// <summary>
        /// Combined with a language code, for example "Localization/de", to form the Resources path
        /// of that language's JSON file.
        /// </summary>
        public const string LOCALIZATION_FILES_PATH = "Localization/";

        public const string DEFAULT_LANG = "en";

        /// <summary>
        /// Not part of SUPPORTED_LANGUAGES. KeyToFullName still gives it a display name.
        /// </summary>
        public const string LOCALIZATION_KEYS = "keys";

        /// <summary>
        /// LocalizationService replaces any code not in this list with DEFAULT_LANG.
        /// </summary>
        public static readonly List<string> SUPPORTED_LANGUAGES = new List<string>()
        {
            DEFAULT_LANG,
            "es",
            "da",
            "de",
            "fr",
            "it",
            "nl",
            "nb",
            "pl",
            "pt",
            "sv",
            "tr",
            "ru"
        };

        /// <summary>
        /// Only es, pt and sv differ from the plain code. For example, "pt" maps to "pt-BR".
        /// </summary>
        public static Dictionary<string, string> crowdinCodeForLanguage = new Dictionary<string, string>
        {
            {DEFAULT_LANG, DEFAULT_LANG},
            {"es", "es-ES"},
            {"da", "da"},
            {"de", "de"},
            {"fr", "fr"},
            {"it", "it"},
            {"nl", "nl"},
            {"nb", "nb"},
            {"pl", "pl"},
            {"pt", "pt-BR"},
            {"sv", "sv-SE"},
            {"tr", "tr"},
            {"ru", "ru"}
        };

        /// <summary>
        /// Has an entry for every supported language. If an entry were missing, SetLanguage would
        /// log a warning and leave the thread culture unchanged.
        /// </summary>
        public static Dictionary<string, string> cultureNameForLanguage = new Dictionary<string, string>()
        {
            { DEFAULT_LANG, "en-US" },
            { "es", "es-ES" },
            { "da", "da-DK" },
            { "de", "de-DE" },
            { "fr", "fr-FR" },
            { "it", "it-IT" },
            { "nl", "nl-NL" },
            { "nb", "nb-NO" },
            { "pl", "pl-PL" },
            { "pt", "pt-BR" },
            { "sv", "sv-SE" },
            { "tr", "tr-TR" },
            { "ru", "ru-RU" }
        };
        
        /// <summary>
        /// Keyed by ISO 4217 currency code. Currencies not listed here have no entry.
        /// </summary>
        public static Dictionary<string, string> cultureNameForCurrency = new Dictionary<string, string>()
        {
            { "USD", "en-US"},
            { "GBP", "en-GB"},
            { "EUR", "de-DE"},
            { "CAD", "en-CA"},
            { "AUD", "en-AU"},
            { "RUB", "ru-RU"},
            { "CHF", "de-CH"},
            { "SEK", "sv-SE"},
            { "NOK", "no"},
            { "DKK", "da-DK"},
        };

        public static string KeyToFullName(string key)
        {
            switch (key)
            {
                case "da":
                    return "Dansk";
                case "de":
                    return "Deutsch";
                case DEFAULT_LANG:
                    return "English";
                case "es":
                    return "Español";
                case "fr":
                    return "Français";
                case "it":
                    return "Italiano";
                case "nl":
                    return "Nederlands";
                case "nb":
                    return "Norsk";
                case "pl":
                    return "Polski";
                case "pt":
                    return "Português";
                case "sv":
                    return "Svenska";
                case "tr":
                    return "Türkçe";
                case "ru":
                    return "Pусский";
                case LOCALIZATION_KEYS:
                    return "Localisation keys";
                // Unknown keys are returned unchanged, so "ja" returns "ja".
                default:
                    return key;
            }
        }
    }
}
