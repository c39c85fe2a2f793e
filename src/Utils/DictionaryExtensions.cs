/*
 * Extension helpers for dictionaries: get-or-create by key, picking a random key or value, finding
 * the largest value, and reading numbered string keys into a list. The three public EnsureValue
 * overloads differ only in how a missing value is made. All three route through one private
 * overload that stores and returns it.
 */
using System;
using System.Collections.Generic;

namespace Alsanor.Utils{

    public static class DictionaryExtensions{

        delegate T CreateValue<T>();

        private const int MAX_DICT_ENTRIES_PARSED = 10000;

        public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key) where TValue: new(){
            return EnsureValue<TKey, TValue>(dict, key, delegate{ return new TValue(); });
        }

        public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, Type type){
            // type must be creatable by Activator with no arguments and castable to TValue;
            // otherwise the call throws when the key is missing.
            return EnsureValue<TKey, TValue>(dict, key, delegate{ return (TValue)Activator.CreateInstance(type); });
        }

        public static TValue EnsureValue<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue value){
            // value is stored only when the key is missing; otherwise it is ignored and the
            // existing value is returned.
            return EnsureValue<TKey, TValue>(dict, key, delegate{ return value; });
        }

        private static TValue EnsureValue<TKey, TValue>(IDictionary<TKey, TValue> dict, TKey key, CreateValue<TValue> createValue){
            // The factory runs only when the key is missing, so an existing entry is returned as
            // it is, even when its value is null.
            if(!dict.ContainsKey(key)){ dict[key] = createValue(); }
            return dict[key];
        }

        public static TKey RandomKey<TKey, TValue>(this IDictionary<TKey, TValue> dict){
            // Keys are copied into a list so that the list's Random extension can pick one.
            var keyList = new List<TKey>(dict.Keys);
            return keyList.Random();
        }

        public static TValue RandomValue<TKey, TValue>(this IDictionary<TKey, TValue> dict){
            TKey key = RandomKey(dict);
            return dict[key];
        }

        public static TValue MaxValue<TKey, TValue>(this IDictionary<TKey, TValue> dict) where TValue : IComparable{
            List<TValue> valueList = new List<TValue>(dict.Values);

            if (valueList.Count == 0) {
                throw new ArgumentException("Dictionary needs atleast one element to find max value. Your dictionary is empty!");
            }

            TValue maxValue = valueList[0];
            if (valueList.Count > 1) {
                for (int i = 1; i < valueList.Count; i++) {
                    // Only a strictly greater value replaces the current maximum, so among equal
                    // maxima the first one in enumeration order is kept.
                    if (maxValue.CompareTo(valueList[i]) < 0) {
                        maxValue = valueList[i];
                    }
                }
            }

            return maxValue;
        }

        /// <summary>
        /// Reads values whose keys come from format applied to 0, 1, 2 and so on. With format
        /// "item{0}" it reads item0, item1 and onward, stopping at the first missing key or after
        /// 10000 entries.
        /// </summary>
        public static List<TValue> ToList<TValue>(this IDictionary<string, TValue> dict, string format = "{0}") {
            var list = new List<TValue>();

            for (int counter = 0; counter < MAX_DICT_ENTRIES_PARSED; counter++) {
                TValue value;
                if(!dict.TryGetValue(string.Format(format, counter), out value)) {
                    break;
                }
                list.Add(value);
            }

            return list;
        }
    }
}
