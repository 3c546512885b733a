// Replacement for the UnityGameBase framework (stubs/UnityGameBase): extension methods on engine objects.
using UnityEngine;

namespace UnityGameBase.Core.Extensions
{
    public static class ComponentExtensions
    {
        /// <summary>The component of type T on the object, added when it has none.</summary>
        public static T AddComponentIfNotExists<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        public static T AddComponentIfNotExists<T>(this Component component) where T : Component
        {
            return component.gameObject.AddComponentIfNotExists<T>();
        }

        /// <summary>The first component of type T on the object or one of its parents.</summary>
        public static T FindInParents<T>(this GameObject gameObject) where T : Component
        {
            for (var t = gameObject.transform; t != null; t = t.parent)
            {
                var component = t.GetComponent<T>();
                if (component != null)
                    return component;
            }
            return null;
        }
    }
}
