// Stand-in for small helpers of the maker's Alsanor.Utils that src names: NumberHelpers, Language, the Utils class and Math.Range.
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Utils
{
    /// <summary>
    /// Only the name is used (as the alias target `Utils = Alsanor.Utils.Utils`).
    /// </summary>
    public static class Utils
    {
    }

    public static class NumberHelpers
    {
        /// <summary>
        /// The number with separator between groups of three digits: 1234567 and "," give
        /// "1,234,567".
        /// </summary>
        public static string FormatWithThousandsSeparator(int value, string separator)
        {
            string digits = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            int start = value < 0 ? 1 : 0;
            System.Text.StringBuilder builder = new System.Text.StringBuilder(digits.Substring(0, start));
            for (int i = start; i < digits.Length; i++)
            {
                if (i > start && (digits.Length - i) % 3 == 0)
                {
                    builder.Append(separator);
                }
                builder.Append(digits[i]);
            }
            return builder.ToString();
        }
    }

    public static class Language
    {
        static readonly Dictionary<string, string> IsoCodes = new Dictionary<string, string>
        {
            { "Afrikaans", "af" }, { "Arabic", "ar" }, { "Basque", "eu" }, { "Belarusian", "be" },
            { "Bulgarian", "bg" }, { "Catalan", "ca" }, { "Chinese", "zh" }, { "ChineseSimplified", "zh" },
            { "ChineseTraditional", "zh" }, { "Czech", "cs" }, { "Danish", "da" }, { "Dutch", "nl" },
            { "English", "en" }, { "Estonian", "et" }, { "Faroese", "fo" }, { "Finnish", "fi" },
            { "French", "fr" }, { "German", "de" }, { "Greek", "el" }, { "Hebrew", "he" },
            { "Hungarian", "hu" }, { "Icelandic", "is" }, { "Indonesian", "id" }, { "Italian", "it" },
            { "Japanese", "ja" }, { "Korean", "ko" }, { "Latvian", "lv" }, { "Lithuanian", "lt" },
            { "Norwegian", "no" }, { "Polish", "pl" }, { "Portuguese", "pt" }, { "Romanian", "ro" },
            { "Russian", "ru" }, { "SerboCroatian", "sh" }, { "Slovak", "sk" }, { "Slovenian", "sl" },
            { "Spanish", "es" }, { "Swedish", "sv" }, { "Thai", "th" }, { "Turkish", "tr" },
            { "Ukrainian", "uk" }, { "Vietnamese", "vi" }
        };

        /// <summary>
        /// The two-letter ISO 639-1 code of a Unity system language; "en" when it has none.
        /// </summary>
        public static string SystemLanguageISOCode(SystemLanguage language)
        {
            string code;
            return IsoCodes.TryGetValue(language.ToString(), out code) ? code : "en";
        }
    }
}

namespace Alsanor.Utils.Math
{
    /// <summary>
    /// An int range; callers read min and max.
    /// </summary>
    public class Range
    {
        public int min;
        public int max;
    }
}
