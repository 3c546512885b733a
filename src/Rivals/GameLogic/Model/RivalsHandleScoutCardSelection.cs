/*
 * Handles the scout action card. When skipping is offered, it is either played at once or put on
 * the action button as an optional skip. When playing is offered, a stack search over the region
 * build stack opens, and the confirmed selection's indices are written into the action before it
 * is played. The button is deactivated when the enter or skip action is played.
 */
using System.Collections.Generic;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleScoutCardSelection : MonoBehaviour
    {
        /// <summary>
        /// Played either directly from OnScoutSkipAvailable or by a click on the action button.
        /// </summary>
        private CommonGameActionState skipScoutAction;
        /// <summary>
        /// The play action and its event are kept from availability until the stack search
        /// confirms, and then cleared.
        /// </summary>
        private CommonGameActionState scoutAction;
        private DelayedControllerEvent scoutEvent;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardScoutSkip), this, OnScoutSkipAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardScout), this, OnScoutPlayAvailable);
            
            UnityPlayerController.Instance.WhenActionPlayed(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardScoutEnter), this, RestoreActionButton);
            UnityPlayerController.Instance.WhenActionPlayed(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_ActionCardScoutSkip), this, RestoreActionButton);
        }

        private void OnDestroy()
        {
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnScoutSkipAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            skipScoutAction = action;
            // Skips automatically when the player has no scout card or the played card is not a
            // settlement; otherwise the player may choose to skip through the button.
            if (!BaseActionCardScoutRule.PlayerHasScoutCard(delayedEvent.GameState.RivalsGameState, action.PlayerId.Value) || !BaseActionCardScoutRule.IsPlayedCardSettlement(delayedEvent.GameState.RivalsGameState))
            {
                OnActionButtonClicked();
            }
            else
            {
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.SkipOptionalAction, OnActionButtonClicked);
            }
        }

        private void OnActionButtonClicked()
        {
            UnityPlayerController.Instance.PlayAction(skipScoutAction);
        }

        private void RestoreActionButton(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
        }

        private void OnScoutPlayAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            scoutAction = action;
            scoutEvent = delayedEvent;
            ScoutShowCardSelection();
        }

        private void ScoutShowCardSelection()
        {
            // Cards come from the region build stack in the event's state, and the action's
            // TargetAmount sets how many can be selected.
            RivalsCardStack stack = scoutEvent.RivalsGameState.BuildStacks[StackType.RegionStack];
            List<RivalsGameCardState> cards = stack.Cards;
            var stackSearch = new RivalsStackSearch(cards, scoutAction.RivalsGameActionState.DrawSelectedCards.TargetAmount);
            RivalsStackSearchManager.Instance.SelectCardsFromStack(stackSearch, false, ConfirmScoutPlayAction, "rivals_scout_choose_region_cards_text");
        }

        private void ConfirmScoutPlayAction(RivalsStackSearch stackSearch)
        {

            // The selected indices must be on the action state before it is played; the cached
            // fields are cleared afterwards.
            scoutAction.RivalsGameActionState.DrawSelectedCards.SelectedCardIndices = stackSearch.GetSelectedCardIndices();
            UnityPlayerController.Instance.PlayAction(scoutAction);
            scoutAction = null;
            scoutEvent = null;
        }
    }
}
