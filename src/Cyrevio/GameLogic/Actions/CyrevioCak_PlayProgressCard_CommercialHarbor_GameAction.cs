/*
 * Drives the Commercial Harbor progress card in the shared play-progress-card context. When the
 * pending card is a Commercial Harbor, GenerateAll builds one action carrying a player list from
 * CakProgressCardCommercialHarborRule. IsValid and Apply defer to that rule. Apply clears the
 * pending card state only once the list is empty or the player chose to skip, so the card can stay
 * pending across more than one action.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_CommercialHarbor_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard)
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.CommercialHarbor)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_CommercialHarbor);
                action.PlayerId = playerId;
                // The player list is built for the acting player and is the same object that Apply
                // later passes back to the rule and inspects.
                action.CyrevioGameActionState.AsCommercialHarbor = CakProgressCardCommercialHarborRule.CreatePlayerList(gameState, playerId);
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.CommercialHarbor;
                actions.Add(action);
            }
        }
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return CakProgressCardCommercialHarborRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakProgressCardCommercialHarborRule.Apply(gameState.CyrevioGameState, actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCommercialHarbor);
            // Checked after the rule has run, so any change the rule makes to PlayersList counts.
            // A null Skip counts as false. For example, if two players remain in the list and Skip
            // is unset, the card state stays pending. If the list is empty or Skip is true, the
            // state is cleared.
            if (actionState.CyrevioGameActionState.AsCommercialHarbor.PlayersList.Count == 0 ||
                actionState.CyrevioGameActionState.AsCommercialHarbor.Skip.GetValueOrDefault(false))
            {
                gameState.CyrevioGameState.IntermediateState.ProgressCardState = null;
            }
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }
}
