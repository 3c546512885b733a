/*
 * Dictionary extension that returns the stored value or a fallback in a single lookup.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Cyrevio.GameLogic.Model.Advanced
{
    static class DictionaryExt
    {
        public static TValue GetValueOrDefault<TKey, TValue>(
            this Dictionary<TKey, TValue> input, TKey key, [Optional] TValue ifNotFound)
        {
            TValue value;
            // When the caller omits ifNotFound, the fallback is the type's default, such as null
            // or 0.
            return input.TryGetValue(key, out value) ? value : ifNotFound;
        }
    }
}
