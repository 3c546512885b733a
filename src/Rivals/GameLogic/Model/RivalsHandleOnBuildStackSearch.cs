/*
 * Drives the OnBuild draw-stack search in two steps: the player first taps a draw stack, then
 * picks cards from it. While the first action is available, draw stacks are highlighted and a tap
 * handler listens on the global input. A tap on a non-empty stack records its index, unsubscribes,
 * clears highlights and plays the action. When the card-selection action follows, the stack named
 * in the action state opens in the stack search view, and the selected indices are written back
 * before the action is played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.View;
using Rivals.Unity;
using Rivals.Unity.Components;
using UnityEngine;
using UnityGameBase;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleOnBuildStackSearch : MonoBehaviour
    {
        private CommonGameActionState skillAction;
        private DelayedControllerEvent skillEvent;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DrawStackSearch), this, SelectStackAvailable);
            UnityPlayerController.Instance.WhenActionIsNotAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DrawStackSearch), this, SelectStackUnavailable);

            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Theme_OnBuild_DrawStackSearchSelectCard), this, SelectCardAvailable);
        }

        private void OnDestroy()
        {
            // The tap subscription is on a global input event rather than the controller, so it is
            // removed separately.
            UnityGameBase.UGB.Input.TapEvent -= TouchSelectStackForSearch;
            if (Application.isPlaying && (UnityPlayerController.Instance != null))
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void SelectStackAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.skillAction = action;
            RivalsPrincipalitysComponent.Instance.HighlightStacksOfType(StackType.DrawStack, RivalsHighlightType.StackSearch);

            // Removing before adding keeps a single subscription if availability fires more than
            // once.
            UnityGameBase.UGB.Input.TapEvent -= TouchSelectStackForSearch;
            UnityGameBase.UGB.Input.TapEvent += TouchSelectStackForSearch;
        }

        /// <summary>
        /// Drops the tap handler if the action is withdrawn before any stack was tapped.
        /// </summary>
        private void SelectStackUnavailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            UnityGameBase.UGB.Input.TapEvent -= TouchSelectStackForSearch;
        }

        private void TouchSelectStackForSearch(TouchInformation touchInfo)
        {
            RivalsGameStackComponent stackComponent = RivalsCardClick.Instance.GetTouchedDrawStack(false, true);
            if (stackComponent == null)
            {
                return;
            }
            // Empty stacks are ignored, and the handler stays subscribed for another tap.
            if (stackComponent.GetCardsCount() <= 0)
            {
                // Stack has no more cards -> abort
                return;
            }

            // The tapped stack object is handed to the card fan, and its index is stored on the
            // action, before the action is played.
            RivalsCardFanComponent.Instance.stackInteraction.SetDrawStackObject(stackComponent.gameObject);
            this.skillAction.RivalsGameActionState.DrawStackInteraction.StackIndex = stackComponent.GetDrawStackIndex();

            UnityGameBase.UGB.Input.TapEvent -= TouchSelectStackForSearch;
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();

            UnityPlayerController.Instance.PlayAction(this.skillAction);
        }

        void SelectCardAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            this.skillAction = action;

            int selectedStack = action.RivalsGameActionState.DrawSelectedCards.DrawStackIndex;
            // The index in DrawSelectedCards picks the stack; for example, 1 opens DrawStacks[1],
            // and the search asks for TargetAmount cards from it.
            RivalsCardStack stackDefinition = delayedEvent.RivalsGameState.DrawStacks[selectedStack];

            RivalsStackSearch info = new RivalsStackSearch(stackDefinition.Cards, action.RivalsGameActionState.DrawSelectedCards.TargetAmount);
            RivalsStackSearchManager.Instance.SelectCardsFromStack(info, false, PlayActionAfterCardSelection);
        }

        private void PlayActionAfterCardSelection(RivalsStackSearch stackSearch)
        {
            // The indices come from the finished search and replace any earlier value before the
            // action is played.
            this.skillAction.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices = stackSearch.GetSelectedCardIndices();

            UnityPlayerController.Instance.PlayAction(this.skillAction);
        }
    }
}
