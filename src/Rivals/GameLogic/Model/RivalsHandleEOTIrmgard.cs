/*
 * Handles the Irmgard end-of-turn action by opening the shared resource-choice dialog for the
 * acting player, with the action's target amount. When the player finishes, the selected resource
 * cards are written into the action and it is played.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Unity.Utilities;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using System.Collections.Generic;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleEOTIrmgard : RivalsHandleActionBase
    {
        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);
            // This constructor takes only a target amount and no attribute set, unlike the ore and
            // grain handlers.
            RivalsResourceChoice resourceChoice = new RivalsResourceChoice(action.RivalsGameActionState.EotIrmgardContainer.TargetAmount);
            MonoBehaviourSingleton<RivalsHandleResourceChoice>.Instance.StartResourceChoice(resourceChoice, delayedEvent.GameState, action.PlayerId.Value, OnChoiceDonePlayAction);
        }

        private void OnChoiceDonePlayAction(List<RivalsCardData> selectedResources)
        {
            // The dialog's list is assigned directly as ChosenRegion.
            handledAction.RivalsGameActionState.EotIrmgardContainer.ChosenRegion = selectedResources;
            UnityPlayerController.Instance.PlayAction(handledAction);
        }

        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_Irmgard;
        }
    }
}
