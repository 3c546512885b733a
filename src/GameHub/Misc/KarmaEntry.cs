/*
 * Shows one karma slot as lit or unlit by switching on exactly one of its two images through the
 * write-only Enable property.
 */
using UnityEngine;
using UnityGameBase.Core.XUI;

namespace GameHub.Misc
{
    public class KarmaEntry : MonoBehaviour
    {
        [SerializeField] private Image inActiveImage;
        [SerializeField] private Image activeImage;

        public bool Enable
        {
            set
            {
                inActiveImage.enabled = !value;
                activeImage.enabled = value;
            }
        }
    }
}
