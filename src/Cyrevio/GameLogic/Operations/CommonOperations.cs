/*
 * Moves game pieces between a player's inventory and the board, and creates new pieces directly on
 * the board. Placing from inventory pops a piece through InventoryOperations and hands it to the
 * private AddGamePiece, which stamps the position and fresh build data before BoardOperations
 * stores it. Moving to inventory first reads the piece through BoardQuery, then removes it,
 * deactivates it and passes that same object to InventoryOperations. The merchant skips
 * BoardOperations and is written into a single board field, so placing it again replaces the
 * earlier one.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using System.Collections.Generic;


namespace Cyrevio.GameLogic.Operations
{
    public static class CommonOperations
    {
        //Removes game piece from Inventory and places it on the board
        public static void PlaceOnBoardFromInventory(GamePieceType pieceType, HexGridPosition position, int playerId, CyrevioGameState gameState)
        {
            // A null result skips placement, so the call does nothing instead of failing.
            PositionedGamePiece piece = Cyrevio.GameLogic.Operations.InventoryOperations.PopGamePieceOfType(pieceType, playerId, gameState);
            if (piece != null)
            {
                AddGamePiece(piece, position, gameState);
            }
        }

        //Removes game piece from the board and places it in inventory
        public static void PlaceInInventoryFromBoard(GamePieceType pieceType, HexGridPosition position, int playerId, CyrevioGameState gameState)
        {
            // The piece is looked up before removal because that reference is needed afterwards to
            // move the same object into the inventory.
            PositionedGamePiece gamePiece = BoardQuery.GetGamePieceByTypeAndPos(pieceType, position, gameState);
            if (gamePiece != null)
            {
                BoardOperations.RemoveGamePieceByTypeAndPos(pieceType, position, gameState);

                // IsActive is reset only when it already holds a value, so pieces that never
                // tracked activity keep a null state.
                if (gamePiece.Piece != null && gamePiece.Piece.IsActive.HasValue)
                {
                    gamePiece.Piece.IsActive = false;
                }

                InventoryOperations.AddGamePiece(gamePiece, playerId, gameState);
            }
        }

        /// <summary>
        /// Shared by both placement paths: it sets the position and replaces any previous build
        /// data with a fresh BuildAble, so a piece coming back from inventory loses its old turn
        /// stamps.
        /// </summary>
        private static void AddGamePiece(PositionedGamePiece piece, HexGridPosition position, CyrevioGameState gameState)
        {
            piece.Position = position;
            piece.Piece.AsBuildAble = BuildAble.CreateEmpty();
            // During the start phase the turn number is stored as -1; otherwise the current match
            // turn is recorded. The start phase turn number is recorded in both cases.
            piece.Piece.AsBuildAble.TurnNumber = gameState.Match.IsStartPhase(gameState) ? -1 : gameState.Match.TurnNumber;
            piece.Piece.AsBuildAble.StartPhaseTurnNumber = gameState.Match.StartPhaseTurnNumber;
            BoardOperations.AddGamePieceOfType(piece, piece.Piece.Type, gameState);
        }

        /// <summary>
        /// Creates a new player-owned piece instead of taking one from inventory, so inventory
        /// contents are unchanged.
        /// </summary>
        public static void PlaceOnBoard(GamePieceType pieceType, HexGridPosition position, int playerId, CyrevioGameState gameState)
        {
            PositionedGamePiece piece = PositionedGamePiece.CreateEmpty();

            piece.Piece.OwnedByPlayer = playerId;
            piece.Piece.Type = pieceType;
            piece.Piece.IsPlayerOwned = true;

            AddGamePiece(piece, position, gameState);
        }

        /// <summary>
        /// Unlike PlaceOnBoard, no build data is attached and IsPlayerOwned is not set. The piece
        /// goes straight into the board's single merchant field, replacing any earlier merchant.
        /// </summary>
        public static void PlaceMerchantOnBoard(CyrevioGameState gameState, HexGridPosition position, int playerId)
        {
            PositionedGamePiece piece = PositionedGamePiece.CreateEmpty();

            piece.Piece.OwnedByPlayer = playerId;
            piece.Piece.Type = GamePieceType.Merchant;
            piece.Position = position;

            gameState.Board.GamePiecesMerchant = piece;
        }

        /// <summary>
        /// Removal is keyed only by type and position; playerId is not passed on.
        /// </summary>
        public static void RemoveFromBoard(GamePieceType pieceType, HexGridPosition position, int playerId, CyrevioGameState gameState)
        {
            BoardOperations.RemoveBuildingAtPosition(pieceType, position, gameState);
        }

        /// <summary>
        /// The result keeps the input order, and duplicate positions are kept.
        /// </summary>
        public static List<HexGridPosition> GetPositionsFromGamePieces(List<PositionedGamePiece> gamePieces)
        {
            List<HexGridPosition> positionList = new List<HexGridPosition>();
            foreach (var piece in gamePieces)
            {
                positionList.Add(piece.Position);
            }
            return positionList;
        }
    }
} // namespace Cyrevio.GameLogic.Operations
