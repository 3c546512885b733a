/*
 * Filters a player's cards and the list of players. It selects held or played development cards of
 * one type, played progress cards of one type, and the ids of every other player. Each helper
 * builds a new list in source order, which is empty when nothing matches.
 */
using System.Collections.Generic;
using Common.GameLogic.Model;

namespace Cyrevio.GameLogic.Utilities {
    using Model;

    public static class PlayerUtil {
        /// <summary>
        /// Cards that are not development cards have a null AsDevelopmentCard and are skipped.
        /// </summary>
        public static List<GameCard> GetCardsOfType(CyrevioPlayerState player, DevelopmentCardType cardType) {
            List<GameCard> cards = new List<GameCard>();

            foreach (var card in player.Inventory.Cards) {
                if (card.AsDevelopmentCard != null && card.AsDevelopmentCard.CardType == cardType) {
                    cards.Add(card);
                }
            }

            return cards;
        }

        /// <summary>
        /// Same filter as GetCardsOfType, applied to the cards already played.
        /// </summary>
        public static List<GameCard> GetPlayedDevelopmentCardsOfType(CyrevioPlayerState player, DevelopmentCardType cardType) {
            List<GameCard> cards = new List<GameCard>();

            foreach (var card in player.Inventory.PlayedCards) {
                if (card.AsDevelopmentCard != null && card.AsDevelopmentCard.CardType == cardType) {
                    cards.Add(card);
                }
            }

            return cards;
        }

        /// <summary>
        /// Cards that are not progress cards have a null AsProgressCard and are skipped.
        /// </summary>
        public static List<GameCard> GetPlayedProgressCardsOfType(CyrevioPlayerState player, ProgressCardType cardType) {
            List<GameCard> cards = new List<GameCard>();

            foreach (var card in player.Inventory.PlayedCards) {
                if (card.AsProgressCard != null && card.AsProgressCard.CardType == cardType) {
                    cards.Add(card);
                }
            }

            return cards;
        }

        /// <summary>
        /// Returns every id except playerId. If playerId is not present, all ids are returned.
        /// </summary>
        public static List<int> GetOpponents(CommonGameState gameState, int playerId) {
            List<int> opponents = new List<int>();
            foreach (var playerState in gameState.CommonPlayerStates) {
                if (playerState.Id != playerId) {
                    opponents.Add(playerState.Id);
                }
            }

            return opponents;
        }
    }
}
