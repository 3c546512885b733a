using UnityEngine;

namespace Common.Unity.Utilities
{
    /// <summary>A MonoBehaviour of which the scene holds one: Instance is that one, found when first asked for.</summary>
    public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // When none is active, this returns null and the next access searches again.
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
            // Lets a subclass set the instance directly, replacing one already kept.
            protected set
            {
                instance = value;
            }
        }

        protected virtual void Awake()
        {
            // The first instance to wake is kept, and a later one does not replace it.
            if (instance == null)
                instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            // Only the kept instance clears the field when destroyed.
            if (instance == this)
                instance = null;
        }
    }
}
