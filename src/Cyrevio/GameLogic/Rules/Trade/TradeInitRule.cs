/*
 * Opening a bank trade: this code checks that the active player may start one, checks an offer
 * against per-resource exchange ratios, and records the offer in the intermediate trade state. The
 * ratio bundle starts every resource at 4:1 and the later steps only bring values down, through
 * the city trade bonus, the merchant, harbors next to the player's own buildings and, in the Cak
 * variant, trade modifiers. Apply does no checking of its own, so validation and recording are
 * separate calls.
 */
#region

using System;
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Model.Advanced;
using Cyrevio.GameLogic.Operations;
using Cyrevio.GameLogic.Queries;
using Cyrevio.GameLogic.Utilities;
using Common.GameLogic.Model;

#endregion

namespace Cyrevio.GameLogic.Rules.Trade {
    public static class TradeInitRule {
        /// <summary>
        /// Stored as the selected trade partner so the trade points at the bank instead of a real
        /// player index, which starts at 0.
        /// </summary>
        public const int BankPlayerId = -1;

        /// <summary>
        /// Only looks at who acts and whether they hold any resource card at all; what is offered
        /// is checked separately by IsValidBankOffer.
        /// </summary>
        public static bool IsValid(int playerId, CyrevioGameState gameState) {
            //prüfe, ob aktive spieler eine aktion auslöst
            if (gameState.Match.GetActivePlayerId(gameState) != playerId) {
                return false;
            }

            //prüfe, ob rohstoffe im inventar sind
            if (gameState.Player[playerId].Inventory.Resources.GetTotalAmount() == 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The wanted total is compared across all types, not per type, so a player may ask for any
        /// mix of resources up to the allowed count.
        /// </summary>
        public static bool IsValidBankOffer(int playerId, TradeOffer offer, CardBundleModel ratio, CyrevioGameState gameState) {
            //prüfe, ob der spieler die abgegebenen rohstoffe besitzt
            if (!gameState.Player[playerId].Inventory.Resources.Contains(offer.Give)) {
                return false;
            }

            //prüfe, dass nicht mehr verlangt wird, als das verhältnis für die abgegebenen rohstoffe erlaubt
            int allowed = 0;
            foreach (GameCard card in offer.Give.Resources) {
                if (ratio.GetAmount(card) > 0) {
                    // Integer division drops remainders, and types with ratio 0 add nothing.
                    // Example: giving 5 Brick at ratio 4 and 2 Cloth at ratio 2 gives 1 + 1 = 2
                    // wanted cards; the fifth Brick buys nothing.
                    allowed += card.Amount / ratio.GetAmount(card);
                }
            }

            // Asking for fewer cards than allowed also passes.
            return offer.Want.GetTotalAmount() <= allowed;
        }

        /// <summary>
        /// Replaces any earlier trade state with a fresh one, so a previous trade is discarded.
        /// </summary>
        public static void Apply(int playerId, Trade_Init_GameActionState tradeState, CyrevioGameState gameState) {
            //initialisiere trade state
            gameState.IntermediateState.Trade = TradeState.CreateEmpty();
            gameState.IntermediateState.Trade.InitByPlayerId = playerId;
            gameState.IntermediateState.Trade.Offer.Want = tradeState.Offer.Want;
            gameState.IntermediateState.Trade.Offer.Give = tradeState.Offer.Give;
            gameState.IntermediateState.Trade.SelectedTradePlayerId = BankPlayerId;
        }

        /// <summary>
        /// The order of steps matters: the merchant sets its resource with a plain SetAmount, while
        /// harbors and modifiers that come after it use Math.Min. Example: merchant on a Wool tile
        /// plus a generic harbor gives Wool 2, Cloth 3 without the bonus, and Brick 3.
        /// </summary>
        public static CardBundleModel GenerateCakTradeRatio(int playerId, CyrevioGameState gameState) {
            CardBundleModel bundle = CardBundleModel.CreateEmpty();

            //standard 4:1 ration
            bundle.SetAmount(BaseResourceType.Brick, 4);
            bundle.SetAmount(BaseResourceType.Wool, 4);
            bundle.SetAmount(BaseResourceType.Lumber, 4);
            bundle.SetAmount(BaseResourceType.Ore, 4);
            bundle.SetAmount(BaseResourceType.Grain, 4);

            // 2 statt 4 bei merchant stadt
            if (CakCityImprovementRule.HasPlayerUnlockedTradeBonus(playerId, gameState)) {
                bundle.SetAmount(CakResourceType.Cloth, 2);
                bundle.SetAmount(CakResourceType.Coin, 2);
                bundle.SetAmount(CakResourceType.Paper, 2);
            } else {
                bundle.SetAmount(CakResourceType.Cloth, 4);
                bundle.SetAmount(CakResourceType.Coin, 4);
                bundle.SetAmount(CakResourceType.Paper, 4);
            }
            //merchant karte
            if (CakProgressCardMerchantRule.HasPlayerTheMerchant(gameState, playerId)) {
                // The merchant piece only gives a position, and the tile found there decides which
                // resource gets the 2:1 rate.
                PositionedGamePiece merchantTile = BoardQuery.GetMerchantTile(gameState);
                //hole das feld, auf dem der merchant liegt
                PositionedGamePiece tileAtPos = BoardQuery.GetTileAt(merchantTile.Position.AsFacePos, gameState);
                //hole den typ und berechne den rohstoff. wegen dieser berechnung typ aus tileAtPos verwenden
                BaseResourceType? resourceType =
                    BaseDistributeResourcesRule.ResourceTypeForTile(tileAtPos.Piece.AsTile.Type);
                // A tile type with no resource gives null here, and then no ratio changes.
                if (resourceType != null) {
                    bundle.SetAmount(resourceType.Value, 2);
                }
            }
            // look for harbors
            List<PositionedGamePiece> pgps = BoardQuery.GetAllBuildings(gameState);
            FillHarborTradeRatios(pgps, bundle, gameState, playerId);

            ApplyTradeModifiers(gameState, bundle);

            return bundle;
        }

        /// <summary>
        /// Base game variant: only the five base resources get entries, and the merchant, the city
        /// bonus and trade modifiers are not applied.
        /// </summary>
        public static CardBundleModel GenerateTradeRatio(int playerId, CyrevioGameState gameState) {
            CardBundleModel bundle = CardBundleModel.CreateEmpty();

            //standard 4:1 ration
            bundle.SetAmount(BaseResourceType.Brick, 4);
            bundle.SetAmount(BaseResourceType.Wool, 4);
            bundle.SetAmount(BaseResourceType.Lumber, 4);
            bundle.SetAmount(BaseResourceType.Ore, 4);
            bundle.SetAmount(BaseResourceType.Grain, 4);

            // look for harbors
            List<PositionedGamePiece> pgps = BoardQuery.GetAllBuildings(gameState);
            FillHarborTradeRatios(pgps, bundle, gameState, playerId);

            return bundle;
        }

        /// <summary>
        /// Each modifier touches only the types it contains, and Math.Min lets it lower a ratio but
        /// never raise it. Example: Ore at 3 from a harbor with a modifier of 2 becomes 2, while a
        /// modifier of 4 leaves it at 3.
        /// </summary>
        private static void ApplyTradeModifiers(CyrevioGameState gameState, CardBundleModel result) {
            List<CardBundleModel> tradeModifiers =
                CostModifyerOperations.GetModifiersByType(gameState, ModifierType.TradeModifier);
            foreach (CardBundleModel modifier in tradeModifiers) {
                //check if modifier only affects target resources
                foreach (BaseResourceType baseType in Enum.GetValues(typeof (BaseResourceType))) {
                    if (modifier.ContainsResource(baseType)) {
                        // we only can reduce the price here. so use the lowest value always
                        int resultValue = result.GetAmount(baseType);
                        int modifierValue = modifier.GetAmount(baseType);
                        result.SetAmount(baseType, Math.Min(resultValue, modifierValue));
                    }
                }
                foreach (CakResourceType cakType in Enum.GetValues(typeof(CakResourceType))) {
                    if (modifier.ContainsResource(cakType)) {
                        // we only can reduce the price here. so use the lowest value always
                        int resultValue = result.GetAmount(cakType);
                        int modifierValue = modifier.GetAmount(cakType);
                        result.SetAmount(cakType, Math.Min(resultValue, modifierValue));
                    }
                }
            }
        }

        /// <summary>
        /// Because every harbor applies through Math.Min, the order in which buildings and harbors
        /// are visited does not change the result, and the best rate wins. A harbor touched by two
        /// of the player's buildings just applies the same cap twice.
        /// </summary>
        private static void FillHarborTradeRatios(List<PositionedGamePiece> pieces, CardBundleModel bundle,
            CyrevioGameState gameState, int playerIdx) {
            // check every harbor-building
            foreach (PositionedGamePiece pgp in pieces) {
                // if the player does not own the building
                int owner = pgp.Piece.OwnedByPlayer;
                // Buildings of other players give no harbor access.
                if (owner != playerIdx) {
                    continue;
                }
                // get edges near the station
                List<HexGridPosition> edges = HexGridLinks.Instance.GetEdgeNeighbors(pgp.Position.AsCornerPos);
                foreach (HexGridPosition edge in edges) {
                    // check if a harbor is placed on the edge (nearby)
                    PositionedGamePiece harbor = BoardQuery.GetHarborAtPosition(gameState, edge);
                    if (harbor != null) {
                        // this harbor gives a ratio
                        HarborType type = harbor.Piece.AsHarbor.HarborTypeValue;
                        // generic base harbor
                        if (type == HarborType.Generic) {
                            // surface
                            foreach (BaseResourceType baseType in Enum.GetValues(typeof (BaseResourceType))) {
                                bundle.SetAmount(baseType, Math.Min(bundle.GetAmount(baseType), 3));
                            }
                            // cak
                            foreach (CakResourceType cakType in Enum.GetValues(typeof(CakResourceType))) {
                                bundle.SetAmount(cakType, Math.Min(bundle.GetAmount(cakType), 3));
                            }
                        } else {
                            // 2:1
                            BaseResourceType resourceType = CardBundleModel.HarborToBaseResource(type);
                            bundle.SetAmount(resourceType, Math.Min(bundle.GetAmount(resourceType), 2));
                        }
                    }
                }
            }
        }
    }
}
