/*
 * Describes one bubble type: optional or mandatory pool, tooltip localization key and sprite. The
 * controller treats entries equal under Equals as the same type.
 */
using UnityEngine;

namespace Rivals.Unity.UI.BubbleSystem
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "Rivals/BubbleSystem/BubbleMappingEntry")]
    public class BubbleMappingEntry : ScriptableObject
    {
        public bool isOptional;
        public string key;
        public Sprite image;
    }
}
