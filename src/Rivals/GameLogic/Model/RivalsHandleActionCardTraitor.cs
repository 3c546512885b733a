/*
 * Runs the traitor steal when its end-of-turn action becomes available. It opens a stack search
 * over the enemy's hand cards, limited to the action's target amount. There are two outcomes: a
 * confirmed selection plays the action with the chosen card indices, and the alternative callback
 * plays it with an empty selection, so no card is taken.
 */
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Rivals.GameLogic.Model;
using Rivals.GameLogic.Rules;
using Rivals.GameLogic.View;
using Rivals.Unity;

namespace Rivals.GameLogic.Model
{
    public class RivalsHandleActionCardTraitor : RivalsHandleActionBase
    {
        protected override RivalsGameActionId GetHandledGameActionID()
        {
            return RivalsGameActionId.EOT_ActionCardTraitorStealCard;
        }

        protected override void OnHandledActionAvailable(CommonGameActionState action, DelayedControllerEvent delayedEvent)
        {
            base.OnHandledActionAvailable(action, delayedEvent);
            RivalsStackSearch search = new RivalsStackSearch(handledAction.RivalsGameActionState.EotTraitorStealCard.EnemyHandCards, handledAction.RivalsGameActionState.EotTraitorStealCard.TargetAmount);
            // Passes PlayTraitorActionStealingACard as the selection callback and
            // PlayTraitorActionWithoutStealing as the alternative callback.
            RivalsStackSearchManager.Instance.SelectCardsFromStack(search, true, PlayTraitorActionStealingACard, string.Empty, PlayTraitorActionWithoutStealing);
        }

        private void PlayTraitorActionStealingACard(RivalsStackSearch stackSearch)
        {
            handledAction.RivalsGameActionState.EotTraitorStealCard.SelectedCardIndices = stackSearch.GetSelectedCardIndices();
            UnityPlayerController.Instance.PlayAction(handledAction);
        }

        private void PlayTraitorActionWithoutStealing()
        {
            // Clears the index list instead of replacing it, so the action goes out with zero
            // selected cards.
            handledAction.RivalsGameActionState.EotTraitorStealCard.SelectedCardIndices.Clear();
            UnityPlayerController.Instance.PlayAction(handledAction);
        }
    }
}
