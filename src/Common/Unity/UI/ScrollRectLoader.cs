/*
 * Watches a ScrollRect each frame and fires HasScrolledBeyondScrollRect once when the view reaches
 * the top edge (false) or the bottom edge (true). The top edge re-arms only after scrolling back
 * below 0.9, and the bottom edge only after scrolling back above 0.1, which stops the event
 * repeating while the view rests at an edge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Common.Unity.UI {
    public class ScrollRectLoader : MonoBehaviour {

        [SerializeField]
        private ScrollRect scrollRect;

        public Action<bool> HasScrolledBeyondScrollRect;
        private bool isAtTopOfScrollRectPos;
        private bool isAtBottomOfScrollRectPos;

        void Update() {
            // Content with almost no height is skipped, so an empty list raises nothing.
            if (scrollRect.content.sizeDelta.y < 0.1f) {
                return;
            }

            if (!isAtTopOfScrollRectPos && scrollRect.verticalNormalizedPosition >= 1f) {
                isAtTopOfScrollRectPos = true;
                SendHasScrolledEvent(false);
            } else if (!isAtBottomOfScrollRectPos && scrollRect.verticalNormalizedPosition <= 0f) {
                isAtBottomOfScrollRectPos = true;
                SendHasScrolledEvent(true);
            }

            if(scrollRect.verticalNormalizedPosition < 0.9f) {
                isAtTopOfScrollRectPos = false;
            }
            if (scrollRect.verticalNormalizedPosition > 0.1f) {
                isAtBottomOfScrollRectPos = false;
            }
        }

        private void SendHasScrolledEvent(bool bottom) {
            if (HasScrolledBeyondScrollRect != null) {
                HasScrolledBeyondScrollRect(bottom);
            }
        }
    }
}
