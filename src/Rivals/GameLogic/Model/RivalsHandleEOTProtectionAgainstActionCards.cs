/*
 * Drives the dice roll that can protect against an action card. When the action becomes available
 * and there are protection dice possibilities, the action button becomes a roll-dice button that
 * plays the action. With no possibilities, the action is played at once. After any play, the
 * action button is restored and the roll result is shown in a panel.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEOTProtectionAgainstActionCards : RivalsHandleActionBase
    {
        protected override void Start()
        {
            base.Start();
            // Also listens for the action being played, which is when the dice result and the
            // protection outcome become available for display.
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(GetHandledGameActionID()), this, OnHandledActionPlayed);
        }

        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_ProtectionAgainstActionCards;
        }

        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);
            // Zero or fewer possibilities means there is nothing to roll, so the action is sent
            // straight away and no button is set up.
            if (handledAction.RivalsGameActionState.EotProtectionAgainstActionCards.ProtectionDicePossibilities.Count <= 0)
            {
                UnityPlayerController.Instance.PlayAction(handledAction);
                return;
            }

            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.RollDice, OnActionButtonClicked);
        }

        private void OnActionButtonClicked()
        {
            UnityPlayerController.Instance.PlayAction(handledAction);
        }

        protected void OnHandledActionPlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            RestoreActionButton(action, delayedEvent);
            // The panel appears only when both values are present: the dice result on the action
            // and the success flag in the game state's intermediate state.
            if (action.RivalsGameActionState.EotProtectionAgainstActionCards.DiceResult.HasValue && delayedEvent.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful.HasValue)
            {
                MonoBehaviourSingleton<RollDiceForProtectionUI>.Instance.ShowPanelForValues(action.RivalsGameActionState.EotProtectionAgainstActionCards.DiceResult.Value, delayedEvent.RivalsGameState.IntermediateState.IsEOTActionCardProtectionSuccessful.Value, delayedEvent);
            }
        }
    }
}
