/*
 * Lets the active player place a road as the follow-up to the Diplomat card. GenerateAll emits an
 * action only for the active player, and only while IntermediateState.DiplomatRemovedRoadPlayerId
 * has no value. It takes the road kind from IntermediateState.DiplomatPathType and uses it both to
 * build the candidates and as SelectedType. IsValid delegates to
 * CakProgressCardDiplomatPlaceRoadRule, and Apply passes the player, type and position to the same
 * rule.
 */
using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Common.GameLogic.Model;
using Common.GameLogic.Actions;

namespace Cyrevio.GameLogic.Actions
{
    public class CyrevioCakSf_PlayProgressCard_Diplomat_PlaceRoad_GameAction
    {
        #region "Class-specific properties"
        public static CommonContextId[] ValidContexts()
        {
            // Generated only in the Diplomat road-placement context.
            return new CommonContextId[] { new CommonContextId() { CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard_Diplomat_PlaceRoad } };
        }
        #endregion

        #region "Common properties"

        #region "Generate Action(s)"
        public static void GenerateAll( CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions )
        {
            // If DiplomatRemovedRoadPlayerId holds any value, or the player is not active, nothing
            // is added.
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId && !gameState.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId.HasValue)
            {
                CommonGameActionState action = CommonGameActionState.CreateCyrevioAction( CyrevioGameActionId.CakSf_PlayProgressCard_Diplomat_PlaceRoad );
                action.PlayerId = playerId;

                // DiplomatPathType must hold a value here, because .Value is read without a check.
                action.CyrevioGameActionState.AsCandidates = Cyrevio.GameLogic.Rules.CakProgressCardDiplomatPlaceRoadRule.GenerateCakSfActionState(gameState.CyrevioGameState, playerId, gameState.CyrevioGameState.IntermediateState.DiplomatPathType.Value);
                // SelectedType is fixed to the same path type used for the candidates, so Apply
                // receives that kind.
                action.CyrevioGameActionState.AsCandidates.SelectedType = gameState.CyrevioGameState.IntermediateState.DiplomatPathType.Value;
                actions.Add( action );
            }
        }
        #endregion

        #region "IsValid()"
        public static bool IsValid( CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null )
        {
            // The rule receives the whole action state and the validationBeforeApply flag.
            return Cyrevio.GameLogic.Rules.CakProgressCardDiplomatPlaceRoadRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }
        #endregion

        #region "Apply()"
        public static void Apply( CommonGameState gameState, CommonGameActionState actionState )
        {
            // Unlike the Diplomat card action, Apply does not clear any intermediate state here.
            Cyrevio.GameLogic.Rules.CakProgressCardDiplomatPlaceRoadRule.ApplyCakSf(gameState.CyrevioGameState, actionState.PlayerId.Value, actionState.CyrevioGameActionState.AsCandidates.SelectedType, actionState.CyrevioGameActionState.AsCandidates.SelectedPosition);
        }
        #endregion

        #region "Class-specific constraints OPTIONAL META DATA"
        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Player;
        }

        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            // The placement context is left after one road.
            return ActionClassDelegate.ContextExitCommands.LeaveContextAfterAction;
        }
        #endregion

        #endregion

    }
}
