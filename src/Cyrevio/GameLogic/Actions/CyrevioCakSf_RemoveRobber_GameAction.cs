/*
 * Offers a player-driven action, during the in-turn context, that deals with the robber through a
 * knight. GenerateAll adds one action on every call, with its knight state created by
 * CakKnightCheaseRobberRule.CreatePiratRobberState. All filtering is therefore left to IsValid,
 * which delegates to the same rule with the action state. Apply moves on the selected knight
 * through ApplyRobberPirat.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCakSf_RemoveRobber_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Generated in the general in-turn context, so validity has to come from IsValid.
            return new CommonContextId[] { CommonContextId.AsCyrevioId(CyrevioGameActionContextId.Base_InTurn) };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.CakSf_RemoveRobber );
            action.PlayerId = playerId;
            // The state factory gets the full common game state, while IsValid and Apply get only
            // the Cyrevio state.
            action.CyrevioGameActionState.AsUsingKnight = Cyrevio.GameLogic.Rules.CakKnightCheaseRobberRule.CreatePiratRobberState( gameState, playerId );
         
            // Added without any precondition in GenerateAll.
            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // The action state is passed so the rule can inspect the knight selection as well as
            // the player.
            return Cyrevio.GameLogic.Rules.CakKnightCheaseRobberRule.IsValid(actionState.PlayerId.Value, gameState.CyrevioGameState, actionState.CyrevioGameActionState);
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // SelectedKnight must be chosen before Apply; it is read from AsUsingKnight without a
            // check.
            Cyrevio.GameLogic.Rules.CakKnightCheaseRobberRule.ApplyRobberPirat(actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsUsingKnight.SelectedKnight, gameState.CyrevioGameState);
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // The context is left after the robber action.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
        #endregion

        #endregion

    }
}
