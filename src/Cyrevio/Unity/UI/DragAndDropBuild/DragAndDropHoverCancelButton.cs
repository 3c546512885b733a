/*
 * Fades a graphic to the fadedIn color while the pointer is over the hover handler and back to
 * fadedOut when it leaves; the graphic starts faded out.
 */
using Common.Unity.UI;
using UnityEngine;

namespace Cyrevio.Unity.UI.DragAndDropBuild
{
    public class DragAndDropHoverCancelButton : MonoBehaviour
    {
        [SerializeField]
        private HoverHandler hoverHandler;

        [SerializeField]
        private FadeToColor fadeToColor;

        [SerializeField]
        private Color fadedIn = Color.white;

        /// <summary>
        /// By default this is transparent white, so the graphic is invisible when the pointer is
        /// not over it.
        /// </summary>
        [SerializeField]
        private Color fadedOut = new Color(1, 1, 1, 0);

        // Use this for initialization
        private void Start()
        {
            hoverHandler.PointerEnter += OnPointerEnter;
            hoverHandler.PointerExit += OnPointerExit;

            fadeToColor.FadeTo(fadedOut, true);
        }

        private void OnPointerExit()
        {
            fadeToColor.FadeTo(fadedOut, false);
        }

        private void OnPointerEnter()
        {
            fadeToColor.FadeTo(fadedIn, false);
        }
    }
}
