/*
 * Offers the road placement step tied to the Diplomat card in its own context. GenerateAll creates
 * one action only for the active player, and only while DiplomatRemovedRoadPlayerId is null. Its
 * candidates come from CakProgressCardDiplomatPlaceRoadRule. IsValid and Apply hand the whole
 * action state to that same rule, and Apply leaves ProgressCardState untouched.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Rules;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public class CyrevioCak_PlayProgressCard_Diplomat_PlaceRoad_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Cak_PlayProgressCard_Diplomat_PlaceRoad
                },
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            // Both checks gate generation. If another player is active, or
            // DiplomatRemovedRoadPlayerId holds a value, no road-placement action is offered.
            if ((gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) == playerId) &&
                (gameState.CyrevioGameState.IntermediateState.DiplomatRemovedRoadPlayerId == null))
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Cak_PlayProgressCard_Diplomat_PlaceRoad);
                action.PlayerId = playerId;
                // Candidates are generated for the active player, which the condition above makes
                // equal to playerId.
                action.CyrevioGameActionState.AsCandidates = CakProgressCardDiplomatPlaceRoadRule.GenerateActionState(gameState.CyrevioGameState, playerId);
                actions.Add(action);
            }
        }
        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState, bool validationBeforeApply, CommonHintCollection hints = null)
        {
            // validationBeforeApply is forwarded, so the rule decides how strict each pass is.
            return CakProgressCardDiplomatPlaceRoadRule.IsValid(gameState.CyrevioGameState, actionState, validationBeforeApply);
        }
        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            CakProgressCardDiplomatPlaceRoadRule.Apply(gameState.CyrevioGameState, actionState);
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
