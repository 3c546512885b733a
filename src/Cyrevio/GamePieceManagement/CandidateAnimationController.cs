using System;
using Cyrevio.Unity.Components;
using UnityEngine;

namespace Cyrevio.GamePieceManagement
{
    /// <summary>
    /// Animates a build candidate on the board: lifted while selected, set down when placed,
    /// shrunk away when it is not chosen. Its hover highlight hides when the candidate goes.
    /// </summary>
    public class CandidateAnimationController : GamePieceAnimationController
    {
        public event Action OnHideTriggered;

        public void AnimateSelected()
        {
            ScaleTo(originalScale * highlightScale, null);
        }

        public void AnimateDeselected()
        {
            ScaleTo(originalScale, null);
        }

        // the placing animation ends with the candidate's PlayAction event, which places its piece on the board
        public void AnimateToPlace()
        {
            // The hide event fires before scaling starts, so the hover highlight goes at the start
            // of the animation.
            TriggerHide();
            // SendMessage reaches the components on this game object, and only after the scale
            // animation completes.
            ScaleTo(originalScale, () => SendMessage("PlayAction"));
        }

        public void AnimateDisappear()
        {
            TriggerHide();
            // The object is deactivated only once it has shrunk to zero scale.
            ScaleTo(Vector3.zero, () => gameObject.SetActive(false));
        }

        private void TriggerHide()
        {
            if (OnHideTriggered != null)
            {
                OnHideTriggered();
            }
        }
    }
}
