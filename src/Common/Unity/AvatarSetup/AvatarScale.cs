/*
 * Scales descendant transforms by one shared value. Start collects every descendant whose name
 * contains "_fat". LateUpdate sets each one's local scale to one plus scale times scaleMask, so
 * with mask (0,1,1), 0.5 gives (1,1.5,1.5) and -0.5 gives (1,0.5,0.5).
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.Unity.AvatarSetup
{
    public class AvatarScale : MonoBehaviour
    {
        [SerializeField]
        private Vector3 scaleMask = new Vector3(0, 1, 1);

        [SerializeField, Range(-.5f, 1)]
        private float scale = 1.0f;

        public float Scale
        {
            get
            {
                return scale;
            }
            set
            {
                scale = value;
                // Applies the new value at once instead of waiting for the next LateUpdate.
                LateUpdate();
            }
        }


        [SerializeField]
        private List<Transform> entries = new List<Transform>();


        private void Start()
        {
            // Any list contents set in the inspector are replaced by the search result.
            entries.Clear();
            AddTransformsRecursively(transform);
        }

        private void AddTransformsRecursively(Transform parentTransform)
        {
            foreach (Transform child in parentTransform)
            {
                if (child.name.Contains("_fat"))
                {
                    entries.Add(child);
                }

                // Recurses into every child, matching or not, so nested "_fat" transforms are
                // found too.
                AddTransformsRecursively(child);
            }
        }

        private void LateUpdate()
        {
            for (int i = 0; i < entries.Count; i++)
            {
                Transform t = entries[i];
                t.localScale = Vector3.one + scale * scaleMask;
            }
        }
    }
}
