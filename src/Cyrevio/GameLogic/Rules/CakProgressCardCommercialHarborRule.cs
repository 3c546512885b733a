/*
 * Runs the Commercial Harbor card as a series of trades with other players. CreatePlayerList
 * offers the other players who hold commodities, and Apply stores the chosen player and resources
 * in IntermediateState.ProgressCardState. CreateTradeWithPlayer rebuilds the trade from that
 * state, and IsValidOpponent lets only the chosen player answer. ApplyTrade exchanges the bundles
 * and drops that player from the list. Because the shorter list is stored back, the next
 * CreatePlayerList continues with the players that remain.
 */
using System.Collections.Generic;
using Cyrevio.GameLogic.Model;

namespace Cyrevio.GameLogic.Rules
{
    public static class CakProgressCardCommercialHarborRule
    {
        /// <summary>
        /// Marks that no player has been chosen yet.
        /// </summary>
        private static int DEFAULT_VALUE = -1;

        public static ProgressCardCommercialHarbor_GameActionState CreatePlayerList(Common.GameLogic.Model.CommonGameState gameState, int playerId)
        {
            ProgressCardCommercialHarbor_GameActionState commercialHarbor = ProgressCardCommercialHarbor_GameActionState.CreateEmpty();

            commercialHarbor.ChoosenPlayer = DEFAULT_VALUE;

            // ProgressCardState must already exist here. A stored list means a round of trades is
            // under way, so it is reused instead of being rebuilt.
            if (gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayerList != null)
            {
                commercialHarbor.PlayersList = gameState.CyrevioGameState.IntermediateState.ProgressCardState.PlayerList;
            }
            else
            {
                foreach (Common.GameLogic.Model.CommonPlayerState cps in gameState.CommonPlayerStates)
                {
                    if (cps.Id == playerId)
                    {
                        continue;
                    }

                    // The card player and any player with no commodities are left out.
                    if (gameState.CyrevioGameState.Player[cps.Id].Inventory.Resources.GetTotalCommodityAmount() == 0)
                    {
                        continue;
                    }

                    commercialHarbor.PlayersList.Add(cps.Id);
                }
            }

            return commercialHarbor;
        }

        public static bool IsValid(CyrevioGameState gameState, int playerId)
        {
            if (gameState.Match.GetActivePlayerId(gameState) != playerId)
            {
                return false;
            }

            return true;
        }

        public static void Apply(CyrevioGameState gameState, int value, ProgressCardCommercialHarbor_GameActionState commercialHarbor)
        {
            // Nothing is stored unless a player was chosen. CreateTradeWithPlayer reads
            // SelectedPlayer.Value, so it needs this step to have run with a choice.
            if (commercialHarbor.ChoosenPlayer != DEFAULT_VALUE)
            {
                gameState.IntermediateState.ProgressCardState.ChosenResources = commercialHarbor.PlayerResource;
                gameState.IntermediateState.ProgressCardState.PlayerList = commercialHarbor.PlayersList;
                gameState.IntermediateState.ProgressCardState.SelectedPlayer = commercialHarbor.ChoosenPlayer;
            }
        }

        public static ProgressCardCommercialHarbor_GameActionState CreateTradeWithPlayer(CyrevioGameState gameState, int playerId)
        {
            ProgressCardCommercialHarbor_GameActionState commercialHarbor = ProgressCardCommercialHarbor_GameActionState.CreateEmpty();

            commercialHarbor.PlayerResource = gameState.IntermediateState.ProgressCardState.ChosenResources;
            commercialHarbor.ChoosenPlayer = gameState.IntermediateState.ProgressCardState.SelectedPlayer.Value;
            commercialHarbor.PlayersList = gameState.IntermediateState.ProgressCardState.PlayerList;
            // The card owner is whoever is active when the trade is created.
            commercialHarbor.CardOwner = gameState.Match.GetActivePlayerId(gameState);

            return commercialHarbor;
        }

        public static bool IsValidOpponent(CyrevioGameActionState gameState, int playerId)
        {
            if (playerId != gameState.AsCommercialHarbor.ChoosenPlayer)
            {
                return false;
            }

            return true;
        }

        public static void ApplyTrade(CyrevioGameState gameState, ProgressCardCommercialHarbor_GameActionState asCommercialHarbor, int value)
        {
            CardBundleModel activePlayerResources = gameState.Player[asCommercialHarbor.CardOwner].Inventory.Resources;
            CardBundleModel oponentPlayerResources = gameState.Player[asCommercialHarbor.ChoosenPlayer].Inventory.Resources;
            CardBundleModel oponentResource = asCommercialHarbor.OponentResource;
            CardBundleModel playerResource = asCommercialHarbor.PlayerResource;

            // Both inventories and both offered bundles are handed to CardBundleModel.Transfer for
            // the exchange.
            CardBundleModel.Transfer(activePlayerResources, oponentPlayerResources, oponentResource, playerResource);

            // Removing the opponent and clearing the chosen resources and player resets the state
            // for the next pick, while the shorter list is kept.
            asCommercialHarbor.PlayersList.Remove(asCommercialHarbor.ChoosenPlayer);

            gameState.IntermediateState.ProgressCardState.ChosenResources = CardBundleModel.CreateEmpty();
            gameState.IntermediateState.ProgressCardState.PlayerList = asCommercialHarbor.PlayersList;
            gameState.IntermediateState.ProgressCardState.SelectedPlayer = null;
        }

        public static bool AbleToPlayCard(Common.GameLogic.Model.CommonGameState gameState, int playerId)
        {

            // Only base resources count here, so a player holding nothing but commodities cannot
            // play the card.
            if (gameState.CyrevioGameState.Player[playerId].Inventory.Resources.GetOnlyBaseResourceAmount() == 0)
            {
                return false;
            }

            return true;
        }
    }
}
