/*
 * Decides which development cards the active player may play and carries out playing one.
 * GetPlayableDevelopementCards filters the player's cards by turn and card-type rules, and
 * IsValidToPlay checks a requested card id against that list. PlayCard removes the card, records
 * it as played, stamps the current turn into LastPlayedDevCardInTurn and prepares intermediate
 * state for the card's effect. That stamp is what limits a player to one play per turn.
 */
using System.Collections.Generic;
using System;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;

namespace Cyrevio.GameLogic.Rules
{
    public static class BasePlayDevelopmentCardRule
    {
        /// <summary>
        /// Returns an empty list for anyone but the active player, or when the player's last play
        /// is stamped with the current turn or later. Other cards are kept only if they are
        /// development cards, were not bought this turn and are not Victory cards. A Road Building
        /// card is kept only if the player has at least one valid road location.
        /// </summary>
        public static List<GameCard> GetPlayableDevelopementCards(CyrevioGameState gameState, int playerId)
        {
            var result = new List<GameCard>();
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
                return result;

            // Example: LastPlayedDevCardInTurn 12 with TurnNumber 12 returns no cards, while 11
            // lets the filtering go ahead.
            if (gameState.Player[playerId].LastPlayedDevCardInTurn.HasValue && (!gameState.Player[playerId].LastPlayedDevCardInTurn.HasValue || gameState.Player[playerId].LastPlayedDevCardInTurn.Value >= gameState.Match.TurnNumber))
                return result;

            var cards = InventoryOperations.GetCards(playerId, gameState);

            foreach (var card in cards)
            {
                if (card.Type != GameCardType.DevelopmentCard || card.AsDevelopmentCard == null)
                    continue;

                // A card bought in the current turn waits for a later turn number; a card without
                // BoughtInTurn counts as playable.
                if (card.AsDevelopmentCard.BoughtInTurn.HasValue &&
                    card.AsDevelopmentCard.BoughtInTurn.Value >= gameState.Match.TurnNumber)
                    continue;

                if (card.AsDevelopmentCard.CardType == DevelopmentCardType.Victory)
                    continue;
                
                if (card.AsDevelopmentCard.CardType == DevelopmentCardType.RoadBuilding && !IsBuildRoadPlayable(gameState, playerId))
                    continue;
                

                result.Add(card);
            }
            return result;
        }

        /// <summary>
        /// Rejects players who are not active and empty card inventories, then accepts the id only
        /// if a card in GetPlayableDevelopementCards has it.
        /// </summary>
        public static bool IsValidToPlay(CyrevioGameState gameState, int cardId, int playerId)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
                return false;

            if (gameState.Player[playerId].Inventory.Cards.Count == 0)
                return false;

            var cards = GetPlayableDevelopementCards(gameState, playerId);

            return cards.Find(p => p.AsDevelopmentCard.Id == cardId) != null;
        }

        /// <summary>
        /// LastPlayedDevCardInTurn and the played-card record are written before the null check on
        /// card, so they change even when PopDevCard returns no card.
        /// </summary>
        public static void PlayCard(CyrevioGameState gameState, int cardId, int playerId)
        {
            var card = InventoryOperations.PopDevCard(cardId, playerId, gameState);

            InventoryOperations.AddCardToPlayedCards(card, playerId, gameState);
            gameState.Player[playerId].LastPlayedDevCardInTurn = gameState.Match.TurnNumber;

            if (card != null)
            {
                switch (card.AsDevelopmentCard.CardType)
                {
                    case DevelopmentCardType.RoadBuilding:
                        {
                            var roadCount = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, playerId, gameState).Count;
                            var shipCount = InventoryOperations.GetGamePiecesOfType(GamePieceType.Ship, playerId, gameState).Count;
                            // Road Building grants at most two free pieces, capped by the player's
                            // remaining Road plus Ship pieces: 1 road and 0 ships give
                            // FreeRoadCount 1, while 3 roads give 2.
                            var maxCount = 2;

                            gameState.IntermediateState.FreeRoadCount = Math.Min(roadCount + shipCount, maxCount);

                            break;
                        }
                    case DevelopmentCardType.Knight:
                    case DevelopmentCardType.YearOfPlenty:
                    case DevelopmentCardType.Monopoly:
                        {
                            // DevCardState is created on demand; for these three card types this
                            // method only records which type was played.
                            if (gameState.IntermediateState.DevCardState == null)
                                gameState.IntermediateState.DevCardState = IntermediateDevCardState.CreateEmpty();

                            gameState.IntermediateState.DevCardState.PlayedDevCard = card.AsDevelopmentCard.CardType;
                            break;
                        }
                    case DevelopmentCardType.Victory:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Road Building counts as playable only while BuildRoadRule returns at least one valid
        /// location for the player.
        /// </summary>
        public static bool IsBuildRoadPlayable(CyrevioGameState gameState, int playerId)
        {
            return BuildRoadRule.GetValidLocations(playerId, gameState).Count > 0;
        }
    }
}
