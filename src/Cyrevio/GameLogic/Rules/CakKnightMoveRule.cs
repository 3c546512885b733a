/*
 * Decides where a player's knights may move and carries out a move. CreateKnightState tests each
 * of the player's units with CanMoveKnight and GetPossibleKnightMoves. It keeps only knights that
 * have at least one target, and IsValid then requires that list to be non-empty.
 * GetPossibleKnightMoves spreads over corners along the player's own path pieces, and
 * IsCornerBlocked decides which reached corners count as targets. Apply moves the selected knight;
 * if it landed on another knight, Apply keeps a copy of that knight in
 * IntermediateState.ToReplacedKnight, which IsCornerBlocked reads to close that corner in later
 * searches.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakKnightMoveRule
    {
        public static bool IsValid(int playerId, CyrevioGameState gameState, CyrevioGameActionState cyrevioGameActionState)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            // PossibleKnights is filled by CreateKnightState only with knights that have a
            // reachable corner, so an empty list means no knight can move at all.
            if (cyrevioGameActionState.AsUsingKnight.PossibleKnights.Count <= 0)
            {
                return false;
            }

            return true;
        }


        public static Using_Knight_GameActionState CreateKnightState(CommonGameState gameState, int playerId)
        {
            var knightState = Using_Knight_GameActionState.CreateEmpty();
            // Keyed by knight position; both collections are filled together, so every entry in
            // PossibleKnights has its move list here.
            knightState.PossibleMovePositionsPerKnight = new Dictionary<HexGridPosition, List<HexGridPosition>>();
            var playerKnights = BoardQuery.GetAllUnitsByPlayer(gameState.CyrevioGameState, playerId);

            foreach (var knight in playerKnights)
            {
                if (!CanMoveKnight(gameState.CyrevioGameState, knight))
                {
                    continue;
                }

                // With needEmptyCorner and ignoreEnemyKnights both false, targets include empty
                // corners and enemy knights weaker than this one.
                var movableForThisKnight = GetPossibleKnightMoves(gameState.CyrevioGameState, playerId, knight, false, false);

                if (movableForThisKnight.Count > 0)
                {
                    knightState.PossibleKnights.Add(knight.Position);
                    knightState.PossibleMovePositionsPerKnight.Add(knight.Position, movableForThisKnight);
                }
            }


            return knightState;
        }

        public static bool CanMoveKnight(CyrevioGameState gameState, PositionedGamePiece knight)
        {
            // A knight must be active and must have been activated in an earlier turn. One
            // activated in turn 5 cannot move in turn 5 but can in turn 6.
            return knight.Piece.IsActive == true && knight.Piece.ActivateRoundNumber < gameState.Match.TurnNumber;
        }

        public static void Apply(int playerId, CyrevioGameActionState actionState, CyrevioGameState gameState)
        {
            // Both lookups run before MoveKnight, because afterwards the target corner holds the
            // moved knight and the previous occupant could no longer be read.
            var knight = BoardQuery.GetUnitAtPosition(gameState, actionState.AsUsingKnight.SelectedKnight);
            var targetResult = BoardQuery.GetUnitAtPosition(gameState, actionState.AsCandidates.SelectedPosition);
            actionState.AsCandidates.MovedGamePiece = knight;

            Operations.BoardOperations.MoveKnight(gameState, actionState.AsUsingKnight.SelectedKnight, actionState.AsCandidates.SelectedPosition, false);

            // A knight at the target was displaced, and its copy's position is later read by
            // IsCornerBlocked. Only a move onto an empty corner sets NeedToCheckLongestRoad.
            if (targetResult != null)
            {
                gameState.IntermediateState.ToReplacedKnight = targetResult.Copy();
            }
            else
            {
                gameState.IntermediateState.NeedToCheckLongestRoad = true;
            }
        }

        public static List<HexGridPosition> GetPossibleKnightMoves(CyrevioGameState gameState, int playerId, PositionedGamePiece knight, bool needEmptyCorner, bool ignoreEnemyKnights = false)
        {

            // Breadth-first search over corners. openList works as a queue, always taking index 0,
            // and closedList holds corners already handled.
            var possibleMoves = new List<HexGridPosition>();
            var closedList = new List<HexGridPosition>();
            var openList = new List<HexGridPosition>();

            openList.Add(knight.Position);
            // True only for the first pass, on the knight's own corner, so a piece there can never
            // stop the spread. That corner holds the knight, so IsCornerBlocked normally rejects
            // it as the player's own piece.
            bool skipCurrentCorner = true;

            while (openList.Count != 0)
            {
                var checkPosition = openList[0];
                AddNeighborsToOpenList(checkPosition, gameState, playerId, openList, closedList, skipCurrentCorner);

                // Spreading and the target test are separate. A corner can be passed through but
                // not be a target (own piece), or be a target but not passed through (weaker enemy
                // knight).
                if (!IsCornerBlocked(gameState, checkPosition, knight, playerId, needEmptyCorner, ignoreEnemyKnights))
                {
                    possibleMoves.Add(checkPosition);
                }

                skipCurrentCorner = false;
                openList.Remove(checkPosition);
                closedList.Add(checkPosition);
            }

            return possibleMoves;
        }
        static private void AddNeighborsToOpenList(HexGridPosition checkPostition, CyrevioGameState gameState, int playerId, List<HexGridPosition> openList, List<HexGridPosition> closedList, bool skipCurrentCorner = false)
        {
            // A corner held by another player's piece is a dead end: it may still be a target, but
            // the search does not continue past it.
            var currentPieceInCorner = BoardQuery.GetGamePieceAtCorner(gameState, checkPostition);
            if (currentPieceInCorner != null && currentPieceInCorner.Piece.OwnedByPlayer != playerId && !skipCurrentCorner)
            {
                return;
            }

            var adjacents = new List<HexGridPosition>(Utilities.HexGridLinks.Instance.GetCornerNeighbors(checkPostition.AsCornerPos));
            // A neighbour is kept only if it has not been seen yet and the edge to it holds a path
            // piece owned by playerId. An empty edge or another player's path removes it.
            adjacents.RemoveAll(corner =>
            {
                if (closedList.Contains(corner) || openList.Contains(corner))
                {
                    return true;
                }

                var edge = Utilities.HexGridLinks.Instance.GetSharedEdge(checkPostition.AsCornerPos, corner.AsCornerPos);
                var edgePieceResult = BoardQuery.GetPathAtPosition(gameState, edge);

                if (edgePieceResult != null)
                {
                    return edgePieceResult.Piece.OwnedByPlayer != playerId;
                }

                return true;
            });

            openList.AddRange(adjacents);
        }

        static private bool IsCornerBlocked(CyrevioGameState gameState, HexGridPosition position, PositionedGamePiece knight, int playerId, bool needEmptyCorner, bool ignoreEnemyKnights = false)
        {
            // The corner of a knight displaced by an earlier move is never a target.
            if (gameState.IntermediateState.ToReplacedKnight != null && gameState.IntermediateState.ToReplacedKnight.Position == position)
            {
                return true;
            }

            var pieceResult = BoardQuery.GetGamePieceAtCorner(gameState, position);

            if (pieceResult != null)
            {
                // On an occupied corner, needEmptyCorner makes any piece block, and the player's
                // own pieces always block.
                if (needEmptyCorner)
                {
                    return true;
                }

                if (pieceResult.Piece.OwnedByPlayer == playerId)
                {
                    return true;
                }

                // Another player's piece is a target when ignoreEnemyKnights is set, or when it is
                // a strictly weaker knight: Mighty beats Strong and Weak, and Strong beats Weak.
                // Strong against Strong, or any other enemy piece, blocks.
                if (ignoreEnemyKnights
                    || (pieceResult.Piece.Type == GamePieceType.Knight_Strong && knight.Piece.Type == GamePieceType.Knight_Mighty)
                    || (pieceResult.Piece.Type == GamePieceType.Knight_Weak && (knight.Piece.Type == GamePieceType.Knight_Mighty || knight.Piece.Type == GamePieceType.Knight_Strong)))
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
