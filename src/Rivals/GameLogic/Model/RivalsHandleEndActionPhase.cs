/*
 * Drives the shared action button at the end of the action phase. When the turn-finished action
 * becomes available, the action is stored and the button is switched to its end-phase state with a
 * click handler that plays the stored action. Leaving the action-phase context deactivates the
 * button. Once the action has been played, the stored action is cleared and the dice are hidden.
 * Subscriptions are made in Start and removed in OnDestroy.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    /// <summary>
    /// Class for handling the end of ActionCardPhase.
    /// </summary>
    public class RivalsHandleEndActionPhase : MonoBehaviour
    {
        /// <summary>
        /// Set when the turn-finished action becomes available and cleared to null once it has been
        /// played, so it holds an action only in between.
        /// </summary>
        CommonGameActionState endActionPhaseAction = null;

        void Start()
        {
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.Base_TurnFinished), this, EndActionPhaseAvailable);
            UnityPlayerController.Instance.WhenContextSwitched(this,ContextSwitched);
            UnityPlayerController.Instance.WhenActionPlayed(CommonActionId.AsRivalsId(RivalsGameActionId.Base_TurnFinished),this,EndActionPhasePlayed);
        }

        void OnDestroy()
        {
            // The controller singleton may already be gone while objects are torn down, so removal
            // is skipped in that case.
            if(UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this.gameObject);
            }
        }
        
        private void EndActionPhaseAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            endActionPhaseAction = action;
            RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.EndActionPhase, OnActionButtonClicked);
        }

        private void ContextSwitched(CommonContextId newContextId, CommonContextId previousContextId, DelayedControllerEvent delayed)
        {
            // Only leaving the action phase turns the button off; switches between other contexts
            // leave it as it is.
            if(previousContextId.RivalsContextId == RivalsGameActionContextId.Base_ActionPhase)
            {
                RivalsActionButton.Instance.SetButtonState(RivalsActionButtonStates.Deactivated, null);
            }
        }
        
        private void EndActionPhasePlayed(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            endActionPhaseAction = null;
            MonoBehaviourSingleton<RivalsDicesComponent>.Instance.HideDice();
        }

        private void OnActionButtonClicked()
        {
            UnityPlayerController.Instance.PlayAction(endActionPhaseAction);
        }
    }

}
