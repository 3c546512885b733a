/*
 * Produces the end-of-game result. GenerateAll builds one action holding the winners and losers
 * that WinRule computes from the full game state at generation time, and attributes it to the
 * overall active player. IsValid always accepts it and Apply leaves the game state unchanged. The
 * outcome is carried by the action's winner and loser lists together with the EndGame exit
 * command.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioBase_WinGame_GameAction
    {
        #region "Class-specific properties / LEFT OPEN by Codegen"
        public static CommonContextId[] ValidContexts()
        {
            // Generated only in the win context.
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_Win) };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.Base_WinGame );
            
            // Ownership comes from Match, not from the playerId argument.
            action.PlayerId = gameState.CyrevioGameState.Match.GetActivePlayerIdOverall(gameState.CyrevioGameState);
            action.CyrevioGameActionState.AsWinLosePlayers = WinLose_GameActionState.CreateEmpty();
            // Winners and losers come from two separate WinRule calls on the same state, made when
            // the action is generated.
            action.CyrevioGameActionState.AsWinLosePlayers.Winners = Cyrevio.GameLogic.Rules.WinRule.GetWinners(gameState);
            action.CyrevioGameActionState.AsWinLosePlayers.Losers = Cyrevio.GameLogic.Rules.WinRule.GetLosers(gameState);
            
            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // No conditions; being in the win context is enough.
            return true;
        }
        #endregion

        #region "Apply()"
        /// <summary>
        /// Apply makes no state change, so the result exists only in the action's own winner and
        /// loser lists.
        /// </summary>
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {

        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.System;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // EndGame tells the caller to finish the game after this action.
            return ActionClassDelegate.ContextExitCommands.EndGame;
        }
        #endregion

        #endregion

    }
}
