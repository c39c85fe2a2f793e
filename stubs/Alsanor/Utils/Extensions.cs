// Stand-in for the maker's extension methods in Alsanor.Utils on lists and strings (Shuffle, Pop, Random, ToStringList, UppercaseFirst, ParseEnum).
using System.Collections.Generic;

namespace Alsanor.Utils
{
    public static class ListExtensions
    {
        static readonly System.Random _random = new System.Random();

        /// <summary>
        /// Shuffles the list in place (Fisher-Yates) and returns it.
        /// </summary>
        public static IList<T> Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = _random.Next(i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
            return list;
        }

        /// <summary>
        /// Removes and returns the last element.
        /// </summary>
        public static T Pop<T>(this IList<T> list)
        {
            int last = list.Count - 1;
            T item = list[last];
            list.RemoveAt(last);
            return item;
        }

        /// <summary>
        /// A random element of a non-empty list.
        /// </summary>
        public static T Random<T>(this IList<T> list)
        {
            return list[_random.Next(list.Count)];
        }

        /// <summary>
        /// The elements as text, e.g. "[1, 2, 3]".
        /// </summary>
        public static string ToStringList<T>(this IEnumerable<T> list)
        {
            return "[" + string.Join(", ", list) + "]";
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// The text with its first character in upper case ("fry" gives "Fry").
        /// </summary>
        public static string UppercaseFirst(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            return char.ToUpperInvariant(text[0]) + text.Substring(1);
        }

        /// <summary>
        /// The enum value named by the text, ignoring case, as EnumUtils.ParseEnum.
        /// </summary>
        public static T ParseEnum<T>(this string value)
        {
            return (T)System.Enum.Parse(typeof(T), value, true);
        }
    }
}
