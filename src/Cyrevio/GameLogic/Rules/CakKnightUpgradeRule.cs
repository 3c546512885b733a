/*
 * Decides which of a player's knights can be raised one level and performs the raise, both as a
 * paid upgrade and for the Smith card. CreatePossibleKnightList runs AbleToIncreaseKnightLevel
 * over the player's units. CreateKnightState and KnightsAvailable wrap that list, and IsValid and
 * IsSmithValid require it to be non-empty; only IsValid also checks the cost. Apply swaps the
 * board piece for the next type from inventory at the same corner. It keeps the active flag and
 * activation turn and stamps the upgrade turn, which limits each knight to one raise per turn.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakKnightUpgradeRule
    {
        public static bool AbleToIncreaseKnightLevel(CyrevioGameState gameState, int playerId, PositionedGamePiece knight)
        {
            // Mighty is the top level, and Strong to Mighty is only possible once the politic
            // bonus is unlocked.
            var politicBonus = CakCityImprovementRule.HasPlayerUnlockedPoliticBonus(playerId, gameState);

            if (knight.Piece.Type == GamePieceType.Knight_Mighty
                || (knight.Piece.Type == GamePieceType.Knight_Strong && !politicBonus))
            {
                return false;
            }

            // A null UpgradedRoundNumber counts as -1, so a knight that was never upgraded passes
            // this check.
            if (knight.Piece.UpgradedRoundNumber.GetValueOrDefault(-1) == gameState.Match.TurnNumber)
            {
                return false;
            }

            // The next-level piece must be in the player's inventory, because Apply takes it from
            // there.
            if (knight.Piece.Type == GamePieceType.Knight_Weak && !InventoryOperations.HasGamePieceOfType(GamePieceType.Knight_Strong, playerId, gameState))
            {
                return false;
            }

            if (knight.Piece.Type == GamePieceType.Knight_Strong && !InventoryOperations.HasGamePieceOfType(GamePieceType.Knight_Mighty, playerId, gameState))
            {
                return false;
            }

            return true;
        }

        public static bool IsValid(int playerId, CyrevioGameState gameState, CyrevioGameActionState actionState)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            if (!InventoryOperations.HasResources(actionState.AsResourceCosts, playerId, gameState))
            {
                return false;
            }

            if (actionState.AsUsingKnight.PossibleKnights.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public static List<HexGridPosition> CreatePossibleKnightList(CyrevioGameState gameState, int playerId)
        {
            var playerKnights = BoardQuery.GetAllUnitsByPlayer(gameState, playerId);
            var possibleKnights = new List<HexGridPosition>();

            foreach (var knight in playerKnights)
            {
                if (AbleToIncreaseKnightLevel(gameState, playerId, knight))
                {
                    possibleKnights.Add(knight.Position);
                }
            }

            return possibleKnights;
        }

        public static Using_Knight_GameActionState CreateKnightState(CyrevioGameState gameState, int playerId)
        {
            var knightState = Using_Knight_GameActionState.CreateEmpty();
            knightState.PossibleKnights = CreatePossibleKnightList(gameState, playerId);
            return knightState;
        }

        public static List<HexGridPosition> KnightsAvailable(CyrevioGameState gameState, int playerId)
        {
            // Builds a whole knight state only to return its list. CakPlayProgressCardRule uses
            // the count to decide whether Smith is playable.
            return CreateKnightState(gameState, playerId).PossibleKnights;
        }

        public static void Apply(Common.GameLogic.Model.CommonGameActionState actionState, CyrevioGameState gameState)
        {
            // .Value throws InvalidOperationException if PlayerId is null.
            var playerId = actionState.PlayerId.Value;
            var selectedKnightPosition = actionState.CyrevioGameActionState.AsCandidates.SelectedPosition;
            var selectedKnight = BoardQuery.GetUnitAtPosition(gameState, selectedKnightPosition);
            // The flag and the old piece are captured before the swap, because afterwards the
            // corner holds the new piece.
            bool isKnightActive = selectedKnight.Piece.IsActive == true;

            var upgradedGamePieceType = GetNextKnightType(selectedKnight.Piece.Type);

            // The old piece goes back to inventory before the next type is placed at the same
            // corner. The new piece's active flag is then set to match the old one.
            CommonOperations.PlaceInInventoryFromBoard(selectedKnight.Piece.Type, selectedKnightPosition, playerId, gameState);
            CommonOperations.PlaceOnBoardFromInventory(upgradedGamePieceType, selectedKnightPosition, playerId, gameState);
            BoardOperations.SetActivaStateOfUnitAtPosition(gameState, selectedKnightPosition, isKnightActive);

            PositionedGamePiece upgradedGamePiece = BoardQuery.GetUnitAtPosition(gameState, selectedKnightPosition);

            upgradedGamePiece.Piece.UpgradedRoundNumber = gameState.Match.TurnNumber;
            // Carrying the activation turn over keeps the wait in CanMoveKnight unchanged, so an
            // upgrade does not let a freshly activated knight move.
            upgradedGamePiece.Piece.ActivateRoundNumber = selectedKnight.Piece.ActivateRoundNumber;

            InventoryOperations.RemoveResourcesForBuild(actionState.CyrevioGameActionState.AsResourceCosts, playerId, gameState);
        }

        public static GamePieceType GetNextKnightType(GamePieceType prevType)
        {
            // Any type other than Weak maps to Mighty, so callers pass a knight below Mighty, as
            // AbleToIncreaseKnightLevel ensures.
            if (prevType == GamePieceType.Knight_Weak)
            {
                return GamePieceType.Knight_Strong;
            }
            else
            {
                return GamePieceType.Knight_Mighty;
            }
        }

        public static GamePieceType GetPrevKnightType(GamePieceType currentType)
        {
            // Any type other than Mighty maps to Weak, including Weak itself.
            if (currentType == GamePieceType.Knight_Mighty)
            {
                return GamePieceType.Knight_Strong;
            }
            else
            {
                return GamePieceType.Knight_Weak;
            }
        }

        public static bool IsSmithValid(int playerId, CyrevioGameState gameState, CyrevioGameActionState actionState)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            // Unlike IsValid, there is no resource check here; only the list of upgradable knights
            // matters.
            if (actionState.AsUsingKnight.PossibleKnights.Count <= 0)
            {
                return false;
            }

            return true;
        }

        public static bool CanSkipSmith(int playerId, CyrevioGameState gameState)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            // Skipping is allowed only once WasPlayedOnce is true; null and false both refuse.
            if (gameState.IntermediateState.WasPlayedOnce != true)
            {
                return false;
            }

            return true;
        }
    }
}
