using UnityEngine;
using UnityGameBase;

namespace Common.Unity.Utilities
{
    /// <summary>A component of GameRoot of which the scene holds one: Instance is that one, found when first asked for.</summary>
    public abstract class GameComponentSingleton<T> : GameComponent<GameRoot> where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // FindObjectOfType finds only active objects. When none exists, null is returned
                // and the next access searches again.
                if (instance == null)
                    instance = FindObjectOfType<T>();
                return instance;
            }
        }

        protected virtual void Awake()
        {
            // The first instance to wake is kept, and later ones do not replace it.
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
