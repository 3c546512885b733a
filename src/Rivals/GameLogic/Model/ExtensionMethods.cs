using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public static class ExtensionMethods
    {
        /// True if the list holds an element equal in value to the item (the model's cards compare their fields, not their references)
        public static bool ContainsEqually<T>(this List<T> list, T item)
        {
            // Uses a linear scan with static object.Equals, so null elements and a null item
            // compare without throwing.
            return list.Exists(element => Equals(element, item));
        }
    }
}
