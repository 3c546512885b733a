/*
 * Decides which progress cards a player may play right now and starts playing one.
 * GetPlayableProgressCards filters the active player's progress cards through IsCardPlayable,
 * which hands most card types to that card's own rule class. IsValidToPlay checks a card id
 * against the resulting list. PlayCard either moves a Printer or Constitution to the played cards,
 * or discards the card and records it in IntermediateState.ProgressCardState with per-card
 * counters such as free roads or Smith repeats. GetVictoryProgressCards finds a held Printer or
 * Constitution.
 */
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Operations;
using System.Collections.Generic;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakPlayProgressCardRule
    {
        private static bool IsCardPlayable(Common.GameLogic.Model.CommonGameState gameState, int playerId, ProgressCardType cardType)
        {
            switch (cardType)
            {
                case ProgressCardType.Alchemist:
                    // Alchemist is never offered by this check.
                    return false;
                case ProgressCardType.MasterMerchant:
                    return CakProgressCardMasterMerchantRule.AbleToPlayCard(gameState, playerId);
                case ProgressCardType.CommercialHarbor:
                    return CakProgressCardCommercialHarborRule.AbleToPlayCard(gameState, playerId);
                case ProgressCardType.Smith:
                    // Smith needs at least one knight that can be raised a level.
                    return CakKnightUpgradeRule.KnightsAvailable(gameState.CyrevioGameState, playerId).Count > 0;
                case ProgressCardType.Intrigue:
                    return CakProgressCardIntrigueRule.AbleToPlayCard(gameState, playerId);
                case ProgressCardType.Engineer:
                    // Engineer is decided by the wall rule's IsValid, called with an empty
                    // CardBundleModel.
                    return CakBuildWallRule.IsValid(playerId, gameState.CyrevioGameState, CardBundleModel.CreateEmpty());
                case ProgressCardType.Deserter:
                    // Deserter and Spy each need a non-empty player list from their own rule.
                    return CakProgressCardDeserterRule.CreatePlayerState(gameState, playerId).PlayersList.Count > 0;
                case ProgressCardType.Spy:
                    return CakProgressCardSpyRule.CreatePlayerState(gameState, playerId).PlayersList.Count > 0;
                case ProgressCardType.Wedding:
                    return CakProgressCardWeddingRule.IsCardPlayable(gameState);
                case ProgressCardType.Saboteur:
                    return CakProgressCardSaboteurRule.IsCardPlayable(gameState);
                case ProgressCardType.Diplomat:
                    return CakProgressCardDiplomatRule.IsCardPlayable(gameState);
                case ProgressCardType.Bishop:
                    // Bishop becomes playable only once BarbarianArrivedOnced is true; null counts
                    // as false.
                    return gameState.CyrevioGameState.StaticState.BarbarianArrivedOnced.GetValueOrDefault();
                case ProgressCardType.Irrigation:
                    // Irrigation and Mining share one rule and differ only in the resource passed:
                    // Grain for Irrigation, Ore for Mining.
                    return CakProgressCardIrrigationMiningRule.IsCardPlayable(gameState, playerId, BaseResourceType.Grain);
                case ProgressCardType.Mining:
                    return CakProgressCardIrrigationMiningRule.IsCardPlayable(gameState, playerId, BaseResourceType.Ore);
                case ProgressCardType.Medicine:
                    return CakProgressCardMedicineRule.IsCardPlayable(gameState, playerId);
                default:
                    // Every other type falls through to a rule-set check. When
                    // IsCakOrCakSfExpansion is true, road building may use road or ship positions;
                    // otherwise only road locations count.
                    if (Cyrevio.GameLogic.Utilities.CyrevioGameUtils.IsCakOrCakSfExpansion(gameState.CyrevioGameState.StaticState.RuleId))
                    {
                        return AdditionalCakAndSfCheck(gameState, playerId, cardType);
                    }
                    return AdditionalCakCheck(gameState, playerId, cardType);
            }
        }

        private static bool AdditionalCakCheck(Common.GameLogic.Model.CommonGameState gameState, int playerId, ProgressCardType cardType)
        {
            switch (cardType)
            {
                case ProgressCardType.RoadBuilding:
                    var validBuildRoadLocations = Cyrevio.GameLogic.Rules.BuildRoadRule.GetValidLocations(playerId, gameState.CyrevioGameState);
                    return validBuildRoadLocations.Count > 0;
            }

            // Types without a case here are always playable.
            return true;
        }

        private static bool AdditionalCakAndSfCheck(Common.GameLogic.Model.CommonGameState gameState, int playerId, ProgressCardType cardType)
        {
            switch (cardType)
            {
                case ProgressCardType.RoadBuilding:
                    var candidates = Cyrevio.GameLogic.Rules.SelectRoadShipRule.CreateCandidatesDevCard(gameState.CyrevioGameState, playerId);
                    // A single land or water position is enough.
                    return candidates.LandPositions.Count > 0 || candidates.WaterPositions.Count > 0;
            }

            return true;
        }

        public static List<GameCard> GetPlayableProgressCards(Common.GameLogic.Model.CommonGameState gameState, int playerId)
        {
            var playableCards = new List<GameCard>();

            // A player who is not active gets an empty list, never null.
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) != playerId)
            {
                return playableCards;
            }

            var inventoryCards = InventoryOperations.GetCards(playerId, gameState.CyrevioGameState);

            foreach (var card in inventoryCards)
            {
                if (card.Type == GameCardType.ProgressCard && card.AsProgressCard != null)
                {
                    // In the Base_TurnEnded context only Development cards are offered, and they
                    // skip the IsCardPlayable check.
                    if (gameState.ContextState.CurrentContextId.CyrevioContextId == CyrevioGameActionContextId.Base_TurnEnded)
                    {
                        if (card.AsProgressCard.CardType != ProgressCardType.Development)
                        {
                            continue;
                        }

                        playableCards.Add(card);
                    }
                    else
                    {
                        if (IsCardPlayable(gameState, playerId, card.AsProgressCard.CardType))
                        {
                            playableCards.Add(card);
                        }
                    }
                }
            }

            return playableCards;
        }

        public static GameCard GetVictoryProgressCards(CyrevioGameState gameState, int playerId)
        {
            var inventoryCards = InventoryOperations.GetCards(playerId, gameState);

            foreach (var card in inventoryCards)
            {
                if (card.Type == GameCardType.ProgressCard && card.AsProgressCard != null)
                {
                    // Only the first Printer or Constitution found is returned; the method returns
                    // null when the player holds neither.
                    if (card.AsProgressCard.CardType == ProgressCardType.Constitution || card.AsProgressCard.CardType == ProgressCardType.Printer)
                    {
                        return card;
                    }
                }
            }

            return null;
        }

        public static bool IsValidToPlay(Common.GameLogic.Model.CommonGameState gameState, int cardId, int playerId)
        {
            if (gameState.CyrevioGameState.Match.GetActivePlayerId(gameState.CyrevioGameState) != playerId)
            {
                return false;
            }

            if (gameState.CyrevioGameState.Player[playerId].Inventory.Cards.Count == 0)
            {
                return false;
            }

            var playableCards = GetPlayableProgressCards(gameState, playerId);

            // Every card in the playable list has a non-null AsProgressCard, so the lookup can
            // read its Id directly.
            bool result = playableCards.Find(p => p.AsProgressCard.Id == cardId) != null;

            return result;
        }

        public static void PlayCard(CyrevioGameState gameState, int cardId, int playerId)
        {
            // The card is fetched before it is discarded, so gameCard still refers to it when it
            // is stored below. No playability check is made here.
            var gameCard = InventoryOperations.GetProgressCard(cardId, playerId, gameState);

            if (gameCard.AsProgressCard.CardType == ProgressCardType.Printer || gameCard.AsProgressCard.CardType == ProgressCardType.Constitution)
            {
                // Printer and Constitution go to the played cards instead of being discarded, and
                // no ProgressCardState is recorded for them.
                InventoryOperations.PopProgressCard(cardId, playerId, gameState);
                InventoryOperations.AddCardToPlayedCards(gameCard, playerId, gameState);
            }
            else
            {
                CakDiscardProgressCardRule.DiscardProgressCard(playerId, gameState, cardId);

                // ProgressCardState is created on first use and otherwise reused, so values
                // written by earlier steps stay in it.
                if (gameState.IntermediateState.ProgressCardState == null)
                {
                    gameState.IntermediateState.ProgressCardState = IntermediateProgressState.CreateEmpty();
                }

                gameState.IntermediateState.ProgressCardState.PlayedProgressCard = gameCard;

                switch (gameCard.AsProgressCard.CardType)
                {

                    case ProgressCardType.RoadBuilding:
                        int roads = InventoryOperations.GetGamePiecesOfType(GamePieceType.Road, playerId, gameState).Count;
                        int ship = InventoryOperations.GetGamePiecesOfType(GamePieceType.Ship, playerId, gameState).Count;
                        int maxCount = 2;
                        // Free roads are capped at 2 and by the road and ship pieces left in
                        // inventory. For example, 1 road and 0 ships give 1, 3 roads and 2 ships
                        // give 2, and none give 0.
                        gameState.IntermediateState.FreeRoadCount = System.Math.Min((roads + ship), maxCount);
                        break;
                    case ProgressCardType.Smith:
                        // Smith starts with two repeats left.
                        gameState.IntermediateState.ProgressCardState.RepeatsLeft = 2;
                        break;
                }
            }
        }
    }
}
