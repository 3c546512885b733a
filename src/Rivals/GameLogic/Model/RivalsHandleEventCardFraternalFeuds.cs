/*
 * Lets the player pair cards from the opponent's hand with draw stacks for the fraternal feuds
 * event. When the selection becomes available, the action and its event are stored, the opponent's
 * hand is copied into a list, and an enemy hand card selection view is shown with this component
 * passed to it. The public methods are how that selection is filled and checked against the rule
 * class: adding card and stack pairs, asking whether the action is filled and how many cards are
 * needed, and confirming. Confirming clears highlights and plays the action.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using Rivals.Unity.UI.BubbleSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEventCardFraternalFeuds : MonoBehaviour
    {
        CommonGameActionState fraternalFeudsAction = null;
        /// <summary>
        /// Kept because the rule checks need the game state of the event that made the action
        /// available. It is unset until that callback has run.
        /// </summary>
        DelayedControllerEvent fraternalFeudsEvent;
        /// <summary>
        /// A copy of the opponent's hand taken at availability time. The hand card indices passed
        /// to CheckAddCardAndStackSelection index into this list.
        /// </summary>
        List<RivalsGameCardState> enemyHandCards = new List<RivalsGameCardState>();

        void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_EventCardFraternalFeudsSelectCards), this, OnFraternalFeudsCardSelectionAvailable);
        }

        void OnDestroy()
        {
            if(Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void ResetUI()
        {
            RivalsPrincipalitysComponent.Instance.HideAllHighlights();
        }

        private void OnFraternalFeudsCardSelectionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            fraternalFeudsAction = action;
            fraternalFeudsEvent = delayedEvent;

            // Assumes two players: player 0 faces player 1, and any other id faces player 0. For
            // example, an action for player id 1 gives enemy index 0.
            int enemyPlayerIndex = (fraternalFeudsAction.PlayerId.Value == 0) ? 1 : 0;
            enemyHandCards.Clear();
            enemyHandCards.AddRange(fraternalFeudsEvent.RivalsGameState.PlayerState[enemyPlayerIndex].HandCards);
            RivalsStackSearchManager.Instance.enemyHandCardSelection.SetupAndShow(enemyHandCards, this, delayedEvent.GameState);
        }

        public void ConfirmFraternalFeudsPlayAction()
        {
            ResetUI();
            UnityPlayerController.Instance.PlayAction(fraternalFeudsAction);
        }

        public bool IsActionFilledCorrectly()
        {
            return BaseEventcardFraternalFeudsRule.IsActionFilled(fraternalFeudsEvent.RivalsGameState, fraternalFeudsAction);
        }

        public int GetTargetDiscardCardsAmount()
        {
            return BaseEventcardFraternalFeudsRule.GetTargetDiscardCardsAmount(fraternalFeudsEvent.RivalsGameState, fraternalFeudsAction);
        }

        /// <summary>
        /// Returns true only when a pair was recorded. It returns false without change when the
        /// action is already filled, when either index is out of range, or when the draw stack's
        /// theme set differs from the hand card's. For example, with 4 copied hand cards, index 4
        /// is rejected.
        /// </summary>
        public bool CheckAddCardAndStackSelection(int handCardIndex, int drawStackIndex)
        {
            if (IsActionFilledCorrectly())
            {
                return false;
            }

            var drawStacks = fraternalFeudsEvent.RivalsGameState.DrawStacks;
            if(handCardIndex < 0 || handCardIndex >= enemyHandCards.Count || drawStackIndex < 0 || drawStackIndex >= drawStacks.Count)
            {
                return false;
            }
            else
            {
                // Check if the card and stack belong to the same Theme set
                if (drawStacks[drawStackIndex].ThemeSet != enemyHandCards[handCardIndex].CardData.ThemeCardDefinition.ThemeSet)
                {
                    return false;
                }

                BaseEventcardFraternalFeudsRule.AddCardAndStack(fraternalFeudsEvent.RivalsGameState, fraternalFeudsAction, handCardIndex, drawStackIndex);
                return true;
            }
        }
    }
}
