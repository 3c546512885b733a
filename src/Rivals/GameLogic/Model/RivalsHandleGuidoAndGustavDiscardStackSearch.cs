/*
 * Handles both the Guido and the Gustav draw-from-discard actions with one component. Each
 * availability callback stores the pending action and asks EOPActionCardGuidoAndGustavRule for the
 * matching discard stack. It then opens a stack search over that stack's cards with the action's
 * target amount. Both searches finish in PlayActionAfterSelection, which writes the selected
 * indices into the stored action, plays it and clears the stored reference.
 */
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;
using UnityEngine;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleGuidoAndGustavDiscardStackSearch : MonoBehaviour
    {
        /// <summary>
        /// Holds the action between its availability callback and the selection callback. Both
        /// Guido and Gustav share it, and it is null while nothing is pending.
        /// </summary>
        private CommonGameActionState discardStackSearchAction;
        private void Start()
        {
            // The component subscribes itself, so OnDestroy can remove all its subscriptions
            // through this instance.
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardGuido), this, OnGuidoDrawCardsAvailable);
            UnityPlayerController.Instance.WhenActionIsAvailable(CommonActionId.AsRivalsId(RivalsGameActionId.EOP_ActionCardGustav), this, OnGustavDrawCardsAvailable);
        }


        private void OnDestroy()
        {
            // The guard skips unsubscribing outside play mode and when the controller singleton no
            // longer exists.
            if (Application.isPlaying && UnityPlayerController.Instance != null)
            {
                UnityPlayerController.Instance.RemoveSubscriptions(this);
            }
        }

        private void OnGuidoDrawCardsAvailable(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            discardStackSearchAction = action;

            RivalsCardStack possibleBuildings = EOPActionCardGuidoAndGustavRule.GetTargetDiscardStackForGuido(delayedEvent.GameState);
            // The search is limited to the action's ThemeDrawCardsFromDiscardStack target amount.
            RivalsStackSearch search = new RivalsStackSearch(possibleBuildings.Cards, action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.TargetAmount);
            RivalsStackSearchManager.Instance.SelectCardsFromStack(search, false, PlayActionAfterSelection);
        }

        private void PlayActionAfterSelection(RivalsStackSearch stackSearch)
        {
            discardStackSearchAction.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.SelectedCardIndices = stackSearch.GetSelectedCardIndices();
            UnityPlayerController.Instance.PlayAction(discardStackSearchAction);
            // Clears the field after playing, so a later selection callback cannot replay the same
            // action.
            discardStackSearchAction = null;
        }

        private void OnGustavDrawCardsAvailable(CommonGameActionState action, Common.GameLogic.Controllers.DelayedControllerEvent delayedEvent)
        {
            discardStackSearchAction = action;

            // The only difference from the Guido path is the stack the rule returns.
            RivalsCardStack possibleBuildings = EOPActionCardGuidoAndGustavRule.GetTargetDiscardStackForGustav(delayedEvent.GameState);
            RivalsStackSearch search = new RivalsStackSearch(possibleBuildings.Cards, action.RivalsGameActionState.ThemeDrawCardsFromDiscardStack.TargetAmount);
            RivalsStackSearchManager.Instance.SelectCardsFromStack(search, false, PlayActionAfterSelection);
        }
    }
}
