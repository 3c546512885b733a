/*
 * Flips a card between its face-up and face-down sides by driving the Animator's "Revealed" bool.
 * Start puts the card on its default side without sound, listens for drag starts and subscribes
 * SetActive to every action id in actionList through UnityPlayerController. When one of those
 * actions becomes available, ChangeActive(true) records in reveal the side opposite to the current
 * one. The next drag of this card's own handler flips to that side, and FlipBack returns it. A
 * context switch clears active, which stops further flips until an action is offered again.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.DragInput;
using Rivals.GameLogic.Model;
using UnityEngine;

namespace Rivals.Unity
{
    /// <summary>
    /// Needs the Animator and the DragAndDropHandler on the same object, because Awake fetches both
    /// with GetComponent.
    /// </summary>
    [RequireComponent(typeof(DragAndDropHandler))]
    [RequireComponent(typeof(Animator))]
    public class RivalsCardAnimator : MonoBehaviour
    {
        private Animator animator;

        /// <summary>
        /// Action ids that make this card flippable. RegisterOnAction subscribes each one, and
        /// SetupHandCard and SetupDrawStackCard overwrite the list.
        /// </summary>
        [SerializeField]
        private List<RivalsGameActionId> actionList = new List<RivalsGameActionId>();

        private DragAndDropHandler dragHandler;
        /// <summary>
        /// Default side used by ChangeToDefaultSide: true means face down.
        /// </summary>
        public bool startHidden;

        /// <summary>
        /// Side the next drag flip writes to "Revealed". ChangeActive sets it to the opposite of
        /// what is showing.
        /// </summary>
        private bool reveal;
        /// <summary>
        /// Gates both drag flips and FlipBack.
        /// </summary>
        private bool active;

        private void Awake()
        {
            animator = GetComponent<Animator>();
            dragHandler = GetComponent<DragAndDropHandler>();
        }

        private void Start()
        {
            // Sets the side without animation before any subscription, so no turn sound plays on
            // spawn.
            ChangeToDefaultSide(false);

            RivalsDragInputManager.Instance.StartDraggingEvent += CheckOnDragStart;

            RegisterOnAction();
        }

        private void OnDestroy()
        {
            if (UnityPlayerController.Instance != null)
                UnityPlayerController.Instance.RemoveSubscriptions(this);
        }

        /// <summary>
        /// The animated path goes through AnimateTo, which does nothing when the card already shows
        /// the default side. The other path jumps straight to the state.
        /// </summary>
        public void ChangeToDefaultSide(bool animated)
        {
            if (animated)
            {
                AnimateTo(!startHidden);
            }
            else
            {
                if (startHidden)
                {
                    HideCardBackWithoutAnimation();
                }
                else
                {
                    ShowCardWithoutAnimation();
                }
            }
        }

        /// <summary>
        /// Example: face down ("Revealed" false) with newIsActive true gives reveal = true. Passing
        /// false leaves reveal unchanged.
        /// </summary>
        public void ChangeActive(bool newIsActive)
        {
            active = newIsActive;

            if (active)
            {
                bool isVisible = animator.GetBool("Revealed");
                reveal = !isVisible;
            }
        }

        private void OnContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayedEvent)
        {
            ChangeActive(false);
        }

        public void HideCardBackWithoutAnimation()
        {
            animator.SetBool("Revealed", false);
            // A transition time of 0 jumps directly to the named state instead of playing the
            // flip.
            animator.CrossFade("Hidden", 0);
        }

        public void ShowCardWithoutAnimation()
        {
            animator.SetBool("Revealed", true);
            animator.CrossFade("Revealed", 0);
        }

        /// <summary>
        /// mirror writes !reveal, the side from before the drag flip. Example: reveal true sets
        /// "Revealed" to false.
        /// </summary>
        public void FlipBack()
        {
            if (active)
            {
                Animate(true);
            }
        }

        private void RegisterOnAction()
        {
            // Drops this component's earlier subscriptions, so each call registers exactly the
            // current actionList plus the context-switch handler.
            UnityPlayerController.Instance.RemoveSubscriptions(this);
            UnityPlayerController.Instance.WhenContextSwitched(this, OnContextSwitched);

            foreach (var action in actionList)
            {
                if (actionList.Contains(action))
                {
                    UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(action), this, SetActive);
                }
            }
        }

        private void CheckOnDragStart(DragAndDropHandler dragAndDropHandler)
        {
            // StartDraggingEvent fires for every drag, so only a drag of this object's own handler
            // may flip it.
            if (dragHandler == dragAndDropHandler && active)
            {
                Animate();
            }
        }

        /// <summary>
        /// Unlike AnimateTo, this sets the bool and plays the turn sound even when the side does
        /// not change.
        /// </summary>
        private void Animate(bool mirror = false)
        {
            bool shouldReveal = reveal;
            if (mirror)
            {
                shouldReveal = !reveal;
            }
            animator.SetBool("Revealed", shouldReveal);

            RivalsHandleAudio.Instance.OnCardTurnAroundInHand();
        }

        private void AnimateTo(bool isRevealed)
        {
            // Returning early also skips the sound when the side already matches.
            if (animator.GetBool("Revealed") == isRevealed)
            {
                return;
            }

            animator.SetBool("Revealed", isRevealed);

            RivalsHandleAudio.Instance.OnCardTurnAroundInHand();
        }

        private void SetActive(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Ignores the callback when the animator reference is unset or destroyed. state and
            // delayedEvent are not used.
            if (animator == null)
                return;

            ChangeActive(true);
        }

        public void SetupHandCard()
        {
            actionList.Clear();

            actionList.Add(RivalsGameActionId.Base_DiscardACard);
            actionList.Add(RivalsGameActionId.Base_SwapHandCardDropToStack);

            // Re-registers so the new two ids take effect immediately.
            RegisterOnAction();
        }

        public void SetupDrawStackCard()
        {
            actionList.Clear();

            actionList.Add(RivalsGameActionId.Base_DrawACard);
            actionList.Add(RivalsGameActionId.FC_DrawStartCard);
            actionList.Add(RivalsGameActionId.Theme_DrawStartCardStackSearch);
            actionList.Add(RivalsGameActionId.Base_SwapHandCardDrawFromStack);
            RegisterOnAction();
            // Set after registration; it only affects later ChangeToDefaultSide calls, including
            // the one in Start if that has not run yet.
            startHidden = true;
        }
    }
}
