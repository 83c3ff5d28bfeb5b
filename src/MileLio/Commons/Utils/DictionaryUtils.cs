using System.Collections.Generic;

namespace MileLio.Commons.Utils
{
    public static class DictionaryUtils
    {
        /// <summary>
        /// The value under key, or defaultValue when the key is missing.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
