/*
 * Handles the Spy progress card. The player picks from the players listed by
 * CakProgressCardSpyRule.CreatePlayerState. IsValid asks the same rule whether the playing player
 * may act. Apply passes the chosen player id to CakProgressCardSpyRule.SelectPlayer. Apply does
 * not clear ProgressCardState.
 */
using System.Collections.Generic;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Rules;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCak_PlayProgressCard_Spy_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new CommonContextId[] 
            { 
                CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Cak_PlayProgressCard), 
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions) {
            // Assumes ProgressCardState is set; other card types add nothing.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayedProgressCard.AsProgressCard.CardType == ProgressCardType.Spy)
            {
                var actionState = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Spy);
                actionState.PlayerId = playerId;
                // The selectable players are built from the game state and this player's id.
                actionState.CyrevioGameActionState.AsSelectAblePlayers = CakProgressCardSpyRule.CreatePlayerState(gameState, playerId);

                actionState.CyrevioGameActionState.AsProgressCardType = ProgressCardType.Spy;
                actions.Add(actionState);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // Only the player id is checked here; the chosen SelectedPlayer is not passed to the
            // rule.
            return CakProgressCardSpyRule.IsValid(gameState.CyrevioGameState, actionState.PlayerId.Value);
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            // SelectedPlayer.Value throws InvalidOperationException if no player was chosen.
            CakProgressCardSpyRule.SelectPlayer(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsSelectAblePlayers.SelectedPlayer.Value);
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Waits for the player's choice, and the context is left once the action is applied.
            return ActionClassDelegate.ActionPlayType.Player;
        }
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
    }

}
