/*
 * Offers the Deserter progress card in the shared play-progress-card context. When the pending
 * card is a Deserter, GenerateAll builds one action listing the players that can be chosen, using
 * CakProgressCardDeserterRule.CreatePlayerState. IsValid checks the acting player through the same
 * rule. Apply passes only the chosen player's id to ApplySelectPlayer and leaves ProgressCardState
 * as it is.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Actions
{
    using Cyrevio.GameLogic.Rules;
    using Common.GameLogic.Actions;
    using Common.GameLogic.Model;

    public static class CyrevioCak_PlayProgressCard_Deserter_GameAction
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
            // Requires a pending played card in this context; other card types produce no action.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Deserter)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Deserter);
                action.PlayerId = playerId;
                // The selectable players are computed for the acting player at generation time.
                // The player's pick is expected in SelectedPlayer before Apply runs.
                action.CyrevioGameActionState.AsSelectAblePlayers = CakProgressCardDeserterRule.CreatePlayerState(gameState, playerId);
                action.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Deserter;
                actions.Add(action);
            }
        }
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return CakProgressCardDeserterRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // SelectedPlayer must hold a value here. The rule receives the target player's id
            // only, not the acting player's id.
            CakProgressCardDeserterRule.ApplySelectPlayer(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer.Value);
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
