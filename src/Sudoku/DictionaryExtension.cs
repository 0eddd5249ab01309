using System.Collections.Generic;

namespace Sudoku
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// The value of the key, or the type's default when the key is missing.
        /// </summary>
        public static TValue TryGet<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
        {
            TValue value;
            dict.TryGetValue(key, out value);
            return value;
        }
    }
}
