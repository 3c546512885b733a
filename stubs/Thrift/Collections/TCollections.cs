// Replacement for the Apache Thrift runtime (stubs/Thrift): equality and hash codes over the collections of generated Thrift code, element by element.
using System.Collections;

namespace Thrift.Collections
{
    public static class TCollections
    {
        public static bool Equals(IEnumerable first, IEnumerable second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            // Two maps are equal here when they hold the same keys with equal values, in any
            // order; the Thrift runtime compares any two collections, maps too, element by element
            // in the order they enumerate.
            IDictionary firstMap = first as IDictionary;
            IDictionary secondMap = second as IDictionary;
            if (firstMap != null && secondMap != null)
            {
                if (firstMap.Count != secondMap.Count)
                    return false;
                foreach (DictionaryEntry entry in firstMap)
                {
                    if (!secondMap.Contains(entry.Key) || !ValueEquals(entry.Value, secondMap[entry.Key]))
                        return false;
                }
                return true;
            }
            IEnumerator a = first.GetEnumerator();
            IEnumerator b = second.GetEnumerator();
            while (true)
            {
                bool hasA = a.MoveNext();
                bool hasB = b.MoveNext();
                if (hasA != hasB)
                    return false;
                if (!hasA)
                    return true;
                if (!ValueEquals(a.Current, b.Current))
                    return false;
            }
        }

        public static int GetHashCode(IEnumerable enumerable)
        {
            if (enumerable == null)
                return 0;
            int hashcode = 0;
            IDictionary map = enumerable as IDictionary;
            unchecked
            {
                if (map != null)
                {
                    // the order of a map's entries does not count, as in Equals
                    foreach (DictionaryEntry entry in map)
                        hashcode += (ValueHashCode(entry.Key) * 397) ^ ValueHashCode(entry.Value);
                    return hashcode;
                }
                foreach (object obj in enumerable)
                    hashcode = (hashcode * 397) ^ ValueHashCode(obj);
            }
            return hashcode;
        }

        static bool ValueEquals(object a, object b)
        {
            if (a is IEnumerable && b is IEnumerable && !(a is string))
                return Equals((IEnumerable)a, (IEnumerable)b);
            return object.Equals(a, b);
        }

        static int ValueHashCode(object obj)
        {
            if (obj == null)
                return 0;
            if (obj is IEnumerable && !(obj is string))
                return GetHashCode((IEnumerable)obj);
            return obj.GetHashCode();
        }
    }
}
