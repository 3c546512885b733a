/*
 * Hands out the starting resources earned by a player's second settlement. GenerateAll computes
 * ResourcesPerPlayerPerTile once, from BaseDistributeResourcesRule using the player and
 * IntermediateState.SecondSettlementPosition. Apply passes that stored distribution to the rule
 * and then clears the position. IsValid requires the acting player to be the active start-phase
 * player and the position to be set. Because the position is cleared, the same distribution cannot
 * pass IsValid a second time. The action runs automatically and leaves its context afterward.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioBase_StartPhase_DistributeResources_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Generated only in the context that distributes start resources.
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Base_DistributeStartResources } };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.Base_StartPhase_DistributeResources );
            action.PlayerId = playerId;

            action.CyrevioGameActionState.AsResourceDistribution = ResourceDistribution_GameActionState.CreateEmpty();
            // The position is read from shared intermediate state set outside this class. The null
            // check on it sits in IsValid, not here.
            action.CyrevioGameActionState.AsResourceDistribution.ResourcesPerPlayerPerTile = Cyrevio.GameLogic.Rules.BaseDistributeResourcesRule.GetStartTileResources(
                                                                                            gameState.CyrevioGameState, 
                                                                                            playerId,
                                                                                            gameState.CyrevioGameState.IntermediateState.SecondSettlementPosition);                 
            actions.Add( action );
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // An action built for a player other than the current start-phase player is rejected.
            if (gameState.CyrevioGameState.Match.GetActiveStartPhasePlayerId(gameState.CyrevioGameState) != actionState.PlayerId.Value)
                return false;
            // A null position means there is no pending second settlement to pay out.
            if (gameState.CyrevioGameState.IntermediateState.SecondSettlementPosition == null)
                return false;

            return true;
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // The rule gets the whole action state, so the resources paid are the ones computed
            // when the action was generated.
            Cyrevio.GameLogic.Rules.BaseDistributeResourcesRule.Apply(gameState.CyrevioGameState, actionState.CyrevioGameActionState);
            // Clearing after the payout makes IsValid fail for any repeat until a new second
            // settlement position is stored.
            gameState.CyrevioGameState.IntermediateState.SecondSettlementPosition = null;
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            // Automatically marks the action as not chosen by a player.
            return ActionClassDelegate.ActionPlayType.Automatically;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
        #endregion

        #endregion

    }
}
