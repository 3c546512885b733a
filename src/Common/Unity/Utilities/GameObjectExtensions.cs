using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>
    /// Extension-method form of Utilities helpers for GameObject.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>The bounds of the object's renderers (Utilities.GetBounds).</summary>
        public static Bounds GetBounds(this GameObject go)
        {
            return Utilities.GetBounds(go);
        }
    }
}
