/*
 * Lets the player take a progress card as a start-phase treasure reward. GenerateAll emits an
 * action only when IntermediateState.ActiveTreasure is FreeCard. The card choices come from
 * CakBarbariansChooseProgressCardRule.CreatePossibleCards. IsValid checks only that the acting
 * player is the active start-phase player. Apply hands over the chosen card through TreasureRule
 * and then clears ActiveTreasure, so later calls to GenerateAll add nothing until a new treasure
 * is set.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioCakSf_StartPhase_Treasure_GetACard_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Generated only in the treasure-digging context.
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Seafarer_StartPhase_DiggingOutTheTreasure } };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            // A null ActiveTreasure falls back to undefined and so yields no action; only FreeCard
            // produces one.
            if ( gameState.CyrevioGameState.IntermediateState.ActiveTreasure.GetValueOrDefault(TreasureType.undefined) == TreasureType.FreeCard )
            {
                CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.CakSf_StartPhase_Treasure_GetACard );
                // No active-player check happens here; IsValid performs it.
                action.PlayerId = playerId;

                action.CyrevioGameActionState.AsChooseProgressCard = ChooseProgresscard_GameActionState.CreateEmpty();
                // The choices are built from the full game state by the barbarians card-choice
                // rule.
                action.CyrevioGameActionState.AsChooseProgressCard.ProgressCards = Cyrevio.GameLogic.Rules.CakBarbariansChooseProgressCardRule.CreatePossibleCards(gameState);

                actions.Add( action );
            }
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // Only the player is checked, not the treasure type or the chosen card.
            return gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState) == actionState.PlayerId.Value;
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // The card is granted to the acting player from the AsChooseProgressCard state.
            Cyrevio.GameLogic.Rules.TreasureRule.ApplyProgressCard(gameState.CyrevioGameState, actionState.CyrevioGameActionState.AsChooseProgressCard, actionState.PlayerId.Value);
            // Clearing ActiveTreasure after the grant stops GenerateAll from offering the same
            // treasure again.
            gameState.CyrevioGameState.IntermediateState.ActiveTreasure = null;
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // None keeps the treasure context open after Apply.
            return ActionClassDelegate.ContextExitCommands.None;
        }
        #endregion
        #endregion

    }
}
