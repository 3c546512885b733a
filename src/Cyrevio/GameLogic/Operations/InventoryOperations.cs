/*
 * Reads and changes one player's inventory inside the shared game state: game pieces, held and
 * played cards, and the resource bundle. It also computes build costs after cost modifiers are
 * applied. Every accessor resolves the player through gameState.Player[playerId] and returns the
 * inventory's own lists, so Add, Remove and Pop calls edit the game state directly. A cost from
 * GetBuildCostsForCostType or GetCostsForCityImprovement goes into HasResources for the check.
 * RemoveResourcesForBuild then subtracts the same kind of bundle from the player's stock once a
 * build goes ahead.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using System;
using System.Collections.Generic;
namespace Cyrevio.GameLogic.Operations {
    public static class InventoryOperations {

        /// <summary>
        /// Every other member goes through this lookup, so this is the only place the player index
        /// is resolved.
        /// </summary>
        public static CyrevioPlayerState GetPlayerState(int playerId, CyrevioGameState gameState) {
            return gameState.Player[playerId];
        }

        /// <summary>
        /// Returns the inventory's own list, so a caller that adds or removes entries changes the
        /// player's pieces in place.
        /// </summary>
        public static List<PositionedGamePiece> GetGamePieces(int playerId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.GamePieces;
        }

        public static CardBundleModel GetResources(int playerId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.Resources;
        }

        /// <summary>
        /// Find yields null when no piece matches, so the result is true as soon as one piece of
        /// the type exists.
        /// </summary>
        public static bool HasGamePieceOfType(GamePieceType pieceType, int playerId, CyrevioGameState gameState) {
            return GetGamePieces(playerId, gameState).Find((PositionedGamePiece p) => {
                return p.Piece.Type == pieceType;
            }) != null;
        }

        /// <summary>
        /// FindAll builds a new list, so removing from the result leaves the inventory alone, and
        /// PopGamePiecesOfType relies on that.
        /// </summary>
        public static List<PositionedGamePiece> GetGamePiecesOfType(GamePieceType pieceType, int playerId, CyrevioGameState gameState) {
            return GetGamePieces(playerId, gameState).FindAll((PositionedGamePiece p) => {
                return p.Piece.Type == pieceType;
            });
        }

        /// <summary>
        /// A piece matches when its type appears anywhere in types, so an empty types list gives an
        /// empty result.
        /// </summary>
        public static List<PositionedGamePiece> GetGamePiecesOfTypes(List<GamePieceType> types, int playerId, CyrevioGameState gameState) {
            return GetGamePieces(playerId, gameState).FindAll((PositionedGamePiece p) => {
                return types.Contains(p.Piece.Type);
            });
        }

        public static void AddGamePiece(PositionedGamePiece gamePiece, int playerId, CyrevioGameState gameState) {
            GetGamePieces(playerId, gameState).Add(gamePiece);
        }

        /// <summary>
        /// List.Remove drops only the first equal entry and does nothing when the piece is not
        /// present.
        /// </summary>
        public static void RemoveGamePiece(PositionedGamePiece gamePiece, int playerId, CyrevioGameState gameState) {
            GetGamePieces(playerId, gameState).Remove(gamePiece);
        }

        public static List<GameCard> GetCards(int playerId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.Cards;
        }

        public static void AddCardToPlayer(GameCard card, int playerId, CyrevioGameState gameState) {
            GetPlayerState(playerId, gameState).Inventory.Cards.Add(card);
        }

        public static void AddCardToPlayedCards(GameCard card, int playerId, CyrevioGameState gameState) {
            GetPlayerState(playerId, gameState).Inventory.PlayedCards.Add(card);
        }

        /// <summary>
        /// Searches the played cards, not the held ones, by development-card id, and returns null
        /// when no played card has that id.
        /// </summary>
        public static GameCard GetPlayedDevCard(int playerId, int cardId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.PlayedCards.Find((GameCard card) => {
                return card.AsDevelopmentCard.Id == cardId;
            });
        }

        /// <summary>
        /// Returns null and leaves the hand unchanged when no development card with cardId is held;
        /// the null check on AsDevelopmentCard skips cards of other kinds.
        /// </summary>
        public static GameCard PopDevCard(int cardId, int playerId, CyrevioGameState gameState) {
            GameCard card = GetPlayerState(playerId, gameState).Inventory.Cards.Find((GameCard p) => {
                return p.AsDevelopmentCard != null && p.AsDevelopmentCard.Id == cardId;
            });
            GetPlayerState(playerId, gameState).Inventory.Cards.Remove(card);
            return card;
        }

        /// <summary>
        /// Uses the same lookup as GetProgressCard, then removes the card from the held cards;
        /// returns null when it is absent.
        /// </summary>
        public static GameCard PopProgressCard(int cardId, int playerId, CyrevioGameState gameState) {
            GameCard card = GetProgressCard(cardId, playerId, gameState);
            GetPlayerState(playerId, gameState).Inventory.Cards.Remove(card);
            return card;
        }

        public static GameCard GetProgressCard(int cardId, int playerId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.Cards.Find((GameCard p) => {
                return p.AsProgressCard != null && p.AsProgressCard.Id == cardId;
            });
        }

        public static List<GameCard> GetProgressCardsOfType(ProgressCardType type, int playerId, CyrevioGameState gameState) {
            return GetPlayerState(playerId, gameState).Inventory.Cards.FindAll((GameCard p) => {
                return p.AsProgressCard != null && p.AsProgressCard.CardType == type;
            });
        }

        /// <summary>
        /// Takes the first matching piece in inventory order, or returns null when the player has
        /// none of that type.
        /// </summary>
        public static PositionedGamePiece PopGamePieceOfType(GamePieceType pieceType, int playerId, CyrevioGameState gameState) {
            List<PositionedGamePiece> gamePieces = GetGamePiecesOfType(pieceType, playerId, gameState);
            if(gamePieces.Count == 0)
                return null;
            PositionedGamePiece piece = gamePieces[0];
            // gamePieces is only a filtered copy, so the removal has to go through the live
            // inventory list.
            GetGamePieces(playerId, gameState).Remove(piece);
            return piece;
        }

        /// <summary>
        /// Removes every piece of the type and returns them. The loop walks the FindAll copy, which
        /// is why it can remove from the inventory list without changing the collection it is
        /// enumerating.
        /// </summary>
        public static List<PositionedGamePiece> PopGamePiecesOfType(GamePieceType pieceType, int playerId, CyrevioGameState gameState) {
            List<PositionedGamePiece> gamePieces = GetGamePiecesOfType(pieceType, playerId, gameState);
            foreach(var piece in gamePieces){
                GetGamePieces(playerId, gameState).Remove(piece);
            }
            return gamePieces;
        }

        /// <summary>
        /// Compares the stock against the cost after modifiers, not against the raw table entry.
        /// </summary>
        public static bool HasBuildResources(CyrevioBuildCostType buildCostType, int playerId, CyrevioGameState gameState) {
            var buildCosts = GetBuildCostsForCostType(buildCostType, gameState);
            return HasResources(buildCosts, playerId, gameState);
        }

        /// <summary>
        /// level is passed to GetCostsForCityImprovement, which prices the improvement at level + 1
        /// of the matching commodity.
        /// </summary>
        public static bool HasBuildResources(CityImprovementType cityImprovementType, int playerId, CyrevioGameState gameState, int level) {
            var buildCosts = GetCostsForCityImprovement(level, cityImprovementType, gameState);
            return HasResources(buildCosts, playerId, gameState);
        }

        public static bool HasResources(CardBundleModel buildCosts, int playerId, CyrevioGameState gameState) {
            var stock = GetResources(playerId, gameState);
            return stock.Contains(buildCosts);
        }

        public static void RemoveResourcesForBuild(CardBundleModel buildCosts, int playerId, CyrevioGameState gameState) {
            // A zero total skips the subtraction entirely, so a free build never touches the
            // stock.
            if (buildCosts.GetTotalAmount() == 0)
                return;
            var stock = GetResources(playerId, gameState);
            stock.Sub(buildCosts);
        }

        public static CardBundleModel GetBuildCostsForCostType(CyrevioBuildCostType buildCostType, CyrevioGameState gameState) {
            // Copy() keeps the Sub below from altering the shared cost table held in StaticState.
            CardBundleModel buildCosts = gameState.StaticState.BuildCosts.Costs[buildCostType].Copy();
            CardBundleModel modifyCosts = CostModifyerOperations.GetModifyCosts(gameState, buildCostType);
            // A null modifier means no reduction applies.
            if (modifyCosts != null)
                buildCosts.Sub(modifyCosts);
            return buildCosts;
        }

        public static CardBundleModel GetCostsForCityImprovement(int level, CityImprovementType type, CyrevioGameState gameState) {
            // The bundle starts empty, so a type outside the three cases costs nothing before
            // modifiers.
            CardBundleModel buildCosts = CardBundleModel.CreateEmpty();
            switch (type) {
                case CityImprovementType.Politics:
                    // For example, level 2 Politics costs 2 + 1 = 3 Coin.
                    buildCosts.AddAmount(CakResourceType.Coin, level + 1);
                    break;
                case CityImprovementType.Science:
                    buildCosts.AddAmount(CakResourceType.Paper, level + 1);
                    break;
                case CityImprovementType.Trade:
                    buildCosts.AddAmount(CakResourceType.Cloth, level + 1);
                    break;
            }

            CardBundleModel modifyCosts = CostModifyerOperations.GetModifyCosts(gameState, type);
            // The modifiers are subtracted only when they hold at least one card.
            if (modifyCosts.GetTotalAmount() > 0)
                buildCosts.Sub(modifyCosts);

            return buildCosts;
        }
    }
}
