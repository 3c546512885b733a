/*
 * Turns one player's game actions into bubble entries and hands them to a view controller. Setup
 * stores the player's index and subscribes to the player controller: the local player listens for
 * its own available actions, any other player listens to the all-players feed, and every instance
 * listens for played actions. Each handler fills the pending availableEntries and playedEntries
 * lists through the mapping asset, and CheckEntries then passes both lists to the view and empties
 * them.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.Unity.UI.Buttons;
using Cyrevio.Unity.UI.Hud;
using Common.GameLogic.Controllers;
using Common.GameLogic.Model;
using Common.GameLogic.Unity;
using Common.Net;
using UnityEngine;

namespace Cyrevio.Unity.UI.BubbleSystem
{
    public class BubbleLogic : MonoBehaviour
    {
        [SerializeField] private BubbleViewControllerBase viewController;
        [SerializeField] private BubbleMapping mapping;

        private List<BubbleMapping.ActionToBubbleMappingEntry> availableEntries = new List<BubbleMapping.ActionToBubbleMappingEntry>();
        private List<BubbleMapping.ActionToBubbleMappingEntry> playedEntries = new List<BubbleMapping.ActionToBubbleMappingEntry>();

        public int PlayerIdx { get; protected set; }
        
        public void Setup(CommonGameState state, CommonPlayerState player)
        {
            PlayerIdx = player.Id;
            viewController.Setup(PlayerIdx);
            
            if (IsLocalPlayer())
                UnityPlayerController.Instance.WhenAnyActionAvailable(this, OnAnyActionAvailable);
            else
                UnityPlayerController.Instance.WhenAnyActionsForAllPlayersAvailable(this, OnAnyActionsForNonLocalPlayers);

            UnityPlayerController.Instance.WhenAnyActionPlayed(this, OnAnyActionPlayed);
        }

        private void CheckEntries()
        {
            // There is no view call when both lists are empty, so a handler that mapped nothing
            // leaves the bubbles unchanged. Clearing the lists straight after is fine because
            // ShowEntries reads them during the call.
            if (availableEntries.Count > 0 || playedEntries.Count > 0)
            {
                viewController.ShowEntries(availableEntries, playedEntries);
                availableEntries.Clear();
                playedEntries.Clear();
            }
        }

        private void OnAnyActionPlayed(CommonGameActionState state, DelayedControllerEvent delayedEvent)
        {
            // Only this player's actions reach the bubble path, and only while the object is
            // active; a played action drops any available entries that are still pending.
            if (gameObject.activeInHierarchy && state.PlayerId == PlayerIdx)
            {
                availableEntries.Clear();

                CyrevioGameActionId humanEventId = state.CyrevioGameActionState.Id;
                BubbleMapping.ActionToBubbleMappingEntry bubbleForAction = mapping.GetBubbleForAction(humanEventId);

                if (null != bubbleForAction)
                    playedEntries.Add(bubbleForAction);

                CheckEntries();
            }
            else if(state.CyrevioGameActionState.Id == CyrevioGameActionId.Trade_FinishTrade
                 || state.CyrevioGameActionState.Id == CyrevioGameActionId.Trade_CancelTrade)
            {
                // A finished or cancelled trade that missed the first branch, coming from another
                // player or arriving while inactive, still calls ShowEntries with empty lists,
                // which hides every bubble of this player that is not in Play.
                availableEntries.Clear();
                playedEntries.Clear();
                viewController.ShowEntries(availableEntries, playedEntries);
            }
        }

        private void OnAnyActionAvailable(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            foreach (CommonGameActionState action in actions)
                AddActionToAvailableEntries(action);
            
            CheckEntries();
        }

        private void OnAnyActionsForNonLocalPlayers(List<CommonGameActionState> actions, DelayedControllerEvent delayedEvent)
        {
            // Every non-local BubbleLogic hears the same feed, so events for other players are
            // dropped.
            int playerId = delayedEvent.PlayerId;
            if (playerId != PlayerIdx)
                return;

            var actionsWithExistingIcon = new List<CommonGameActionState>(actions);
            actionsWithExistingIcon.RemoveAll((a) => null == mapping.GetBubbleForAction(a.CommonActionId.CyrevioActionId.Value));

            // True when exactly one action has a bubble, or when exactly two do and both are trade
            // finish or trade cancel. Example: finish plus cancel shows both bubbles, while three
            // mapped actions, or two actions with none mapped, show the single wait bubble
            // instead.
            bool tradeOfferWithCancelOrAcceptButton =
                    1 == actionsWithExistingIcon.Count
                || (2 == actionsWithExistingIcon.Count && 2 == actionsWithExistingIcon.FindAll(a => CyrevioGameActionId.Trade_FinishTrade == a.CommonActionId.CyrevioActionId || CyrevioGameActionId.Trade_CancelTrade == a.CommonActionId.CyrevioActionId).Count);
            
            if(tradeOfferWithCancelOrAcceptButton)
            {
                // The unfiltered list is passed on, because AddActionToAvailableEntries drops
                // unmapped actions itself.
                foreach (var action in actions)
                {
                    AddActionToAvailableEntries(action);
                }
                CheckEntries();
            }
            else if (actions.Count > 0)
            {
                BubbleMapping.ActionToBubbleMappingEntry waitForPlayerBubble = mapping.GetWaitForPlayerBubble();
                availableEntries.Add(waitForPlayerBubble);
                CheckEntries();
            }
        }
        
        private void AddActionToAvailableEntries(CommonGameActionState action)
        {
            CyrevioGameActionId humanEventId = action.CyrevioGameActionState.Id;
            // For the local player, trade offers are left out while
            // CyrevioBlockTradeButton.Instance.ShowTradeoffers is false.
            if (IsLocalPlayer() && !CyrevioBlockTradeButton.Instance.ShowTradeoffers && humanEventId == CyrevioGameActionId.Trade_HandleOffer)
                return;
            
            if (action.PlayerId == PlayerIdx)
            {
                BubbleMapping.ActionToBubbleMappingEntry bubbleForAction = mapping.GetBubbleForAction(humanEventId);

                if (null != bubbleForAction)
                    availableEntries.Add(bubbleForAction);
            }
        }
        
        private bool IsLocalPlayer()
        {
            int localPlayerId = CommonNetworking.Instance.LocalPlayer.Details.Index;
            return PlayerIdx == localPlayerId;
        }
    }
}
