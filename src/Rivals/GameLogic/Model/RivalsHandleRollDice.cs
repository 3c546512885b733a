/*
 * Handles the dice-roll action. When the roll is offered, it either plays the roll at once or
 * turns the action button into a roll button that plays the cached action on click. Once the roll
 * has been played, the dice view is updated from the event's game state and the button is
 * deactivated.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Rules;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleRollDice : MonoBehaviour
    {
        /// <summary>
        /// Cached only while waiting for a button click, and cleared once the roll has been played.
        /// </summary>
        private CommonGameActionState rollDiceAction;

        private void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_RollDice), this, RollDiceActionAvaiable);

            UnityPlayerController.Instance.WhenActionPlayed(
                CommonActionId.AsRivalsId(RivalsGameActionId.Base_RollDice), this, RollDiceActionPlayed);
        }
        private void OnDestroy()
        {
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void RollDiceActionAvaiable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            if (DoAutoPlayRollDice(action, delayedEvent))
            {
                UnityPlayerController.Instance.PlayAction(action);
            }
            else
            {
                rollDiceAction = action;
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.RollDice, OnActionButtonClicked);
            }
            
        }

        private void RollDiceActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            rollDiceAction = null;
            MonoBehaviourSingleton<RivalsDicesComponent>.Instance.UpdateDiceValues(delayedEvent.RivalsGameState, action.PlayerId.Value);
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
        }

        private void OnActionButtonClicked()
        {
            UnityPlayerController.Instance.PlayAction(rollDiceAction);
        }


        /// <summary>
        /// Returns false when the match state holds neither a production die value nor an event die
        /// value. It also returns false when the production die value is missing and the player
        /// owns the first checked card, or when the event die value is missing and the player owns
        /// the second checked card. Otherwise it returns true; for example, with both values set,
        /// the roll is played without a click whatever cards the player owns.
        /// </summary>
        private bool DoAutoPlayRollDice(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RivalsMatchState matchState = delayedEvent.GameState.RivalsGameState.MatchState;
            if (!matchState.DieProduction.HasValue && !matchState.DieEvent.HasValue)
            {
                return false;
            }
            if (!matchState.DieProduction.HasValue && BaseBuildHandCardRule.HasPlayerCardOfID(delayedEvent.GameState.RivalsGameState, action.PlayerId.Value, RivalsCardIds.BrigittaTheWiseWoman))
            {
                return false;
            }
            
            if (!matchState.DieEvent.HasValue && BaseBuildHandCardRule.HasPlayerCardOfID(delayedEvent.GameState.RivalsGameState, action.PlayerId.Value, RivalsCardIds.EOG_Reiner))
            {
                return false;
            }
           
            return true;
        }
    }
}
