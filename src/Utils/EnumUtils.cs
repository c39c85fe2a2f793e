using System;
using System.Collections.Generic;

namespace Alsanor.Utils
{
    /// <summary>
    /// Useful for handling enums.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// Converts a string value to a given enum value.
        /// </summary>
        /// <returns>The enum value for a given string.</returns>
        /// <param name="value">The string value that is equal to one of the defined Enum value's names.</param>
        /// <typeparam name="T">Enum type to map the string to.</typeparam>
        /// <exception cref="ArgumentException">If the string value can't be mapped to a defined Enum value.</exception>
        public static T ParseEnum<T>(string value)
        {
            // Case-insensitive, so "portrait" gives ScreenOrientation.Portrait. Numeric strings
            // also parse, even to undefined values. A null value throws ArgumentNullException.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Converts the given enum value to a string list representation.
        /// </summary>
        /// <returns>The string list representation of the given enum.</returns>
        /// <typeparam name="T">The enum type result list will be containing.</typeparam>
        public static List<string> EnumToStringList<T>()
        {
            // Names come back ordered by their underlying value.
            return new List<string>(Enum.GetNames(typeof(T)));
        }

        /// <summary>
        /// Converts the given type to the array of values.
        /// </summary>
        /// <returns>The array of values.</returns>
        /// <typeparam name="T">The enum type.</typeparam>
        public static T[] GetValues<T>()
        {
            // T must be an enum type, otherwise Enum.GetValues throws ArgumentException. The same
            // applies to the other two methods.
            return (T[]) Enum.GetValues(typeof(T));
        }
    }
}
