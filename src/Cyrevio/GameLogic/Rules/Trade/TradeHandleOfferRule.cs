/*
 * Handles a non-initiating player's response to an open trade offer. CreateTradeOffer builds the
 * responder's view from IntermediateState.Trade. IsValid lets each other player answer once while
 * the trade is open. Apply files the response under Accepted or Denied, and TradeFinishRule then
 * checks that map for the chosen partner.
 */
#region

using System.Collections.Generic;
using Cyrevio.GameLogic.Model;
using Cyrevio.GameLogic.Queries;
using Common.GameLogic.Model;
using UnityEngine;

#endregion

namespace Cyrevio.GameLogic.Rules.Trade {
    public static class TradeHandleOfferRule {
        public static Trade_Offer_GameActionState CreateTradeOffer(int playerId, CommonGameState gameState) {
            Trade_Offer_GameActionState paramObj = Trade_Offer_GameActionState.CreateEmpty();

            CardBundleModel offeredWNT = gameState.CyrevioGameState.IntermediateState.Trade.Offer.Want;
            CardBundleModel offeredGIVE = gameState.CyrevioGameState.IntermediateState.Trade.Offer.Give;

            // Give and Want are swapped because the offer is seen from the responder's side: what
            // the initiator wants is what the responder would give.
            paramObj.Offer.Give = offeredWNT;
            paramObj.Offer.Want = offeredGIVE;

            CyrevioPlayerState playerState = gameState.CyrevioGameState.Player[playerId];
            CardBundleModel playerInventory = playerState.Inventory.Resources;

            // The responder can accept if their resources cover the initiator's Want, or if the
            // initiator's Give totals zero.
            bool canAccept = playerInventory.Contains(offeredWNT) || offeredGIVE.GetTotalAmount() == 0;
            paramObj.CanAccept = canAccept;

            return paramObj;
        }

        /// <summary>
        /// Rejects the match-active player, the initiator, and any player already listed in
        /// Accepted or Denied, so each responder answers at most once per trade.
        /// </summary>
        public static bool IsValid(int playerId, CyrevioGameState gameState, bool validationBeforeApply,Trade_Offer_GameActionState tradeState) {
            //prüfe, dass aktive spieler nicht der match-aktive spieler ist
            if (gameState.Match.GetActivePlayerId(gameState) == playerId) {
                return false;
            }

            //prüfe, ob es überhaupt ein allgemeinen Trade nur Bankzwecken gibt
            if (gameState.IntermediateState.Trade == null) {
                return false;
            }

            //prüfe, dass aktive spieler nicht der de Initator ist
            if (gameState.IntermediateState.Trade.InitByPlayerId == playerId) {
                return false;
            }

            //prüfen, dass der player noch nicht geaccepted/denied hat
            if (gameState.IntermediateState.Trade.Accepted.ContainsKey(playerId)) {
                return false;
            }

            if (gameState.IntermediateState.Trade.Denied.ContainsKey(playerId)) {
                return false;
            }

            //prüfe, ob der Trade noch nicht abgebrochen/abgeschlossen wurden
            if (gameState.IntermediateState.Trade.CanceledOrFinished.GetValueOrDefault(false)) {
                return false;
            }

            return true;
        }

        public static void Apply(CommonGameActionState actionState, CyrevioGameState gameState) {
            int playerId = actionState.PlayerId.Value;

            //persist value (allgemein trade mit der bank oder einem player)
            if (gameState.IntermediateState.Trade != null) {
                if (actionState.CyrevioGameActionState.AsTradeOffer.AcceptedOffer) {
                    gameState.IntermediateState.Trade.Accepted.Add(playerId,
                        actionState.CyrevioGameActionState.AsTradeOffer.Offer);
                } else {
                    gameState.IntermediateState.Trade.Denied.Add(playerId,
                        actionState.CyrevioGameActionState.AsTradeOffer.Offer);
                }
            }
        }
    }
}
