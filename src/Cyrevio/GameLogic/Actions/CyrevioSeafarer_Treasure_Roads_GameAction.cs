using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Common.GameLogic.Actions;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Actions
{
    public static class CyrevioSeafarer_Treasure_Roads_GameAction
    {
        public static CommonContextId[] ValidContexts()
        {
            return new[]
            {
                new CommonContextId
                {
                    CyrevioContextId = CyrevioGameActionContextId.Seafarer_DiggingOutTheTreasure
                }
            };
        }

        public static void GenerateAll(CommonGameState gameState, int playerId, ref List<CommonGameActionState> actions)
        {
            var activeTreasure = gameState.CyrevioGameState.IntermediateState.ActiveTreasure ?? TreasureType.undefined;
            if (activeTreasure == TreasureType.FreeRoads)
            {
                var action = CommonGameActionState.CreateCyrevioAction(CyrevioGameActionId.Seafarer_Treasure_Roads);
                action.PlayerId = playerId;

                actions.Add(action);
            }
        }

        public static bool IsValid(CommonGameState gameState, CommonGameActionState actionState,
            bool validationBeforeApply, CommonHintCollection hints = null)
        {
            return gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) ==
                   actionState.PlayerId.Value;
        }

        public static void Apply(CommonGameState gameState, CommonGameActionState actionState)
        {
            var ownedRoads = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, actionState.PlayerId.Value, gameState.CyrevioGameState).Count;
            var ownedShips = InventoryOperations.GetGamePiecesOfType(GamePieceType.Ship, actionState.PlayerId.Value, gameState.CyrevioGameState).Count;
            var roadsToBuy = Math.Min(ownedRoads + ownedShips, 2);
            
            gameState.CyrevioGameState.IntermediateState.FreeRoadCount = (gameState.CyrevioGameState.IntermediateState.FreeRoadCount ?? 0) + roadsToBuy;
            gameState.CyrevioGameState.IntermediateState.ActiveTreasure = null;
        }

        public static ActionClassDelegate.ActionPlayType PlayType()
        {
            return ActionClassDelegate.ActionPlayType.Automatically;
        }
        
        public static ActionClassDelegate.ContextExitCommands ContextCommandOnExit()
        {
            return ActionClassDelegate.ContextExitCommands.None;
        }
    }
}
