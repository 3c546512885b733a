/*
 * Shows the screen elements animation controller on the same GameObject when it starts.
 */
using GameHub.Misc.ScreenAnimation;
using UnityEngine;

namespace Cyrevio.Unity.UI.DragAndDropBuild
{
    class EnableScreenElements : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            var screenElementsAnimationController = GetComponent<ScreenElementsAnimationController>();
            screenElementsAnimationController.Show();
        }
    }
}
