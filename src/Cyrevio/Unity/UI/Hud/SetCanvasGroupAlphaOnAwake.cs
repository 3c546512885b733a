/*
 * Sets the assigned canvas group fully transparent in Awake, before any Start runs, so it stays
 * hidden until other code raises its alpha.
 */
using UnityEngine;

namespace Cyrevio.Unity.UI.Hud
{
    public class SetCanvasGroupAlphaOnAwake : MonoBehaviour
    {
        [Tooltip("Will be set to alpha == 0 on Setup().")]
        [SerializeField]
        private CanvasGroup buttonsCanvasGroup;

        void Awake()
        {
            buttonsCanvasGroup.alpha = 0f;
        }
    }
}
